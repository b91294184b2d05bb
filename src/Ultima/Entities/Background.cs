/*
 * Defines static scenery drawn from one texture that is not alive and takes no part in gravity,
 * moving platforms, behaviour or clipping.
 */
using System;
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class Background : Entity
    {
        public static int backgroundId;
        public Background(Rectangle b, string textureName, World w)
		{
			Alive = false;
            world = w;
            
			Type = EntityTypes.Blank;

            bindToGravity = false;
            bindToMovingPlatforms = false;

            //graphics info
			StateTexture[EntityStates.Idle] = textureName;

			bounds = b;

            // The shared counter keeps names unique per texture: the first two backgrounds built
            // from "sky" are named "sky0" and "sky1".
            name = textureName + backgroundId++;

			base.RegenBounds();
		}

		public override void Behave()
		{
		}
		public override void Clip()
		{

		}
		public override void RegenBounds()
		{

		}
    }
}
