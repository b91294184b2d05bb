using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;
using Ultima2D.Ultima.Entities;
using Ultima2D.Ultima.Maps;

namespace Ultima2D.Ultima
{
    /// <summary>
    /// The level being played: its grid, entities and backdrops, the player's input, the
    /// dialogue box, the music and the health bars.
    /// </summary>
    class World
    {
        /// <summary>
        /// Pixels a frame; less than a jump's rise of 10, so a jump still climbs.
        /// </summary>
        public const int Gravity = 5;
        public const int LevelCount = 2;

        public Ultima2D game;
        public AudioComponent audioComponent;
        public DialogLoader dialogLoader;
        public List<Entity> entities;
        public List<Background> backgrounds;
        public Surface[,] walls;
        public int rows, columns;
        public Vector2 blockSize = new Vector2(BlockConstants.BlockWidth, BlockConstants.BlockHeight);
        public Player player;
        public DarkHelmet darkHelmet, darkHelmetActor;
        public Cue backMusic, darkHelmetEntrance;
        public bool scrollToBoss;
        public Point targetCameraPos;
        public GameTime time;
        public string debugMessage = "";
        public int level;

        private TextMenuComponent dialogue;
        private int helmetMaxHealth;

        public World(Ultima2D game)
        {
            this.game = game;

            // One audio component serves every world; the first plays at once, before the
            // game's own initialization.
            foreach (IGameComponent component in game.Components)
            {
                if (component is AudioComponent)
                    audioComponent = (AudioComponent)component;
            }
            if (audioComponent == null)
            {
                audioComponent = new AudioComponent(game);
                audioComponent.Initialize();
                game.Components.Add(audioComponent);
            }

            // TextMenuComponent matches dialogs by id, so they number from 0 in every world.
            DialogData.nextId = 0;
            dialogLoader = new DialogLoader("levels/dialogs.txt");
            SpriteFont font = game.Content.Load<SpriteFont>(@"Ultima\Media\Sprites\Fonts\Joystix");
            dialogue = new TextMenuComponent(game, font, font, this);

            LoadLevel(0);
        }

        public void LoadLevel(int levelNum)
        {
            level = levelNum;
            Map map = levelNum == 0 ? new Level1() : new Level2();
            entities = new List<Entity>();
            backgrounds = new List<Background>();
            walls = MapFile.LoadMap(map, ref entities, ref backgrounds, this);
            columns = map.Width;
            rows = map.Height;

            // A level without a boss gets one that never shows up.
            player = (Player)entities[0];
            darkHelmet = entities[1] as DarkHelmet ?? new DarkHelmet(Vector2.Zero, this);
            darkHelmetActor = entities[2] as DarkHelmet ?? new DarkHelmet(Vector2.Zero, this);
            darkHelmet.visible = false;
            darkHelmetActor.shootable = false;
            helmetMaxHealth = darkHelmet.health;
            scrollToBoss = false;
        }

        public void nextLevel()
        {
            if (level < LevelCount - 1)
                LoadLevel(level + 1);
        }

        public void prevLevel()
        {
            if (level > 0)
                LoadLevel(level - 1);
        }

        public void warpLevel(int levelNum)
        {
            LoadLevel(levelNum);
        }

        public Rectangle getArea()
        {
            return new Rectangle(0, 0, columns * BlockConstants.BlockWidth, rows * BlockConstants.BlockHeight);
        }

        /// <summary>
        /// One frame of play: gravity, the player's touches, each entity's own behaviour and
        /// clipping, the end of the dying, and the removal of garbage.
        /// </summary>
        public void Behave()
        {
            time = game.gamesTime;
            foreach (Entity e in entities.ToArray())
            {
                if (e.bindToGravity)
                {
                    e.bounds.Y += Gravity;
                    e.RegenBounds();
                }
                if (e != player && e.bounds.Intersects(player.bounds))
                {
                    e.Touch();
                    e.Intersects(player);
                }
                if (e.State != EntityStates.Dying)
                {
                    e.Behave();
                }
                else if ((time.TotalGameTime - e.dyingSince).TotalMilliseconds >= Entity.DyingTime)
                {
                    e.Alive = false;
                    e.State = EntityStates.Dead;
                    if (e.Type == EntityTypes.Enemy)
                        e.garbage = true;
                }
                e.Clip();
            }
            entities.RemoveAll(e => e.garbage);

            debugMessage = "Player @(" + player.bounds.X + "," + player.bounds.Y + ") Health: " + player.health
                + " State: " + player.State + " Entities: " + entities.Count;
        }

        /// <summary>
        /// Arrows walk, Space jumps, X fires, Z holds the shield up; on a pad the DPad, A, X
        /// and B.
        /// </summary>
        public void HandleInput(KeyboardState oldKeyboardState, GamePadState oldGamePadState)
        {
            KeyboardState keyboard = Keyboard.GetState();
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
            if (player.State == EntityStates.Dying)
                return;

            if (keyboard.IsKeyDown(Keys.Left) || gamePad.IsButtonDown(Buttons.DPadLeft))
                player.Move(Directions.Left);
            else if (keyboard.IsKeyDown(Keys.Right) || gamePad.IsButtonDown(Buttons.DPadRight))
                player.Move(Directions.Right);
            else
                player.DontMove();

            if (keyboard.IsKeyDown(Keys.Space) && oldKeyboardState.IsKeyUp(Keys.Space) ||
                gamePad.IsButtonDown(Buttons.A) && oldGamePadState.IsButtonUp(Buttons.A))
                player.JumpUp();

            if (keyboard.IsKeyDown(Keys.X) || gamePad.IsButtonDown(Buttons.X))
                player.Shoot();

            bool shield = keyboard.IsKeyDown(Keys.Z) || gamePad.IsButtonDown(Buttons.B);
            bool oldShield = oldKeyboardState.IsKeyDown(Keys.Z) || oldGamePadState.IsButtonDown(Buttons.B);
            if (shield && !oldShield)
                player.Reflect();
            else if (!shield && oldShield)
                player.StopReflecting();
        }

        /// <summary>
        /// Opens dialog 0, as T does during play.
        /// </summary>
        public void SetUpDialogue()
        {
            SetUpDialogue(dialogLoader.getDialogData(0));
        }

        /// <summary>
        /// Shows the dialog as text, with the next dialog chained as its choices.
        /// </summary>
        public void SetUpDialogue(DialogData dialogData)
        {
            dialogue.setDialogData(dialogData);
            dialogue.SetMenuItems(dialogData.getOptions().ToArray());
            dialogue.SelectedIndex = 0;
            dialogue.makeContinueOnly();
            dialogue.setNextDialog(dialogLoader.getDialogData(dialogData.id + 1));
        }

        public void HandleDialogue(GameTime gameTime)
        {
            dialogue.Update(gameTime);

            // Scrolls toward the boss until there, or until the camera's clamps hold it.
            if (scrollToBoss)
            {
                Point before = game.offsetPoint;
                if (game.offsetPoint.X > targetCameraPos.X + game.cameraSpeed)
                    game.moveCamera(Directions.Left);
                else if (game.offsetPoint.X < targetCameraPos.X - game.cameraSpeed)
                    game.moveCamera(Directions.Right);
                if (game.offsetPoint == before)
                    scrollToBoss = false;
            }
        }

        public void DrawDialogue(GameTime gameTime, GraphicsDevice device)
        {
            dialogue.Position = new Vector2((device.Viewport.Width - dialogue.Width) / 2,
                (device.Viewport.Height - dialogue.Height) / 2);
            dialogue.beginDraw(gameTime, device);
        }

        /// <summary>
        /// Stops the music that plays and starts the named cue in its place.
        /// </summary>
        public void playMusic(string name)
        {
            if (backMusic != null)
                backMusic.Stop(AudioStopOptions.Immediate);
            backMusic = audioComponent.GetCue(name);
            backMusic.Play();
        }

        public void DrawPlayerHealthBar(SpriteBatch sb)
        {
            DrawHealthBar(sb, player.health, Player.maxHealth, 10, Color.LimeGreen);
        }

        public void DrawHelmetHealthBar(SpriteBatch sb)
        {
            if (darkHelmet.active && darkHelmet.Alive)
                DrawHealthBar(sb, darkHelmet.health, helmetMaxHealth, 34, Color.Red);
        }

        private void DrawHealthBar(SpriteBatch sb, int health, int maxHealth, int y, Color color)
        {
            Texture2D block = game.getTexture("healthBlock");
            int x = sb.GraphicsDevice.Viewport.Width - 210;
            sb.Draw(block, new Rectangle(x, y, 200, 16), Color.DimGray);
            sb.Draw(block, new Rectangle(x, y, 200 * Math.Max(health, 0) / maxHealth, 16), color);
        }
    }
}
