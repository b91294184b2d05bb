/*
 * Moves whatever touches a Teleporter onto the TeleporterDest that shares its id. World calls
 * Intersects with the player for each entity the player overlaps. Intersects then scans the
 * entities for the first matching destination and puts the toucher there, bottom-aligned. If no
 * destination matches, nothing happens. TeleporterDest is built the same way but ignores touches.
 */
using Microsoft.Xna.Framework;

namespace Ultima2D.Ultima.Entities
{
    /// <summary>
    /// Sends whoever touches it to the TeleporterDest with the same id.
    /// </summary>
    class Teleporter : Entity
    {
        public int id;

        public Teleporter(Vector2 v, int id, World w)
        {
            this.id = id;
            world = w;
            name = "Teleporter" + id;
            Alive = true;
            Immortal = true;
            shootable = false;
            bindToGravity = false;
            bindToMovingPlatforms = false;
            Type = EntityTypes.Item;
            StateTexture[EntityStates.Idle] = "teleporter";
            // The teleporter is exactly one grid block.
            bounds = new Rectangle((int)v.X, (int)v.Y, BlockConstants.BlockWidth, BlockConstants.BlockHeight);
            RegenBounds();
        }

        public override void Intersects(Entity e)
        {
            foreach (Entity d in world.entities)
            {
                // If several destinations share the id, the first in entity order wins.
                if (d is TeleporterDest && ((TeleporterDest)d).id == id)
                {
                    e.bounds.X = d.bounds.X;
                    // Aligning bottoms puts an entity of any height on the destination block's
                    // floor line.
                    e.bounds.Y = d.bounds.Bottom - e.bounds.Height;
                    // The edge strips must follow the new bounds, or the next clipping would test
                    // the old position.
                    e.RegenBounds();
                    return;
                }
            }
        }

        /// <summary>
        /// With an empty Clip, walls never push the teleporter, so it stays on its grid cell.
        /// </summary>
        public override void Clip()
        {
        }
    }

    /// <summary>
    /// Where the teleporter with the same id lands its traveller; touching it does nothing.
    /// </summary>
    class TeleporterDest : Teleporter
    {
        public TeleporterDest(Vector2 v, int id, World w)
            : base(v, id, w)
        {
            name = "TeleporterDest" + id;
            StateTexture[EntityStates.Idle] = "teleporterdest";
        }

        /// <summary>
        /// Without this override, touching a destination would send the toucher to the first
        /// destination with its id.
        /// </summary>
        public override void Intersects(Entity e)
        {
        }
    }
}
