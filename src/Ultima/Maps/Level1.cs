/*
 * Builds the first level by loading its map, then its enemies, from text files.
 */
namespace Ultima2D.Ultima.Maps
{
    class Level1 : Map
    {
        public Level1()
		{
            loadMap("levels/templateLevel.txt");
            loadEnemies("levels/templateLevelEnemies.txt");
		}
    }
}
