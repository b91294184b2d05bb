/*
 * Sets up the second level: the map layout as a single string in the base Map's mapData, its size
 * as 100 columns by 32 rows, and enemy placements read from a separate text file.
 */
using Microsoft.Xna.Framework;
using Ultima2D.Ultima.Entities;

namespace Ultima2D.Ultima.Maps
{
    class Level2 : Map
    {
        /// <summary>
        /// The base constructor runs before the assignments below, so these values replace anything
        /// it sets for mapData, Width or Height.
        /// </summary>
        public Level2()
            : base()
        {
            mapData = "╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤8       1                                                                                          58 p     1                                                                                          58       1                                                                                          58       2                                              ~                                           58       2                                                                                          58       2                                                                                          58       2                                                                                          58       2                                                                                          58       2                                                                                          58       22222222222222222222222222222222222222222222222E 22222222222222222222222222222222222222222258       223333333333333333333333333333333333333333333                                             H 8       22                                                                                          8       22                                                   2222222222222222222222222222222222222258       22                                             ~    22333333333333333333333333333333333333358                                                          2223                                    58       2222222                                          222223                                    58       2333333         22222222222222XXXXXXXXXXXX2222222222223                                    58       2D              23333333333333XO         X3333333333333                                    58       2              12            3X          X3                                                58       2             112            3XXXXXXXXXXXX3                                                58       21111111111111112            32222222222223                                                58       23333333333333333                                                                          58       2                                                                                          58       2                                                                                          58       2222222                                                                                    58       2333333                                                                                    58            22                                                                                    57             T                                                                                    56                                                                                                  54444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤╤";
            Width = 100;
            Height = 32;
            // Enemies are loaded only after mapData, Width and Height have been assigned.
            loadEnemies("levels/level2Enemies.txt");
        }
    }
}
