/*
 * Defines a one-block semi-wall surface sized from BlockConstants when built. Its Clip is empty,
 * so it applies no collision response to entities.
 */
using System;
using Microsoft.Xna.Framework;

namespace Ultima2D.Ultima
{
    class SemiWall : Surface
    {
        public SemiWall(Point position)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.SemiWall;
        }

        public SemiWall(Point position, char c)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.SemiWall;
            // Optionally tags the block with the given character, stored in code.
            code = c;
        }

        public override void Clip(ref Entity e)
        {
        }
    }
}
