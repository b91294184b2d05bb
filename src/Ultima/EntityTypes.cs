/*
 * Entity categories; Background uses Blank and HealthPack uses Item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ultima2D.Ultima
{
    enum EntityTypes
    {
        Blank,
        Player,
        Creature,
		Enemy,
        Projectile,
        Wall,
		Item,
		Garbage
    }
}
