/*
 * Sets up a 64 by 28 pixel platform at the given top-left point, starting with direction Left and
 * bound to the world.
 */
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima
{
    class MovingPlatformH : MovingPlatform
    {
        public MovingPlatformH(Vector2 v, World w)
        {
            direction = Directions.Left;

            world = w;
            bounds = new Rectangle((int)v.X, (int)v.Y, 64, 28);
            RegenBounds();
        }
    }
}
