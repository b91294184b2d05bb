/*
 * Defines a one-block fake wall surface sized from BlockConstants when built. Its Clip does
 * nothing, so entities are not pushed back by it.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Ultima2D.Ultima
{
    class FakeWall : Surface
    {
        public FakeWall(Point position)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.FakeWall;
        }

        public FakeWall(Point position, char c)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.FakeWall;
            // Same block, but also stores the given character in code.
            code = c;
        }
        public override void Clip(ref Entity e)
        {
        }
    }
}
