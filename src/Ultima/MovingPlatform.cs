using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima
{
    /// <summary>
    /// Moves in its direction, turns back at a limiter or a wall, and carries the entities that
    /// stand on it.
    /// </summary>
    class MovingPlatform : Entity
    {
        public int speed = 2;

        public MovingPlatform()
        {
            name = "MovingPlatform";
            Alive = true;
            Immortal = true;
            shootable = false;
            bindToGravity = false;
            bindToMovingPlatforms = false;
            StateTexture[EntityStates.Idle] = "greenBlock";
        }

        public override void Behave()
        {
            Rectangle old = bounds;
            IBDirectionsHelper.MoveRect(ref bounds, direction, speed);
            foreach (Surface s in world.walls)
            {
                if ((s.Type == SurfaceTypes.Limiter || s.Type == SurfaceTypes.Wall) && s.bounds.Intersects(bounds))
                {
                    IBDirectionsHelper.ReverseDirection(ref direction);
                    bounds = old;
                    break;
                }
            }
            RegenBounds();

            // Riders have sunk into the platform by gravity: lift them onto its new top.
            foreach (Entity e in world.entities)
            {
                if (e != this && e.bindToMovingPlatforms && e.bindToGravity && e.RBottom.Intersects(old))
                {
                    e.bounds.X += bounds.X - old.X;
                    e.bounds.Y = bounds.Top - e.bounds.Height;
                    e.onGround();
                    e.RegenBounds();
                }
            }
        }

        public override void Clip()
        {
        }
    }
}
