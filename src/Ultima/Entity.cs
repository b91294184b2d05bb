using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;
using Ultima2D.Ultima.Entities;

namespace Ultima2D.Ultima
{
    /// <summary>
    /// Anything that lives in the world: it has bounds with four edge strips for clipping, a state
    /// whose texture is drawn, and health it loses to lasers.
    /// </summary>
    class Entity
    {
        /// <summary>
        /// Height of the top and bottom strips and width of the side strips: deeper than the
        /// gravity and jump steps, so a floor only reaches RBottom and a ceiling only RTop.
        /// </summary>
        public const int EdgeSize = 10;
        /// <summary>
        /// Top and bottom strips are inset by this much, more than a step into a wall (10 in a
        /// charge), so a wall only reaches RLeft or RRight.
        /// </summary>
        public const int EdgeInset = 11;
        public const int LaserDamage = 5;
        public const double DyingTime = 1500;

        public Rectangle bounds;
        public Rectangle RLeft, RRight, RTop, RBottom;
        public Dictionary<EntityStates, string> StateTexture = new Dictionary<EntityStates, string>();
        public Color TintColor = Color.White;
        public bool visible = true;
        public int health;
        public bool Alive;
        public bool Immortal;
        public bool shootable = true;
        public Directions direction;
        public EntityTypes Type;
        public World world;
        public string name;
        public bool bindToGravity = true;
        public bool bindToMovingPlatforms = true;
        public bool garbage;
        public TimeSpan curHitTime;
        public int totalHitTime;
        public TimeSpan dyingSince;

        private EntityStates state;

        /// <summary>
        /// A hit state (SpecialState1/2) holds for totalHitTime ms; until then only another hit or
        /// death replaces it.
        /// </summary>
        public EntityStates State
        {
            get { return state; }
            set
            {
                bool hit = state == EntityStates.SpecialState1 || state == EntityStates.SpecialState2;
                bool keep = value != EntityStates.SpecialState1 && value != EntityStates.SpecialState2 && value != EntityStates.Dying;
                if (hit && keep && (world.time.TotalGameTime - curHitTime).TotalMilliseconds < totalHitTime)
                    return;
                state = value;
            }
        }

        /// <summary>
        /// The texture of the current state, or the idle one where the state has none.
        /// </summary>
        public string getTextureName()
        {
            string texture;
            if (StateTexture.TryGetValue(State, out texture))
                return texture;
            return StateTexture[EntityStates.Idle];
        }

        public virtual void RegenBounds()
        {
            RTop = new Rectangle(bounds.X + EdgeInset, bounds.Y, bounds.Width - 2 * EdgeInset, EdgeSize);
            RBottom = new Rectangle(bounds.X + EdgeInset, bounds.Bottom - EdgeSize, bounds.Width - 2 * EdgeInset, EdgeSize);
            RLeft = new Rectangle(bounds.X, bounds.Y + EdgeSize, EdgeSize, bounds.Height - 2 * EdgeSize);
            RRight = new Rectangle(bounds.Right - EdgeSize, bounds.Y + EdgeSize, EdgeSize, bounds.Height - 2 * EdgeSize);
        }

        public virtual void Behave()
        {
        }

        /// <summary>
        /// Lets every surface it overlaps push it out.
        /// </summary>
        public virtual void Clip()
        {
            Entity e = this;
            foreach (Surface s in world.walls)
            {
                if (s.bounds.Intersects(bounds))
                    s.Clip(ref e);
            }
        }

        /// <summary>
        /// The player touched this entity; Intersects follows with the player.
        /// </summary>
        public virtual void Touch()
        {
        }

        public virtual void Intersects(Entity e)
        {
        }

        public virtual void onGround()
        {
        }

        /// <summary>
        /// Fires a laser from the front, in the facing direction.
        /// </summary>
        public virtual void Shoot()
        {
            int x = direction == Directions.Right ? bounds.Right : bounds.Left - Laser.Width;
            world.entities.Add(new Laser(new Point(x, bounds.Y + bounds.Height / 3), direction, this, world));
            State = direction == Directions.Right ? EntityStates.FiringRight : EntityStates.FiringLeft;
        }

        public virtual void Shot()
        {
            health -= LaserDamage;
            if (health <= 0 && !Immortal)
                Die();
        }

        /// <summary>
        /// Shows the dying texture; World ends the life once DyingTime has passed.
        /// </summary>
        public virtual void Die()
        {
            State = EntityStates.Dying;
            dyingSince = world.time.TotalGameTime;
            world.game.getIBTexture(StateTexture[EntityStates.Dying].ToLowerInvariant()).resetTimers();
        }

        /// <summary>
        /// Ends the hit state; the State setter keeps it until totalHitTime ms have passed.
        /// </summary>
        public void HitAnimation()
        {
            if (State == EntityStates.SpecialState1 || State == EntityStates.SpecialState2)
                State = EntityStates.Idle;
        }
    }
}
