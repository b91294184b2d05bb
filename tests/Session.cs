using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;
using Ultima2D.ObveLor;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ultima2D.Tests
{
    /// <summary>
    /// The game, run a frame at a time on a clock of the tests' own.
    /// </summary>
    public class TestGame : Ultima2D
    {
        public GameTime Clock = new GameTime();

        public void Frame()
        {
            Clock.ElapsedGameTime = TargetElapsedTime;
            Clock.TotalGameTime += TargetElapsedTime;
            Update(Clock);
            Draw(Clock);
        }
    }

    /// <summary>
    /// One game for all tests: the keyboard is the list MonoGame's SDL platform fills.
    /// </summary>
    static class Session
    {
        static TestGame game;
        public static GameState StartState;
        public static string StartMusic;

        public static TestGame TheGame
        {
            get
            {
                if (game == null)
                {
                    Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                    game = new TestGame();
                    game.RunOneFrame();
                    game.Clock.TotalGameTime = game.gamesTime.TotalGameTime;
                    StartState = game.state;
                    StartMusic = TheWorld.backMusic.Name;
                }
                return game;
            }
        }

        public static World TheWorld { get { return (World)Get("world"); } }
        public static Player ThePlayer { get { return TheWorld.player; } }

        static List<Keys> Keyboard
        {
            get { return (List<Keys>)typeof(Microsoft.Xna.Framework.Input.Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public static object Get(string field)
        {
            return typeof(Ultima2D).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TheGame);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                TheGame.Frame();
        }

        public static void Seconds(double seconds)
        {
            Step((int)Math.Round(seconds * 60));
        }

        /// <summary>
        /// Holds the keys down for some frames, then lets them go for one.
        /// </summary>
        public static void Hold(int frames, params Keys[] keys)
        {
            Down(keys);
            Step(frames);
            Up(keys);
            Step();
        }

        public static void Down(params Keys[] keys)
        {
            Keyboard.AddRange(keys);
        }

        public static void Up(params Keys[] keys)
        {
            Keyboard.RemoveAll(k => keys.Contains(k));
        }

        public static void Press(params Keys[] keys)
        {
            Hold(1, keys);
        }

        /// <summary>
        /// From the title screen: Enter, then Enter to skip the intro.
        /// </summary>
        public static void NewGame()
        {
            TheGame.state = GameState.Menu;
            TheGame.Paused = false;
            Press(Keys.Enter);
            Assert.Equal(GameState.Intro, TheGame.state);
            Press(Keys.Enter);
            Assert.Equal(GameState.Playing, TheGame.state);
        }

        public static T First<T>() where T : Entity
        {
            return TheWorld.entities.OfType<T>().First();
        }

        public static int LasersFrom(Entity shooter)
        {
            return TheWorld.entities.OfType<Laser>().Count(l => l.shooter == shooter);
        }

        /// <summary>
        /// A shot from beside the target, flying at it.
        /// </summary>
        public static Laser ShootAt(Entity target, Directions direction)
        {
            int x = direction == Directions.Left ? target.bounds.Right + 4 : target.bounds.Left - 4 - Laser.Width;
            Laser laser = new Laser(new Point(x, target.bounds.Y + 20), direction, null, TheWorld);
            TheWorld.entities.Add(laser);
            return laser;
        }

        /// <summary>
        /// Puts an entity's top left corner on a cell.
        /// </summary>
        public static void Place(Entity e, int column, int row)
        {
            e.bounds.X = column * BlockConstants.BlockWidth;
            e.bounds.Y = row * BlockConstants.BlockHeight;
            e.RegenBounds();
        }

        /// <summary>
        /// Puts the player on the floor of a cell's column, its feet on the cell's bottom.
        /// </summary>
        public static void Stand(Entity e, int column, int row)
        {
            e.bounds.X = column * BlockConstants.BlockWidth;
            e.bounds.Y = (row + 1) * BlockConstants.BlockHeight - e.bounds.Height;
            e.RegenBounds();
        }

        /// <summary>
        /// The graphics resources the device holds; collect clears out the garbage first.
        /// </summary>
        public static int Resources(bool collect)
        {
            if (collect)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return ((List<WeakReference>)typeof(Microsoft.Xna.Framework.Graphics.GraphicsDevice).GetField("_resources", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TheGame.GraphicsDevice)).Count;
        }

        public static Color Pixel(int x, int y)
        {
            Color[] c = new Color[1];
            TheGame.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), c, 0, 1);
            return c[0];
        }
    }
}
