/*
 * Turns a map's character grid into a Surface array and fills the entity and background lists.
 * mapData is read row by row, one character per cell. Characters in the switch spawn an entity or
 * background and leave an empty Surface in their cell, while every other character picks a wall
 * type. Two counters take side lists in map order: j takes the next enemyPaths entry per guard and
 * k the next dialog id per trigger.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Ultima2D.Ultima.Entities;

using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima
{
    internal static class MapFile
    {
        public static Surface[,] LoadMap(Map map, ref List<Entity> entities,ref List<Background> backgrounds, World w)
        {
            Surface[,] returnMap = new Surface[map.Width, map.Height];

            int i = 0;
			int j = 0;
			int k = 0;
			
			// Trigger cells receive these dialog ids in map order, so the first gets dialog 0, the
			// second 2 and the third 7; a fourth trigger cell would index past the list.
			List<int> dialogIDs = new List<int>();
			
			dialogIDs.Add(0);
			dialogIDs.Add(2);
			dialogIDs.Add(7);
			
            // A placeholder player at the origin takes index 0, which a 'p' cell later replaces.
            entities.Add(new Entities.Player(new Vector2(), w));
            for (int y = 0; y < map.Height; y++)
            {
                // i is the flat index into mapData, so cell (x, y) reads y * Width + x; in a
                // 10-wide map, cell (3, 2) reads index 23.
                for (int x = 0; x < map.Width; x++, i++)
                {
                    // Custom bits...
					switch(map.mapData[i]) {
						// Each special case adds its object at the cell's pixel position and skips
						// the wall code with continue.
						case 't':
							entities.Add(new Entities.Teleporter(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),1,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'd':
							entities.Add(new Entities.TeleporterDest(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),1,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'T':
							entities.Add(new Entities.Teleporter(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),2,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'D':
							entities.Add(new Entities.TeleporterDest(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),2,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'H':
							entities.Add(new Entities.HealthPack(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),w,Entities.Player.maxHealth));
					        returnMap[x, y] = new Surface();
							continue;
						case 'h':
							// A small pack gives a fifth of maxHealth, rounded down by integer
							// division: a maxHealth of 100 would give 20.
							entities.Add(new Entities.HealthPack(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),w,Entities.Player.maxHealth/5));
					        returnMap[x, y] = new Surface();
							continue;
						case 'e':
							entities.Add(new MovingPlatformH(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'E':
							entities.Add(new MovingPlatformV(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), w));
					        returnMap[x, y] = new Surface();
							continue;
						case 's':
							entities.Add(new Entities.Shooter(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),Directions.Left,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'S':
							entities.Add(new Entities.Shooter(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),Directions.Right,w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'P':
							// enemyPaths[j].X is the patrol distance left and .Y the distance
							// right of the spawn: a guard at column 10 with path (64, 96) patrols
							// from 10 * BlockWidth - 64 to 10 * BlockWidth + 96. j advances per
							// guard, so enemyPaths needs an entry for every 'P' and 'O' cell, in
							// map order.
							entities.Add(new Entities.BlackGuard(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),
							                                    new Vector2((int)(x * BlockConstants.BlockWidth - map.enemyPaths[j].X), y * BlockConstants.BlockHeight), 
							                                    new Vector2((int)(x * BlockConstants.BlockWidth + map.enemyPaths[j].Y), y * BlockConstants.BlockHeight),w));
					        returnMap[x, y] = new Surface();
					        j += 1;
							continue;
						case 'O':
							entities.Add(new Entities.WhiteGuard(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),
							                                    new Vector2((int)(x * BlockConstants.BlockWidth - map.enemyPaths[j].X), y * BlockConstants.BlockHeight), 
							                                    new Vector2((int)(x * BlockConstants.BlockWidth + map.enemyPaths[j].Y), y * BlockConstants.BlockHeight),w));
					        returnMap[x, y] = new Surface();
					        j += 1;
							continue;
						case 'o':
							// These cells overwrite a fixed slot instead of appending: 'o' writes
							// index 1 and 'F' writes index 2 with actor set. Those indexes must
							// already exist in entities, since List indexing does not grow the
							// list.
							entities[1] = new Entities.DarkHelmet(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),w);
					        returnMap[x, y] = new Surface();
							continue;
						case 'F':
							entities[2] = new Entities.DarkHelmet(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),w);
							((DarkHelmet)entities[2]).actor = true;
					        returnMap[x, y] = new Surface();
							continue;
						case 'V':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 64, 112),
								"Vespa", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'A':
							// 'A', 'a' and 'f' share counter k, so their dialog ids follow their
							// combined map order; 'a' builds its AreaTrigger with false and 'f'
							// with true.
							DialogData d = w.dialogLoader.getDialogData(dialogIDs[k]);
							entities.Add(new DialogTrigger(new Vector2(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight), d, w));
					        returnMap[x, y] = new Surface();
					        k+=1;
							continue;
						case 'a':
							d = w.dialogLoader.getDialogData(dialogIDs[k]);
							entities.Add(new AreaTrigger(new Vector2(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight), d, w, false));
					        returnMap[x, y] = new Surface();
					        k+=1;
							continue;
						case 'f':
							d = w.dialogLoader.getDialogData(dialogIDs[k]);
							entities.Add(new AreaTrigger(new Vector2(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight), d, w, true));
					        returnMap[x, y] = new Surface();
					        k+=1;
							continue;
						case 'B':
							// Wall backgrounds are 384 by 576 pixels anchored at the cell's
							// top-left corner, whatever the block size.
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576),
								"wallPrison", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'Z':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576),
								"wallPrisonBars", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'b':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576), "wallHigh", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'z':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576),
								"wallHighWindow", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'W':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576),
								"wallWindow", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'w':
							backgrounds.Add(new Background(new Rectangle(x*BlockConstants.BlockWidth, y*BlockConstants.BlockHeight, 384, 576),
								"wallNoWindow", w));
					        returnMap[x, y] = new Surface();
							continue;
						case 'p':
							entities[0] = new Entities.Player(new Vector2(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight),w);
					        returnMap[x, y] = new Surface();
							continue;
						// A space gives only an empty Surface.
						case ' ':
					    	returnMap[x, y] = new Surface();
							continue;
					}

					// Otherwise, the 'regular' stuff...

                    if (map.mapData[i] == 'u' || map.mapData[i] == 'C')
                        returnMap[x, y] = new FakeWall(new Point(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), map.mapData[i]); 
					else if (map.mapData[i] == '1')
                        returnMap[x, y] = new SemiWall(new Point(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), map.mapData[i]);
					else if (map.mapData[i] == '~')
						returnMap[x, y] = new Limiter(new Point(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), map.mapData[i]);
					else if (map.mapData[i] == '-') { //ledge
						// A ledge is a Wall whose bounds are then set to 128 by 128 pixels from
						// its top-left corner; any character not matched anywhere above becomes a
						// plain Wall carrying that character.
						returnMap[x, y] = new Wall(new Point(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), map.mapData[i]);
						returnMap[x, y].bounds = new Rectangle(returnMap[x, y].bounds.X, returnMap[x, y].bounds.Y, 128, 128);
					} else 
						returnMap[x, y] = new Wall(new Point(x * BlockConstants.BlockWidth, y * BlockConstants.BlockHeight), map.mapData[i]);
                }
            }

            // Every cell has been assigned, since each path through the loop writes returnMap[x,
            // y].
            return returnMap;
        }

    }

}
