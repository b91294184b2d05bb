using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

//
//http://www.gamedev.net/community/forums/topic.asp?topic_id=395435
//

namespace Ultima2D.Ultima
{
	class Map
	{
        public string mapData;
		public int Width;
		public int Height;
        public List<Vector2> enemyPaths;

		public void loadMap(string filename)
		{
            // Streams are closed only when reading succeeds.
            FileStream levelStream;
            StreamReader streamReader;

			try
			{
                // Read the file to a binary format
                // FileStream is part of C#'s System.IO
                levelStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                // Read raw text using StreamReader                
                streamReader = new StreamReader(levelStream);
                // Read everything and store it in the mapData string
                mapData = streamReader.ReadToEnd();

                // Close the "filestreams" when we're done with them.
                streamReader.Close();
                levelStream.Close();
			}
			catch (Exception e)
			{
				// A failed read is printed and passed on to the caller.
				Console.WriteLine(e.Message);
				throw;
			}
            //Extract Map Data
            string[] row = mapData.Split("\n".ToCharArray());
            // A trailing newline adds one empty last row to Height.
            Height = row.Length;
            mapData = "";
            for (int i = 0; i < Height; i++)
            {
                // Removes the carriage return of CRLF line endings; the rows are joined with no
                // separator into one string of tiles.
                string[] rowInfo = row[i].Split("\r".ToCharArray());
                // Row i of the grid starts at i * Width in mapData.
                mapData += rowInfo[0];
            }
            //assume that every row has the same number of elements... etc
            Width = row[0].TrimEnd('\r').Length;
        }

        /// <summary>
        /// The file holds pairs of lines, X then Y, one pair per point.
        /// </summary>
        public void loadEnemies(string filename)
        {
            enemyPaths = new List<Vector2>();
            try
            {
                using FileStream enemyStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                using StreamReader streamReader = new StreamReader(enemyStream);

                while (!streamReader.EndOfStream)
                {
                    Vector2 path;
                    path.X = float.Parse(streamReader.ReadLine());
                    // With an odd number of lines the last ReadLine gives null, the parse throws,
                    // and points read so far are kept.
                    path.Y = float.Parse(streamReader.ReadLine());
                    enemyPaths.Add(path);
                }

                streamReader.Close();
                enemyStream.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
	}
}
