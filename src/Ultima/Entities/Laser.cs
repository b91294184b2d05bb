/*
 * A shot that moves its speed in its direction every frame and reacts to at most one entity per
 * frame. It checks world entities in list order and takes the first that overlaps it and is alive,
 * visible, shootable, not dying and not the current shooter. A reflecting Player or DarkHelmet
 * facing any other way sends it back. Any other entity takes Shot, and the laser becomes garbage.
 * Clip also makes it garbage once it leaves the world area or touches a Wall-type surface, and
 * World removes garbage after the frame.
 */
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    /// <summary>
    /// A shot: flies straight and hits the first living, shootable entity other than its shooter;
    /// a raised shield facing it turns it back. It is gone on a wall.
    /// </summary>
    class Laser : Entity
    {
        /// <summary>
        /// Entity.Shoot places the laser this far left of a shooter that faces left, so the shot
        /// starts just outside the shooter's bounds.
        /// </summary>
        public const int Width = 20;
        public int speed = 12;
        public Entity shooter;

        public Laser(Point position, Directions d, Entity shooter, World w)
        {
            direction = d;
            this.shooter = shooter;
            world = w;
            name = "laser";
            Alive = true;
            Immortal = true;
            shootable = false;
            // Without gravity, World never moves it down, so it keeps the height at which it was
            // fired.
            bindToGravity = false;
            bindToMovingPlatforms = false;
            Type = EntityTypes.Projectile;
            StateTexture[EntityStates.Idle] = "laser";
            // The shot is 6 px tall.
            bounds = new Rectangle(position.X, position.Y, Width, 6);
            RegenBounds();
        }

        public override void Behave()
        {
            IBDirectionsHelper.MoveRect(ref bounds, direction, speed);
            foreach (Entity e in world.entities)
            {
                if (e == shooter || !e.shootable || !e.Alive || !e.visible || e.State == EntityStates.Dying || !e.bounds.Intersects(bounds))
                    continue;
                bool reflecting = (e is Player && ((Player)e).isReflecting) || (e is DarkHelmet && ((DarkHelmet)e).isReflecting);
                // A shield only turns the shot back when the holder faces a different direction
                // from the shot, so a shot from behind still hurts.
                if (reflecting && e.direction != direction)
                {
                    IBDirectionsHelper.ReverseDirection(ref direction);
                    // The reflector becomes the shooter, so the returning shot skips it and can
                    // hit whoever fired it.
                    shooter = e;
                }
                else
                {
                    e.Shot();
                    garbage = true;
                }
                // The frame ends at the first match, so one shot never hits two entities.
                return;
            }
        }

        public override void Clip()
        {
            if (!bounds.Intersects(world.getArea()))
                garbage = true;
            foreach (Surface s in world.walls)
            {
                if (s.Type == SurfaceTypes.Wall && s.bounds.Intersects(bounds))
                    garbage = true;
            }
        }
    }
}
