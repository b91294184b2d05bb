/*
 * Surface categories; FakeWall, SemiWall and Limiter each set their own value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ultima2D.Ultima
{
    enum SurfaceTypes
    {
        Empty,
        Wall,
        FakeWall,
        SemiWall,
		Limiter
    }
}
