/*
 * The same 64 by 28 pixel platform setup as the horizontal platform, but it starts with direction
 * Down and explicitly calls the MovingPlatform base constructor.
 */
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima
{
    class MovingPlatformV : MovingPlatform
    {
        public MovingPlatformV(Vector2 v, World w)
            : base()
        {
            direction = Directions.Down;

            world = w;
            bounds = new Rectangle((int)v.X, (int)v.Y, 64, 28);
            RegenBounds();
        }
    }
}
