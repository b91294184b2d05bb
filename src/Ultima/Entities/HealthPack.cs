/*
 * Defines a pickup item, 55 by 31 pixels at the given position, that adds health to a player it
 * intersects and then removes itself with a sound cue. The big or small look and sound both depend
 * on whether the amount equals Player.maxHealth.
 */
using System;
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class HealthPack : Entity
    {
        private int healthToGive;

        public HealthPack(Vector2 v, World w, int healthAmount)
		{
            healthToGive = healthAmount;

			shootable = false;
			Immortal = false;
			Alive = true;

            world = w;

            bounds = new Rectangle((int)v.X, (int)v.Y, 1 * 55, 1 * 31);

            bindToGravity = false;
			Type = EntityTypes.Item;

            // Only an amount exactly equal to Player.maxHealth gets the big texture; any other
            // amount, larger ones included, is shown small.
            if (healthAmount == Player.maxHealth)
                StateTexture[EntityStates.Idle] = "HealthBig";
            else
                StateTexture[EntityStates.Idle] = "HealthSmall";

			RegenBounds();
		}

		public override void Behave()
		{
		}
		public override void Clip()
		{

		}
        public override void Touch()
        {
            // Marks the pack as garbage so it is consumed, and plays the cue that matches the
            // texture chosen in the constructor.
            garbage = true;
            if( healthToGive == Player.maxHealth )
                world.audioComponent.PlayCue("getBigHealth");
            else
                world.audioComponent.PlayCue("getSmallHealth");
        }

		public override void Intersects(Entity e)
		{
            // Give health to player
            if (e is Player)
            {
                Player ePlayer = (Player)e;
                ePlayer.health += healthToGive;
                // Caps the sum: with a max of 100, health 80 plus 50 ends at 100.
                if (ePlayer.health > Player.maxHealth)
                    ePlayer.health = Player.maxHealth;
            }

			base.Intersects(e);
		}
		public override void RegenBounds()
		{

		}
    }
}
