/*
 * A fixed, immortal creature, 32 by 64 in size, facing the direction it is given. Behave fires
 * through the base Entity Shoot each time total game time crosses a multiple of rate milliseconds,
 * which is 1000 by default.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class Shooter : Entity
    {
        public int rate = 1000;
        public bool enabled = true;

        public Shooter(Vector2 v, Directions d, World w)
        {
            direction = d;
            name = "Shooter";
            Immortal = true;
            Alive = true;

            world = w;
            Type = EntityTypes.Creature;
            bindToGravity = true;

            StateTexture[EntityStates.Idle] = "shooter";
            StateTexture[EntityStates.FiringLeft] = "shootershooting";
            StateTexture[EntityStates.FiringRight] = "shootershooting";

            bounds = new Rectangle((int)v.X, (int)v.Y, 32, 64);
            RegenBounds();
        }

        public override void Behave()
        {
            // Fires on the frame whose game time crosses a multiple of rate milliseconds.
            double now = world.time.TotalGameTime.TotalMilliseconds;
            // Example with rate 1000: a frame from 990 to 1006 ms gives 0 and 1, so it fires,
            // while one from 1006 to 1022 gives 1 and 1, so it does not. A frame can fire at most
            // once.
            if ((int)(now / rate) != (int)((now - world.time.ElapsedGameTime.TotalMilliseconds) / rate))
            {
                Shoot();
            }
        }
    }
}
