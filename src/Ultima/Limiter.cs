/*
 * Holds the shared block size and defines Limiter, a one-block surface that, like FakeWall and
 * SemiWall, reads that size when built and does nothing in Clip.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ultima2D.Ultima
{
    static class BlockConstants
    {
        /// <summary>
        /// These are mutable statics that are read at construction, so changing them resizes only
        /// surfaces built afterwards.
        /// </summary>
        public static int BlockWidth = 32;
        public static int BlockHeight = 32;

    }
    class Limiter : Surface
    {
        public Limiter(Point position)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.Limiter;
        }

        public Limiter(Point position, char c)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.Limiter;
            code = c;
        }

        public override void Clip(ref Entity e)
        {
        }
    }
}
