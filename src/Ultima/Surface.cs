using Microsoft.Xna.Framework;

namespace Ultima2D.Ultima
{
    /// <summary>
    /// One cell of the level grid; a plain Surface is an empty cell.
    /// </summary>
    class Surface
    {
        public Rectangle bounds;
        public SurfaceTypes Type;
        public char code;

        /// <summary>
        /// Pushes an overlapping entity out through the edge strip that meets this surface.
        /// </summary>
        public virtual void Clip(ref Entity e)
        {
            if (bounds.Intersects(e.RBottom))
            {
                e.bounds.Y = bounds.Top - e.bounds.Height;
                e.onGround();
                e.RegenBounds();
            }
            if (bounds.Intersects(e.RTop))
            {
                e.bounds.Y = bounds.Bottom;
                e.RegenBounds();
            }
            if (bounds.Intersects(e.RLeft))
            {
                e.bounds.X = bounds.Right;
                e.RegenBounds();
            }
            if (bounds.Intersects(e.RRight))
            {
                e.bounds.X = bounds.Left - e.bounds.Width;
                e.RegenBounds();
            }
        }
    }

    /// <summary>
    /// A solid block; its code picks the texture.
    /// </summary>
    class Wall : Surface
    {
        public Wall(Point position, char c)
        {
            bounds = new Rectangle(position.X, position.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);

            Type = SurfaceTypes.Wall;
            code = c;
        }
    }
}
