using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ultima2D.CalvoRo
{
    public static class Geometry2D
    {

        /// <summary>
        /// Returns a vector that moves in a circle.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="speed">Lower = a bigger circle (tip: use sizable speeds, like 0.25f)</param>
        /// <returns></returns>
        public static Vector2 MoveInCircle(GameTime gameTime, float speed)
        {
            // speed is radians per second; the result lies on the unit circle, e.g. speed 0.25
            // takes about 25 seconds per turn.
            double time = gameTime.TotalGameTime.TotalSeconds * speed;
            float x = (float)Math.Cos(time);
            float y = (float)Math.Sin(time);
            return new Vector2(x, y); // a vector that points the way our camera moves in circles.
        }

        public static Rectangle moveRectangle(Rectangle r, Point offset)
        {
            // Returns a moved copy; the rectangle passed in is not changed.
            return new Rectangle(r.X + offset.X, r.Y + offset.Y, r.Width, r.Height);
        }
    }
}
