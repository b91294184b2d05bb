/*
 * Runs a tile-based 2D game loop. Update handles keys first, then steps either the dialogue or,
 * through behave, the world and a camera that follows the player. Draw picks a screen from the
 * shared state field and also moves it on: Playing goes to GameOver or, after a timed win chime,
 * to Victory, whose countdown walks through three end screens back to Menu. A clamped camera
 * offset is added to every world rectangle, and textures come from a dictionary of lowercase names
 * filled in LoadContent. Initialize must create the message array and the world before the layouts
 * and the camera read them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;


namespace Ultima2D
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    /// 
    public class Ultima2D : Microsoft.Xna.Framework.Game
    {

        //-----------------------
        // Intro Timer
        //-----------------------
        
        double introTimer;
        /// <summary>
        /// Together with introTimer, these hold TotalGameTime seconds, so DrawIntroScreen can take
        /// the time elapsed since its last step off the intro countdown.
        /// </summary>
        double lastIntroTimer;
        double currIntroTimer;

        //-----------------------
        // Title Screen
        //-----------------------
        Rectangle titleScreenRect;
        Rectangle gameOverScreenRect;
        /// <summary>
        /// Button rectangles are placed from the viewport size by initializeScreens. At 800x600 the
        /// title button is (336, 450, 160x48) and the game-over button is (368, 450, 96x32).
        /// </summary>
        Rectangle titleScreenButton;
        Rectangle gameOverButton;
        /// <summary>
        /// Game-time second at which the title or game-over button next flips between shown and
        /// hidden. Both screens share this value and the flickering flag.
        /// </summary>
        public double buttonFlickerTimer;

        /// <summary>
        /// Total game seconds read now and at the previous step. Their difference is taken off the
        /// player's winTimer, winChimeTimer and winScreenTimer.
        /// </summary>
        public double currTimer;
        public double lastTimer;
        /// <summary>
        /// Seconds left across the end screens. Victory sets it to 45. The victory image shows from
        /// 45 down to 30, the thanks image from 30 to 15 and the credits from 15 to 0. Below 0,
        /// Draw returns to the menu.
        /// </summary>
        public double winScreenTimer;
        /// <summary>
        /// Counts down in seconds during the win chime. InitializeGraphics sets it to 200, and so
        /// does the switch to Victory.
        /// </summary>
        public double winChimeTimer;

        /// <summary>
        /// Seconds each shown or hidden phase of a flickering button lasts. At 0.2 one full blink
        /// takes 0.4 s.
        /// </summary>
        private double flickerIncrement;

        private bool flickering;

        //-----------------------
        // Mouse Methods
        //-----------------------
        Point mousePosition;
        /// <summary>
        /// Toggled with M in debug mode. While true, HandleMouse records the cursor on each update
        /// and DrawGame draws a 16x16 cursor sprite at that point.
        /// </summary>
        bool useMouse;

        //-----------------------
        // Camera Methods
        //-----------------------
        public float cameraSpeed;
        /// <summary>
        /// cameraSpeed is the number of pixels the camera offset shifts per moveCamera call.
        /// viewPortSpeed is the number of pixels the scrolled viewport moves or grows per step.
        /// </summary>
        public float viewPortSpeed;
        /// <summary>
        /// When true, each update in the Playing state calls moveCameraWithPlayer.
        /// </summary>
        public bool stickToThePlayer;
        /// <summary>
        /// Device viewport captured at start and after each resolution change. resetViewPort sizes
        /// the scrolled viewport from how far it sits from this position.
        /// </summary>
        Viewport defaultViewPort;
        Viewport scrolledViewPort;
        /// <summary>
        /// Camera offset added to every world rectangle before drawing, so a more negative X shows
        /// parts of the world further right. restrictCamera keeps X at or below -5 and Y at or
        /// below 0.
        /// </summary>
        public Point offsetPoint;



        //-----------------------
        // Debug Methods
        //-----------------------
        int gameMessagesCount = 2;
        bool showGameMessages = true;
        /// <summary>
        /// Shift buffer holding the latest messages, oldest first. Its length equals
        /// gameMessagesCount, which F8 and F9 keep between 1 and 10.
        /// </summary>
        string[] gameMessages;
        /// <summary>
        /// Rebuilt on every update: resetDebugData clears it and getDebugData fills it. DrawGame
        /// prints it in red at the top left when debugMode is on.
        /// </summary>
        string debugData;

        //-----------------------
        // Game World
        //-----------------------
        World world;
        /// <summary>
        /// Drives both Update and Draw. Draw itself moves Playing to GameOver or Victory, and moves
        /// Victory back to Menu.
        /// </summary>
        public ObveLor.GameState state;
        /// <summary>
        /// The last GameTime handed to behave. getTexture and several timers read it instead of
        /// taking a parameter. It is not refreshed while the state is Dialogue, because Update
        /// skips behave then.
        /// </summary>
        public GameTime gamesTime;

        public SpriteFont debugFont;
        public SpriteFont messageFont;

        /// <summary>
        /// Every key is stored in lower case, so lookups must lowercase the name. getTexture does
        /// this; getIBTexture does not.
        /// </summary>
        Dictionary<string, CalvoRo.IBTexture> textures = new Dictionary<string, CalvoRo.IBTexture>();
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// Each draw method sets this from graphics.GraphicsDevice before it assigns the viewport.
        /// </summary>
        private GraphicsDevice device;
        // Made once in LoadContent; every screen draws with it.
        private SpriteBatch spriteBatch;

        private bool fullscreen;
        private bool paused;
        /// <summary>
        /// Turns on the debug key bindings in HandleKeys and the debug text in DrawGame.
        /// </summary>
        private bool debugMode = true;

        /// <summary>
        /// Back-buffer sizes for windowed and fullscreen modes. InitializeXna copies one pair into
        /// GameWidth and GameHeight.
        /// </summary>
        private int GameWidthWindowed = 800;
        private int GameHeightWindowed = 600;
        private int GameWidthFull = 1024;
        private int GameHeightFull = 768;

        /// <summary>
        /// Current resolution, used by camera clamping, viewport sizing and the placement of
        /// messages.
        /// </summary>
        private int GameWidth = 800;
        private int GameHeight = 600;


        //-----------------------
        // Input Initalization
        //-----------------------
        KeyboardState oldKeyboardState;
        /// <summary>
        /// Input states from the previous update, saved at the end of HandleKeys. Comparing them
        /// with the current state turns a held key into a single press.
        /// </summary>
        GamePadState oldGamePadState;

        /// <summary>
        /// Called from Initialize. It has no body, so it sets nothing.
        /// </summary>
        private void InitializeKeys()
        {

        }

        /// <summary>
        /// Processes one frame of input and runs before behave in Update, so state changes made
        /// here decide whether world logic runs in the same update. Escape or the gamepad Back
        /// button exits at once.
        /// </summary>
        private void HandleKeys(GameTime gameTime)
        {

            // Check for exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
                Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                Exit();
            }

            // Check for fullscreen toggle
            if (Keyboard.GetState().IsKeyDown(Keys.LeftAlt) || Keyboard.GetState().IsKeyDown(Keys.RightAlt))
            {
                // Edge-detected against the previous frame, so one press toggles once.
                if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldKeyboardState.IsKeyUp(Keys.Enter))
                {
                    // Flips the mode, then reapplies the sizes through InitializeXna.
                    fullscreen = !fullscreen;
                    InitializeXna();
                }
            }
            
            // Edge-detected against the previous frame's state, so holding Enter or Start fires
            // once. Enter with Alt held is the fullscreen toggle above, not this.
            if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldKeyboardState.IsKeyUp(Keys.Enter) &&
                Keyboard.GetState().IsKeyUp(Keys.LeftAlt) && Keyboard.GetState().IsKeyUp(Keys.RightAlt) ||
                (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start) && oldGamePadState.IsButtonUp(Buttons.Start)))
            {

                // Enter or Start acts by state: it toggles pause in play, starts the intro from
                // the menu, skips the intro, returns to the menu from game over, or jumps ahead on
                // the end screens. Because && binds tighter than ||, the condition reads as (Enter
                // without Alt) or (Start newly pressed).
                if (this.state == ObveLor.GameState.Playing || state == ObveLor.GameState.Pause)
                {
                    // Paused and state are kept in step: Paused true goes with Pause, and false
                    // goes with Playing.
                    Paused = !Paused;
                    if (Paused)
                    {
                        state = ObveLor.GameState.Pause;
                    }
                    else
                    {
                        state = ObveLor.GameState.Playing;
                    }
                }
                else if (state == ObveLor.GameState.Menu)
                {

                    state = ObveLor.GameState.Intro;
                    // The intro lasts 20 seconds. lastIntroTimer is seeded from gamesTime, which
                    // still holds the previous update's time because behave runs after HandleKeys.
                    this.introTimer = 20;
                    lastIntroTimer = this.gamesTime.TotalGameTime.TotalSeconds;
                    world.audioComponent.PlayCue("pressStart");
                }
                else if (state == ObveLor.GameState.Intro)
                {
                    // Taking off the full 20 seconds leaves introTimer at zero or less, so the
                    // next DrawIntroScreen loads level 0 and starts play.
                    introTimer -= 20;
                }
                else if (state == ObveLor.GameState.GameOver)
                {
                    state = ObveLor.GameState.Menu;
                    world.playMusic("title");
                }
                else if (state == ObveLor.GameState.Victory)
                {
                    // Skips ahead one 15-second screen. For example, 40 seconds left (victory)
                    // becomes 25 (thanks), and 10 (credits) becomes -5, which sends Draw back to
                    // the menu.
                    winScreenTimer -= 15;
                }
            }
            // T switches between Playing and Dialogue. SetUpDialogue runs before the state change,
            // so the dialogue is prepared before Update first calls HandleDialogue.
            if (Keyboard.GetState().IsKeyDown(Keys.T) && oldKeyboardState.IsKeyUp(Keys.T))
            {

                if (state == ObveLor.GameState.Playing)
                {
                    world.SetUpDialogue();
                    state = ObveLor.GameState.Dialogue;
                }
                else if (state == ObveLor.GameState.Dialogue)
                {
                    state = ObveLor.GameState.Playing;
                }
                
            }

            // Movement input reaches the world only in Playing or WinChime, and only while the
            // player is alive. The previous frame's states are passed along with the call.
            if (state == ObveLor.GameState.Playing || state == ObveLor.GameState.WinChime)
            {
                // Check if player is controlling character
                if (world.player.Alive)
                {
                    world.HandleInput(oldKeyboardState, oldGamePadState);
                }
            }

            // Initalization
            if (debugMode)
            {
                // Debug-only keys. MediaStop rebuilds the world, the next and previous track keys
                // change level, M toggles the mouse, and F8 and F9 shrink or grow the message log.
                if (Keyboard.GetState().IsKeyDown(Keys.MediaStop) && oldKeyboardState.IsKeyUp(Keys.MediaStop))
                {
                    // The new world takes over the music that plays.
                    Cue music = world.backMusic;
                    InitializeWorld();
                    world.backMusic = music;
                }
                if (Keyboard.GetState().IsKeyDown(Keys.MediaNextTrack) && oldKeyboardState.IsKeyUp(Keys.MediaNextTrack))
                {
                    nextLevel();
                }
                if (Keyboard.GetState().IsKeyDown(Keys.MediaPreviousTrack) && oldKeyboardState.IsKeyUp(Keys.MediaPreviousTrack))
                {
                    prevLevel();
                }
                if (Keyboard.GetState().IsKeyDown(Keys.M) && oldKeyboardState.IsKeyUp(Keys.M))
                {
                    useMouse = !useMouse;
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F8) && oldKeyboardState.IsKeyUp(Keys.F8))
                {
                    gameMessagesCount--;
                    // Clamped to 1 so the message array always has at least one slot.
                    // initializeMessages then replaces the array, which drops earlier messages.
                    if (gameMessagesCount < 1) gameMessagesCount = 1;
                    initializeMessages();
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F9) && oldKeyboardState.IsKeyUp(Keys.F9))
                {
                    gameMessagesCount++;
                    // Capped at 10 messages. At 24 pixels per line, a full log takes the bottom
                    // 240 pixels.
                    if (gameMessagesCount > 10) gameMessagesCount = 10;
                    initializeMessages();
                }
            }

            // The cursor position is only read while useMouse is on, so it stays where it was when
            // the mouse was toggled off.
            if (useMouse) HandleMouse(gameTime);

            // Update saved state.
            oldKeyboardState = Keyboard.GetState();
            // Saving both states last means every edge check in this method compares against the
            // previous update.
            oldGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        /// <summary>
        /// Returns the text after the last backslash, which LoadTexture uses as a key. For example,
        /// Ultima\Media\Sprites\Textures\wall gives wall. Characters are appended one at a time.
        /// </summary>
        string getNameFromPath(string path)
        {
            int startIndex = 0;
            string name = "";
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (path[i] == '\\')
                {
                    startIndex = i;
                    break;
                }
            }
            for (int i = startIndex + 1; i < path.Length; i++)
            {
                name += path[i].ToString();
            }
            return name;
        }

        /// <summary>
        /// Formats the hours, minutes and seconds components, then milliseconds and total ticks.
        /// For example, 1 h 2 min 3.004 s begins 1h:2m:3s and then shows (4ms with the tick count.
        /// </summary>
        string getTime(TimeSpan t)
        {

            return t.Hours + "h:" + t.Minutes + "m:" + t.Seconds + "s,     (" 
                + t.Milliseconds + "ms " + t.Ticks + "tks.)";

        }

        /// <summary>
        /// Stores one static texture under its lowercased file name. Dictionary.Add throws if that
        /// key is already present, so each name can be loaded only once.
        /// </summary>
        void LoadTexture(string path)
        {
            string name = getNameFromPath(path).ToLowerInvariant();
            textures.Add(name, new CalvoRo.IBTexture(name, Content.Load<Texture2D>(path)));
        }


        /// <summary>
        /// Same as above, but under a chosen name. The key is lowercased while IBTexture receives
        /// the name as given.
        /// </summary>
        void LoadTexture(string path, string name)
        {

            textures.Add(name.ToLowerInvariant(), new CalvoRo.IBTexture(name, Content.Load<Texture2D>(path)));

        }

        /// <summary>
        /// Loads every path in order as the frames of one animation and passes them with frameRate
        /// to IBTexture. The order of the arguments is the frame order.
        /// </summary>
        void LoadTexture(String name, Double frameRate, params String[] paths)
        {
            List<Texture2D> texs = new List<Texture2D>();
            foreach (string path in paths)
            {
                texs.Add(Content.Load<Texture2D>(path));
            }
            textures.Add(name.ToLowerInvariant(), new CalvoRo.IBTexture(name, texs, frameRate));
        }

        /// <summary>
        /// Same as above, with an explicit loop flag for IBTexture. The player's reflect, fire and
        /// dying animations pass false.
        /// </summary>
        void LoadTexture(String name, Double frameRate, Boolean loopStatus, params String[] paths)
        {
            List<Texture2D> texs = new List<Texture2D>();
            foreach (string path in paths)
            {
                texs.Add(Content.Load<Texture2D>(path));
            }
            textures.Add(name.ToLowerInvariant(), new CalvoRo.IBTexture(name, texs, frameRate, loopStatus));
        }

        /// <summary>
        /// Fetches the current frame of a named texture, timed by gamesTime. Any exception, such as
        /// a name that was never loaded, falls back to the entry stored as error, which
        /// LoadGraphicsContent loads before any other texture.
        /// </summary>
        public Texture2D getTexture(string name)
        {
            try
            {
                return textures[name.ToLowerInvariant()].getTexture(this.gamesTime);
            }
            catch
            {
                return getTexture("Error");
            }
        }

        /// <summary>
        /// When a texture is being animated, this method is called.
        /// </summary>
        Texture2D getTexture(String name, GameTime gt)
        {
            try
            {
                // Same lookup as the one-argument overload, but timed by the caller's GameTime.
                // The fallback goes through that overload, so the error texture is timed by
                // gamesTime.
                return textures[name.ToLowerInvariant()].getTexture(gt);
            }
            catch
            {
                return getTexture("Error");
            }

        }
        /// <summary>
        /// Initializes screen timers and layouts
        /// </summary>
        private void InitializeGraphics()
        {
            
            // Resets the end-of-game and button flicker timers, then lays out the screens.
            // initializeScreens reads the viewport through world, so InitializeWorld must run
            // first.
            winChimeTimer = 200;
            buttonFlickerTimer = 0;
            flickerIncrement = .2;
            flickering = false;
            initializeTextures();
            initializeScreens();
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Besides drawing, this switch advances state. It moves to game over when the player
            // dies, runs the timed win sequence once darkHelmet is dead, and runs the end-screen
            // countdown. Pause and Halt draw nothing this frame.
            switch (state)
            {
                case ObveLor.GameState.Playing:
                     DrawGame(gameTime);

                     // Checked after drawing, so the frame in which the player dies is still drawn
                     // before the game-over screen.
                     if (!world.player.Alive)
                     {
                         world.playMusic("gameOver");
                         state = ObveLor.GameState.GameOver;
                     }
                     else if (!world.darkHelmet.Alive)
                     {
                         // winChimeTimer rests at 200 while idle. The first frame after the
                         // player's winTimer runs out sets it to 5, which starts a five-second
                         // wait with the win music. It is never reset to 200 or above until
                         // victory, so this branch cannot fire again.
                         if (world.player.winTimer <= 0 && winChimeTimer >= 100)
                         {
                             winChimeTimer = 5;
                             lastTimer = currTimer;
                             world.playMusic("playerWin");
                         }
                         else if (winChimeTimer <= 0)
                         {
                             state = ObveLor.GameState.Victory;
                             world.playMusic("gameWin");
                             winChimeTimer = 200;
                             winScreenTimer = 45;
                         }
                         else
                         {
                             // Takes the seconds since the last step off both the player's
                             // winTimer and winChimeTimer. Example: winChimeTimer at 5 with 1/60 s
                             // frames reaches 0 after about 300 frames, and the next frame
                             // switches to Victory.
                             currTimer = gamesTime.TotalGameTime.TotalSeconds;
                             world.player.winTimer -= currTimer - lastTimer;
                             winChimeTimer -= currTimer - lastTimer;
                             lastTimer = currTimer;
                         }
                     }
                    break;

                case ObveLor.GameState.Menu:

                    DrawTitleScreen(gameTime);
                    break;

                case ObveLor.GameState.Intro:

                    DrawIntroScreen(gameTime);
                    break;

                case ObveLor.GameState.GameOver:

                    DrawGameOverScreen(gameTime);
                    break;

                case ObveLor.GameState.Dialogue:
                    // The world is drawn under the dialogue only while world.scrollToBoss is set.
                    // Otherwise DrawDialogue alone paints the frame.
                    if (world.scrollToBoss) DrawGame(gameTime);
                    DrawDialogue(gameTime);
                    break;

                case ObveLor.GameState.Victory:
                    // Each band advances the same countdown by the seconds elapsed, using the
                    // currTimer and lastTimer pair shared with the win chime. Starting from 45,
                    // each of the three screens shows for about 15 seconds, and then the menu
                    // returns with the title music.
                    if (winScreenTimer >= 30)
                    {
                        DrawVictoryScreen(gameTime);
                        currTimer = gamesTime.TotalGameTime.TotalSeconds;
                        winScreenTimer -= currTimer - lastTimer;
                        lastTimer = currTimer;
                    }
                    else if (winScreenTimer >= 15)
                    {
                        DrawThanksScreen(gameTime);
                        currTimer = gamesTime.TotalGameTime.TotalSeconds;
                        winScreenTimer -= currTimer - lastTimer;
                        lastTimer = currTimer;
                    }
                    else if (winScreenTimer >= 0)
                    {
                        DrawCreditsScreen(gameTime);
                        currTimer = gamesTime.TotalGameTime.TotalSeconds;
                        winScreenTimer -= currTimer - lastTimer;
                        lastTimer = currTimer;
                    }
                    else
                    {
                        state = ObveLor.GameState.Menu;
                        world.playMusic("title");
                    }
                    break;
                case ObveLor.GameState.Pause:
                    break;
                case ObveLor.GameState.Halt:
                    break;
            }

            // base.Draw lets any registered drawable components draw after the screen.
            base.Draw(gameTime);
        }


        /// <summary>
        /// This draws the game world
        /// </summary>
        private void DrawGame(GameTime gameTime)
        {
            //Clears the Back Buffer for New Drawing
            graphics.GraphicsDevice.Clear(Color.Black);
            // The draw order sets the layering: the goo1 base over the whole world area, then
            // backgrounds, semi-walls, other entities and the player. Every other wall is drawn on
            // top of these. Text, cursor and health bars come last.
            device = graphics.GraphicsDevice;
            //Adjusts the Viewport to Screen Dimensions
            device.Viewport = scrolledViewPort;

            //Starts SpriteBatch with Alphablending for Transparency
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            //Draws the Background's Texture with New Background's Bounds
            spriteBatch.Draw(getTexture("goo1"), CalvoRo.Geometry2D.moveRectangle(world.getArea(), offsetPoint), Color.White);

            //Draws All World Backgrounds
            foreach (Background bg in world.backgrounds)
            {
                spriteBatch.Draw(getTexture(bg.getTextureName()), CalvoRo.Geometry2D.moveRectangle(bg.bounds, offsetPoint), bg.TintColor);
            }

            //Creates List of Wall Tiles to Draw After
            List<Surface> walllist = new List<Surface>();

            //Draws All World Walls and Entities
            for (int i = 0; i < world.columns; i++)
            {
                for (int j = 0; j < world.rows; j++)
                {
                    // Empty and Limiter cells are never drawn. The grid is indexed [column, row],
                    // and a block's screen position is its index times blockSize plus the camera
                    // offset.
                    if (world.walls[i, j].Type != SurfaceTypes.Empty && world.walls[i, j].Type != SurfaceTypes.Limiter)
                    {
                        // SemiWall cells are drawn right away, beneath entities, at a rectangle
                        // computed from the grid index. All other solid cells are kept in walllist
                        // and drawn later with their own bounds, so they cover characters.
                        if (world.walls[i, j].Type != SurfaceTypes.SemiWall)
                        {
                            walllist.Add(world.walls[i, j]);
                        }
                        else
                        {
                                            // Example: column 3, row 2, blockSize 32x32 and offset
                                            // (-100, 0) give the rectangle (-4, 64, 32, 32).
                                            spriteBatch.Draw(getTexture(world.walls[i, j].code),
                new Rectangle(i*(int)world.blockSize.X+offsetPoint.X,
                    j*(int)world.blockSize.Y+offsetPoint.Y, 
                    (int)world.blockSize.X, (int)world.blockSize.Y), Color.White);

                        }
                    }
                }
            }

            // Draws All Entities
            foreach (Entity entity in world.entities)
            {
                // The player is skipped here and drawn after all entities, so it appears above
                // them. Entities whose visible flag is false are not drawn.
                if (!(entity is Player) && entity.visible)
                {

                    spriteBatch.Draw(getTexture(entity.getTextureName()), CalvoRo.Geometry2D.moveRectangle(entity.bounds, offsetPoint), entity.TintColor);

                }
            }

            //Draws Player Ship
            if (!world.player.isFlickering)
            {
                spriteBatch.Draw(getTexture(world.player.getTextureName()), CalvoRo.Geometry2D.moveRectangle(world.player.bounds, offsetPoint), world.player.TintColor);
            }
            else
            {
                // While the player is flickering, flickerFrame flips on every DrawGame call, so
                // the player appears on every other frame.
                if (world.player.flickerFrame)
                {

                    spriteBatch.Draw(getTexture(world.player.getTextureName()), CalvoRo.Geometry2D.moveRectangle(world.player.bounds, offsetPoint), world.player.TintColor);
                    world.player.flickerFrame = false;
                }
                else
                {
                    world.player.flickerFrame = true;
                }
            }


            //Draws Entire Tile Level
            foreach (Surface wall in walllist)
            {
                spriteBatch.Draw(getTexture(wall.code), CalvoRo.Geometry2D.moveRectangle(wall.bounds, offsetPoint), Color.White);
            }

            //Draws Debug Data if in Debug Mode
            if (debugMode)
            {
                DrawShadowedString(spriteBatch, debugFont, debugData,
                        new Vector2(0, 0), Color.Red, Color.Black);
            }

            //Draws In-Game Messages
            if (showGameMessages)
            {
                // Messages sit at the bottom, 24 pixels per line. With 2 messages at a height of
                // 600 they start at y 552.
                DrawShadowedString(spriteBatch, messageFont, getMessages(),
                        new Vector2(0, GameHeight-(24*gameMessagesCount)), Color.White, Color.Black);
            }

            //Draws Mouse-Cursor
            if (useMouse)
            {
                spriteBatch.Draw(getTexture("mouse"), new Rectangle(mousePosition.X, mousePosition.Y, 16, 16), Color.White);
            }

            // The health bars are drawn inside this batch after everything else, so they overlay
            // the scene.
            world.DrawPlayerHealthBar(spriteBatch);
            world.DrawHelmetHealthBar(spriteBatch);

            spriteBatch.End();
        }

        /// <summary>
        /// Only sets the scrolled viewport here. The world draws the dialogue itself with the
        /// device, outside this class's sprite batch.
        /// </summary>
        private void DrawDialogue(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            world.DrawDialogue(gameTime, device);
        }

        /// <summary>
        /// Draws the animated title image over titleScreenRect and shows the start button on every
        /// other 0.2 s phase.
        /// </summary>
        private void DrawTitleScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("titleScreen", gameTime), titleScreenRect, Color.White);

            // When the scheduled time has passed, the phase flips and the next flip is set
            // flickerIncrement seconds after now. The timer is shared with the game-over screen,
            // so the rhythm carries over between the two.
            if (gameTime.TotalGameTime.TotalSeconds >= buttonFlickerTimer)
            {
                flickering = !flickering;
                buttonFlickerTimer = gameTime.TotalGameTime.TotalSeconds;
                buttonFlickerTimer += flickerIncrement;
            }

            if (flickering)
            {
                //Flickering start button
                spriteBatch.Draw(getTexture("titleScreenButton", gameTime), titleScreenButton, Color.White);
            }
            spriteBatch.End();

        }

        /// <summary>
        /// Uses the same blink logic as the title screen, with the game-over image drawn into
        /// titleScreenRect and the smaller gameOverButton.
        /// </summary>
        private void DrawGameOverScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("gameOverScreen", gameTime), titleScreenRect, Color.White);

            if (gameTime.TotalGameTime.TotalSeconds >= buttonFlickerTimer)
            {
                flickering = !flickering;
                buttonFlickerTimer = gameTime.TotalGameTime.TotalSeconds;
                buttonFlickerTimer += flickerIncrement;
            }

            if (flickering)
            {
                //Flickering start button
                spriteBatch.Draw(getTexture("gameOverScreenButton", gameTime), gameOverButton, Color.White);
            }
            spriteBatch.End();

        }

        /// <summary>
        /// Draws the text twice: first in the shadow colour one pixel right and down, then in the
        /// main colour at v. The shadow therefore shows along the lower right edges.
        /// </summary>
        void DrawShadowedString(SpriteBatch sb, SpriteFont sf, String msg, Vector2 v, Color foreColor, Color shadowColor)
        {
            sb.DrawString(sf, msg, new Vector2(v.X + 1, v.Y + 1), shadowColor);
            sb.DrawString(sf, msg, v, foreColor);
        }

        /// <summary>
        /// These layouts use the viewport size at the time they are built (the window keeps its
        /// default size until base.Initialize). InitializeXna rebuilds them on a fullscreen toggle.
        /// </summary>
        private void initializeScreens()
        {
            // Example at 1024x768: the title button is (448, 534, 160x48) and the game-over button
            // is (480, 534, 96x32).
            titleScreenRect = new Rectangle(0, 0, world.game.GraphicsDevice.Viewport.Width, world.game.GraphicsDevice.Viewport.Height);
            titleScreenButton = new Rectangle(world.game.GraphicsDevice.Viewport.Width / 2 - 64,
                world.game.GraphicsDevice.Viewport.Height / 2 + 150, 160, 48);

            gameOverScreenRect = new Rectangle(0, 0, world.game.GraphicsDevice.Viewport.Width, world.game.GraphicsDevice.Viewport.Height);
            gameOverButton = new Rectangle(world.game.GraphicsDevice.Viewport.Width / 2 - 32,
                world.game.GraphicsDevice.Viewport.Height / 2 + 150, 96, 32);
        }

        /// <summary>
        /// Shown while winScreenTimer is from 15 up to 30. It draws one full-viewport image in its
        /// own batch.
        /// </summary>
        private void DrawThanksScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("thanksScreen", gameTime), titleScreenRect, Color.White);

            spriteBatch.End();
        }

        /// <summary>
        /// Shown while winScreenTimer is 30 or more, the first 15 seconds after victory.
        /// </summary>
        private void DrawVictoryScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("victoryScreen", gameTime), titleScreenRect, Color.White);

            spriteBatch.End();
        }

        /// <summary>
        /// Shown for the last 15 seconds, while winScreenTimer is from 0 up to 15.
        /// </summary>
        private void DrawCreditsScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("creditsScreen", gameTime), titleScreenRect, Color.White);

            spriteBatch.End();
        }

        /// <summary>
        /// Draws the intro image and advances the intro countdown. At zero it loads level 0,
        /// recentres the camera, restores camera follow and speed, starts the level music and
        /// enters Playing.
        /// </summary>
        private void DrawIntroScreen(GameTime gameTime)
        {
            device = graphics.GraphicsDevice;
            device.Viewport = scrolledViewPort;
            spriteBatch.Begin(blendState: BlendState.AlphaBlend);

            spriteBatch.Draw(getTexture("introScreen", gameTime), titleScreenRect, Color.White);

            spriteBatch.End();

            if (introTimer <= 0)
            {
                // The camera warp comes after LoadLevel, so it reads world.player as it stands
                // once the level is loaded.
                world.LoadLevel(0);
                warpCameraToPlayer();
                stickToThePlayer = true;
                cameraSpeed = 6;
                world.playMusic("level1");
                state = ObveLor.GameState.Playing;
            }
            else
            {
                // Uses gamesTime, which behave refreshes on each update in this state, rather than
                // the gameTime parameter.
                currIntroTimer = this.gamesTime.TotalGameTime.TotalSeconds;
                introTimer -= currIntroTimer - lastIntroTimer;
                lastIntroTimer = currIntroTimer;
            }
        }



        /// <summary>
        /// This initalizes all Mouse components.
        /// </summary>
        private void InitializeMouse()
        {
            useMouse = false;
        }

        /// <summary>
        /// This method handles the mouse every frame.
        /// </summary>
        /// <param name="gameTime"></param>
        private void HandleMouse(GameTime gameTime)
        {
            // Reads Mouse.GetState twice. The point is in window pixels and is drawn without the
            // camera offset.
            mousePosition = new Point(Mouse.GetState().X, Mouse.GetState().Y);
        }


        /// <summary>
        /// Initalizes Camera and GraphicsDevice's ViewPort.
        /// </summary>
        private void InitializeCamera()
        {
            // Viewport is a struct, so the chained assignment below gives defaultViewPort and
            // scrolledViewPort separate copies of the device viewport.
            stickToThePlayer = true;
            // stickToThePlayer allows the player's POV to work.

            cameraSpeed = 6;
            viewPortSpeed = 14;
            // cameraSpeed insures that the camera moves comfortable with the player
            //viewPortSpeed insures that the ViewPort will increase at an comfortabble speed


            scrolledViewPort = defaultViewPort = graphics.GraphicsDevice.Viewport;
        }

        /// <summary>
        /// Shifts the offset by cameraSpeed pixels, truncated to int, then clamps it. Up raises
        /// offset Y, which draws the world lower and reveals what lies above. Down lowers it.
        /// </summary>
        public void moveCamera(CalvoRo.Directions d)
        {

            switch (d)
            {
                case CalvoRo.Directions.Left:
                    offsetPoint.X -= (int)(cameraSpeed);
                    break;
                case CalvoRo.Directions.Right:
                    offsetPoint.X += (int)(cameraSpeed);
                    break;
                case CalvoRo.Directions.Up:
                    offsetPoint.Y += (int)(cameraSpeed);
                    break;
                case CalvoRo.Directions.Down:
                    offsetPoint.Y -= (int)(cameraSpeed);
                    break;
            }
            restrictCamera();
        }

        /// <summary>
        /// Jumps straight to an offset. Clamping still applies, so the result can differ from p.
        /// </summary>
        private void warpCamera(Point p)
        {
            offsetPoint.X = p.X;
            offsetPoint.Y = p.Y;

            restrictCamera();
        }

        /// <summary>
        /// This moves the camera as the player moves
        /// Preserves PoV
        /// </summary>
        /// <param name="deltaX"></param>
        private void moveCameraWithPlayer(int deltaX)
        {
            // Moves the camera at most one cameraSpeed step per test toward the player. Example at
            // 800 wide with offset X -1000: the reference is abs(-1000 - 400) = 1400. A player at
            // x 1300 with deltaX 70 passes only 1230 < 1400, so the camera moves Right, to -994.
            // Within 70 of the reference both tests pass and the two steps cancel unless clamping
            // steps in. The vertical tests have no margin.
            if (world.player.bounds.X - deltaX < Math.Abs(offsetPoint.X - GameWidth / 2))
            {
                moveCamera(CalvoRo.Directions.Right);
            }
            if (world.player.bounds.X + deltaX > Math.Abs(offsetPoint.X - GameWidth / 2))
            {
                moveCamera(CalvoRo.Directions.Left);
            }
            if (world.player.bounds.Y < Math.Abs(offsetPoint.Y - GameHeight / 2))
            {
                moveCamera(CalvoRo.Directions.Up);
            }
            if (world.player.bounds.Y > Math.Abs(offsetPoint.Y - GameHeight / 2))
            {
                moveCamera(CalvoRo.Directions.Down);
            }
        }

        /// <summary>
        /// Puts the player's top-left corner at the screen centre, before clamping. Example at
        /// 800x600 with the player at (1000, 400): the offset becomes (-600, -100).
        /// </summary>
        public void warpCameraToPlayer()
        {
            warpCamera(new Point(-world.player.bounds.Left + GameWidth / 2,
                        -world.player.bounds.Top + GameHeight / 2));
        }

        /// <summary>
        /// Clamps in a fixed order, so later checks win when limits conflict. X is at most -5. Y
        /// lies between -(rows*BlockHeight - GameHeight) and 0. Then X is no lower than -(area
        /// width) + GameWidth + 5, and Y is no higher than area height - GameHeight - 105. Example:
        /// an area 3000 wide at 800 wide keeps X within [-2195, -5].
        /// </summary>
        private void restrictCamera()
        {

            if (offsetPoint.X > -5) offsetPoint.X = -5;
            if (offsetPoint.Y < -(world.rows * BlockConstants.BlockHeight - GameHeight))
                offsetPoint.Y = -(world.rows * BlockConstants.BlockHeight - GameHeight);
            if (offsetPoint.Y > 0) offsetPoint.Y = 0;

            Rectangle a = world.getArea();

            if (offsetPoint.X - 5 - GameWidth < -a.Width) offsetPoint.X = -a.Width+GameWidth+5;

            if (offsetPoint.Y + 105 + GameHeight > a.Height) offsetPoint.Y = a.Height - GameHeight - 105;


        }

        /// <summary>
        /// Moves the scrolled viewport to p, then resetViewPort resizes it to match and clamps
        /// negative coordinates.
        /// </summary>
        private void warpViewPort(Point p)
        {
            scrolledViewPort.X = p.X;
            scrolledViewPort.Y = p.Y;
            resetViewPort();
        }

        /// <summary>
        /// Grows (direction 1) or shrinks (direction -1) both sides by viewPortSpeed, never below
        /// the game resolution. At 800x600, shrinking from 810x610 stops at 800x600.
        /// </summary>
        private void zoomViewPort(int direction)
        {
            scrolledViewPort.Height += (int)(viewPortSpeed * direction);
            scrolledViewPort.Width += (int)(viewPortSpeed * direction);
            if (scrolledViewPort.Height < GameHeight)
                scrolledViewPort.Height = GameHeight;
            if (scrolledViewPort.Width < GameWidth)
                scrolledViewPort.Width = GameWidth;
        }

        /// <summary>
        /// As with the camera, Up increases Y and Down decreases it. Every move is followed by
        /// resetViewPort.
        /// </summary>
        private void moveViewPort(CalvoRo.Directions d)
        {
            switch (d)
            {
                case CalvoRo.Directions.Left:
                    scrolledViewPort.X -= (int)(viewPortSpeed);
                    break;
                case CalvoRo.Directions.Right:
                    scrolledViewPort.X += (int)(viewPortSpeed);
                    break;
                case CalvoRo.Directions.Up:
                    scrolledViewPort.Y += (int)(viewPortSpeed);
                    break;
                case CalvoRo.Directions.Down:
                    scrolledViewPort.Y -= (int)(viewPortSpeed);
                    break;
            }
            resetViewPort();
        }

        /// <summary>
        /// Width and height shrink by how far the viewport has moved past its default position.
        /// Example with the default at (0,0): X 14 gives width 786. A negative X or Y is set to 0
        /// and the sizes are recomputed. The recursion ends because both are non-negative by then.
        /// </summary>
        private void resetViewPort()
        {
            scrolledViewPort.Width = this.GameWidth + (defaultViewPort.X - scrolledViewPort.X);
            scrolledViewPort.Height = this.GameHeight + (defaultViewPort.Y - scrolledViewPort.Y);
            if (scrolledViewPort.X < 0)
            {
                scrolledViewPort.X = 0;
                resetViewPort();
            }

            if (scrolledViewPort.Y < 0)
            {
                scrolledViewPort.Y = 0;
                resetViewPort();
            }
        }

        /// <summary>
        /// Takes one viewPortSpeed step per call, so it has to be called repeatedly to move
        /// further.
        /// </summary>
        private void bringDownGame(int offset)
        {
            // The map does not allow the view to show areas such as the intro and new level
            // Event brings down the world and allows events to be shown. 
            if (scrolledViewPort.Y > defaultViewPort.Y - offset) moveViewPort(CalvoRo.Directions.Up);
        }

        /// <summary>
        /// Example with the default at (0,0): Y 20 becomes 6, then -8, which resetViewPort clamps
        /// to 0 with the height back at GameHeight.
        /// </summary>
        private void bringUpGame()
        {
            // Revenses Event
            if (scrolledViewPort.Y > 0) moveViewPort(CalvoRo.Directions.Down);
        }

        /// <summary>
        /// Replaces the log with an empty array of the current size and announces the new limit.
        /// Initialize calls this before anything else that could call sayMessage.
        /// </summary>
        private void initializeMessages()
        {
            gameMessages = new string[gameMessagesCount];
            resetMessages();
            sayMessage("[!] Messaging system reset. Limit: " + gameMessagesCount + " messages.");
        }

        /// <summary>
        /// The newest message goes last; the oldest drops out.
        /// </summary>
        public void sayMessage(string msg)
        {
            // Shifts every entry one slot toward the front, then writes the new message last.
            // Example with 3 slots [a, b, c]: saying d gives [b, c, d]. With one slot the loop
            // does nothing and the new message replaces the old one.
            for (int i = 0; i < gameMessages.Length - 1; i++)
            {
                gameMessages[i] = gameMessages[i + 1];
            }
            gameMessages[gameMessages.Length - 1] = msg;
        }

        /// <summary>
        /// Joins the messages from oldest to newest with a newline after each, empty slots
        /// included. The text therefore always has gameMessagesCount lines, and its drawn position
        /// stays fixed.
        /// </summary>
        public string getMessages()
        {
            string st = "";


            foreach (string s in gameMessages)
            {
                st += s + "\n";
            }
            return st;
        }

        /// <summary>
        /// Fills the array with empty strings. It counts up to gameMessagesCount, which
        /// initializeMessages has just made the array length.
        /// </summary>
        public void resetMessages()
        {
            for (int i = 0; i < gameMessagesCount; i++)
            {
                gameMessages[i] = "";
            }
        }

        /// <summary>
        /// Runs at the end of behave, after the world logic, so the text shows this frame's camera
        /// offset and world message.
        /// </summary>
        private void getDebugData()
        {
            DebugAdd("Camera is @(" + offsetPoint.X + "," + offsetPoint.Y + ")");
            DebugAdd(world.debugMessage);
        }
        private void resetDebugData()
        {
            debugData = "";
        }

        private void DebugAdd(String msg)
        {
            // An empty message adds no blank line.
            if (msg == "") return;
            debugData += msg + "\n";
        }

        /// <summary>
        /// Each level change also recentres the camera on the player through initializeLevel.
        /// </summary>
        public void nextLevel()
        {
            world.nextLevel();
            initializeLevel();
        }

        private void prevLevel()
        {
            world.prevLevel();
            initializeLevel();
        }

        private void warpLevel(int levelNum)
        {
            world.warpLevel(levelNum);
            initializeLevel();
        }

        /// <summary>
        /// Initializes the level.
        /// </summary>
        private void initializeLevel()
        {
            warpCameraToPlayer();
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Order matters here. The message array must exist before anything logs. The world
            // must exist before InitializeGraphics reads viewports through it and before the
            // camera is set up. The state must be Menu before the first Update.
            initializeMessages();
            InitializeWorld();
            InitializeMouse();
            InitializeKeys();
            InitializeGraphics();
            InitializeCamera();

            state = ObveLor.GameState.Menu;
            world.playMusic("title");
            // base.Initialize also runs LoadContent, which creates spriteBatch and loads the
            // textures. After that, level 0 is selected and the camera placed on its player while
            // the menu shows.
            base.Initialize();

            warpLevel(0);
        }

        /// <summary>
        /// Initializes the world.
        /// </summary>
        private void InitializeWorld()
        {
            // Creates a fresh world bound to this game. The MediaStop debug key calls this again
            // during play.
            world = new World(this);
        }

        /// <summary>
        /// This method is run every frame.
        /// </summary>
        /// <param name="gameTime"></param>
        private void behave(GameTime gameTime)
        {
            // Clears the debug text so it reflects only this update. gamesTime is stored before
            // the world logic, so textures and timers see the current time.
            resetDebugData();
            gamesTime = gameTime;
            if (state == ObveLor.GameState.Playing)
            {
                // World logic and camera following run only while Playing. In menus, the intro,
                // pause and end screens, only the debug text is rebuilt.
                world.Behave();
                playerMovement(gameTime);
            }
            getDebugData();
        }

        private void playerMovement(GameTime gameTime)
        {
            // 70 is the horizontal margin passed as deltaX to moveCameraWithPlayer.
            int speed = 70;
            if (stickToThePlayer) moveCameraWithPlayer(speed);
        }

        private void initializeTextures()
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Loads every font and texture in one pass.
            LoadGraphicsContent(true);
        }

        protected void LoadGraphicsContent(Boolean loadAllContent)
        {
            // With false nothing is loaded. Keys are lowercased, so the name wallHighWindow is
            // stored as wallhighwindow.
            if (loadAllContent)
            {
                // debugFont prints debugData; messageFont prints the message log.
                debugFont = this.Content.Load<SpriteFont>(@"Ultima\Media\Sprites\Fonts\Debug");
                messageFont = this.Content.Load<SpriteFont>(@"Ultima\Media\Sprites\Fonts\Messagefont");
            
                // The fallback for every failed getTexture lookup, stored as error.
                LoadTexture(@"Ultima\Media\Sprites\Textures\Error");
                LoadTexture(@"Ultima\Media\Sprites\Textures\playerholder", "player");
                LoadTexture(@"Ultima\Media\Sprites\Textures\wall");
                LoadTexture(@"Ultima\Media\Sprites\Textures\blank");
                LoadTexture(@"Ultima\Media\Sprites\Textures\mouse");
                LoadTexture(@"Ultima\Media\Sprites\Textures\polyGreen1");
                LoadTexture(@"Ultima\Media\Sprites\Textures\polyGreen2");
                LoadTexture(@"Ultima\Media\Sprites\Textures\polyGreen3");
                LoadTexture(@"Ultima\Media\Sprites\Textures\polyGreen4");
                LoadTexture(@"Ultima\Media\Sprites\Textures\roundGreenDownLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\roundGreenDownRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\roundGreenTopLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\roundGreenTopRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\greenBlock");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Wall_highWindow2", "wallHighWindow");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Wall_BIGWindow2", "wallBigWindow");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Wall_noWindow", "wallNoWindow");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Wall_Window", "wallWindow");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Wall_high", "wallHigh");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Floor_Tile", "floorTile");

                LoadTexture(@"Ultima\Media\Sprites\Textures\environments\PrisonFloorTile", "prisonFloorTile");
                LoadTexture(@"Ultima\Media\Sprites\Textures\environments\PrisonBackdropTile", "wallPrison");
                LoadTexture(@"Ultima\Media\Sprites\Textures\environments\PrisonBarsBackground", "wallPrisonBars");

                LoadTexture(@"Ultima\Media\Sprites\Textures\environments\Door_Console01", "console01");
                LoadTexture(@"Ultima\Media\Sprites\Textures\environments\Door_Console02", "console02");
                LoadTexture(@"Ultima\Media\Sprites\Textures\box", "box");

                LoadTexture(@"Ultima\Media\Sprites\Textures\healthBlock");
                LoadTexture(@"Ultima\Media\Sprites\Textures\HealthBig");
                LoadTexture(@"Ultima\Media\Sprites\Textures\HealthSmall");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Vespa\Vespa");


                LoadTexture(@"Ultima\Media\Sprites\Textures\Soldier_BLACK_LEFT", "BlackSpaceballLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Soldier_BLACK_RIGHT", "BlackSpaceballRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Soldier_WHITE_LEFT", "WhiteSpaceballLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Soldier_WHITE_RIGHT", "WhiteSpaceballRight");

                LoadTexture(@"Ultima\Media\Sprites\Textures\LoneStarWalkCycle\LonestarLeft", "LonestarLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\LoneStarWalkCycle\LonestarRight", "LonestarRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmetLeft", "DarkHelmetLeft");
                LoadTexture(@"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmetRight", "DarkHelmetRight");

                LoadTexture(@"Ultima\Media\Sprites\Textures\laser", "laser");

                LoadTexture(@"Ultima\Media\Screens\db_titlescreen_base", "titleScreen");
                LoadTexture(@"Ultima\Media\Screens\sb_titlescreen_button", "titleScreenButton");
                LoadTexture(@"Ultima\Media\Screens\sb_defeatscreen_base", "gameOverScreen");
                LoadTexture(@"Ultima\Media\Screens\sb_defeatscreen_button", "gameOverScreenButton");

                LoadTexture(@"Ultima\Media\Screens\sb_victoryscreen_base", "victoryScreen");
                LoadTexture(@"Ultima\Media\Screens\sb_credits_base", "creditsScreen");

                LoadTexture(@"Ultima\Media\Screens\sb_intro_base", "introScreen");

                LoadTexture(@"Ultima\Media\Screens\sb_thankscreen_base", "thanksScreen");



                // ENTITIES ///////////////
                LoadTexture("teleporter", 100,
                    @"Ultima\Media\Sprites\Textures\Entities\teleport1",
                    @"Ultima\Media\Sprites\Textures\Entities\teleport2",
                    @"Ultima\Media\Sprites\Textures\Entities\teleport3",
                    @"Ultima\Media\Sprites\Textures\Entities\teleport4"
                    );
                // The frames run from dest1 to dest6 and back to dest1, so one sequence plays
                // forward and then in reverse.
                LoadTexture("teleporterdest", 10,
                    @"Ultima\Media\Sprites\Textures\Entities\dest1",
                    @"Ultima\Media\Sprites\Textures\Entities\dest2",
                    @"Ultima\Media\Sprites\Textures\Entities\dest3",
                    @"Ultima\Media\Sprites\Textures\Entities\dest4",
                    @"Ultima\Media\Sprites\Textures\Entities\dest5",
                    @"Ultima\Media\Sprites\Textures\Entities\dest6",
                    @"Ultima\Media\Sprites\Textures\Entities\dest5",
                    @"Ultima\Media\Sprites\Textures\Entities\dest4",
                    @"Ultima\Media\Sprites\Textures\Entities\dest3",
                    @"Ultima\Media\Sprites\Textures\Entities\dest2",
                    @"Ultima\Media\Sprites\Textures\Entities\dest1"

                    );
                LoadTexture(@"Ultima\Media\Sprites\Textures\Entities\shooter");
                LoadTexture(@"Ultima\Media\Sprites\Textures\Entities\shootershooting");
                /////////////////////////////


                ////////////////////// LONESTAR
                //// WALK CYCLE Left and right:
                LoadTexture("lonestarWalkRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk01"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk02"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk03"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk04"
                        );

                LoadTexture("lonestarWalkLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk01L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk02L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk03L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\WalkCycle\LoneStar_walk04L"
                        );
                //// REFLECT:
                LoadTexture("lonestarReflectRight"
                        , 100, false
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield01"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield02"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield03"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield04"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield05"
                        );
                // The left-facing frames come from the files with an L suffix.
                LoadTexture("lonestarReflectLeft"
                        , 100, false
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield01L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield02L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield03L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield04L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shield\LoneStar_shwartzshield05L"
                        );

                //// FIRE:
                LoadTexture("lonestarFireRight"
                        , 100, false
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz01"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz02"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz03"
                        );
                LoadTexture("lonestarFireLeft"
                        , 100, false
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz01L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz02L"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Shoot\LoneStar_shwartz03L"
                        );

                //// DYING:
                LoadTexture("lonestarDying"
                        , 100, false
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Death\LoneStar_death01"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Death\LoneStar_death02"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Death\LoneStar_death03"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Death\LoneStar_death04"
                        , @"Ultima\Media\Sprites\Textures\LoneStar\Death\LoneStar_death05"
                        );


                

                //// HURT:
                LoadTexture(@"Ultima\Media\Sprites\Textures\LoneStar\Hit\LoneStar_Damage01"
                        , "lonestarHitRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\LoneStar\Hit\LoneStar_Damage01L"
                        , "lonestarHitLeft");


                /////////////////////////////



                ////////////////////// BLACKSOLDIER
                //// WALK
                LoadTexture("blackSoldierWalkRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk01"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk02"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk03"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk04"
                        );
                LoadTexture("blackSoldierWalkLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk01L"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk02L"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk03L"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\WalkCycle\Soldier_BLACK_walk04L"
                        );

                //// SHOOT
                LoadTexture("blackSoldierShootRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Shoot\Soldier_BLACK_shoot01"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Shoot\Soldier_BLACK_shoot02"
                        );
                LoadTexture("blackSoldierShootLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Shoot\Soldier_BLACK_shoot01L"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Shoot\Soldier_BLACK_shoot02L"
                        );

                //// HIT
                LoadTexture("blackSoldierHitRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Hit\Soldier_BLACK_damage01"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Hit\Soldier_BLACK_damage02_flashred"
                        );
                LoadTexture("blackSoldierHitLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Hit\Soldier_BLACK_damage01L"
                        , @"Ultima\Media\Sprites\Textures\BlackSoldier\Hit\Soldier_BLACK_damage02_flashredL"
                        );
                //// DEATH
                LoadTexture("BlackSpaceballDeath"
                        , 300
                        , @"Ultima\Media\Sprites\Textures\Soldier_BLACK_death02"
                        , @"Ultima\Media\Sprites\Textures\Soldier_BLACK_death03"
                        , @"Ultima\Media\Sprites\Textures\Soldier_BLACK_death04"
                        , @"Ultima\Media\Sprites\Textures\Soldier_BLACK_death05"
                        , @"Ultima\Media\Sprites\Textures\Soldier_BLACK_death06"
                        );
                /////////////////////////////

                ////////////////////// WHITESOLDIER
                //// WALK
                LoadTexture("whiteSoldierWalkRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk01"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk02"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk03"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk04"
                        );
                LoadTexture("whiteSoldierWalkLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk01L"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk02L"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk03L"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\WalkCycle\Soldier_WHITE_walk04L"
                        );

                //// SHOOT
                LoadTexture("whiteSoldierShootRight"
                        , 200
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Shoot\Soldier_WHITE_shoot01"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Shoot\Soldier_WHITE_shoot02"
                        );
                LoadTexture("whiteSoldierShootLeft"
                        , 200
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Shoot\Soldier_WHITE_shoot01L"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Shoot\Soldier_WHITE_shoot02L"
                        );

                //// DEATH
                LoadTexture("WhiteSpaceballDeath"
                        , 300
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death01"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death02"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death03"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death04"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death05"
                        , @"Ultima\Media\Sprites\Textures\WhiteSoldier\Death\Soldier_WHITE_death06"
                        );
                /////////////////////////////

               

                ////////////////////// DARKHELMET
                LoadTexture("DarkHelmetWalkLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_01L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_02L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_03L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_04L"
                        );
                LoadTexture("DarkHelmetWalkRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_01"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_02"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_03"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Walk\DarkHelmet_WalkCycle_04"
                        );

                LoadTexture("DarkHelmetChargeLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge01L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge02L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge03L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge04L"
                        );
                LoadTexture("DarkHelmetChargeRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge01"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge02"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge03"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Charge\DarkHelmet_charge04"
                        );

                LoadTexture("DarkHelmetDamageLeft"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Damage\DarkHelmet_damage01L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Damage\DarkHelmet_damage02L"
                        );
                LoadTexture("DarkHelmetDamageRight"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Damage\DarkHelmet_damage01L"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Damage\DarkHelmet_damage02L"
                        );

                LoadTexture("DarkHelmetDeath"
                        , 100
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Death\DarkHelmet_death01"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Death\DarkHelmet_death02"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Death\DarkHelmet_death03"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Death\DarkHelmet_death04"
                        , @"Ultima\Media\Sprites\Textures\DarkHelmet\Death\DarkHelmet_death05"
                        );

                // Single-frame shooting poses are loaded with the static overload under chosen
                // names.
                LoadTexture(@"Ultima\Media\Sprites\Textures\DarkHelmet\Shoot\DarkHelmet_Shoot02", "DarkHelmetShootRight");
                LoadTexture(@"Ultima\Media\Sprites\Textures\DarkHelmet\Shoot\DarkHelmet_Shoot02L", "DarkHelmetShootLeft");

            }
        }

        /// <summary>
        /// Unloads the content.
        /// </summary>
        protected override void UnloadContent()
        {
            UnloadGraphicsContent(true);
        }

        protected void UnloadGraphicsContent(Boolean unloadAllContent)
        {
            if (unloadAllContent)
            {
                // Content.Unload releases every asset the ContentManager loaded. Clearing the
                // dictionary afterwards leaves no entries pointing at released textures.
                Content.Unload();
                textures.Clear();
            }
        }

        /// <summary>
        /// Returns the whole texture entry rather than one frame. The dictionary is indexed
        /// directly, so the name must already be lower case and present, or a KeyNotFoundException
        /// is thrown.
        /// </summary>
        public CalvoRo.IBTexture getIBTexture(string texName)
        {
            return textures[texName];
        }

        /// <summary>
        /// Maps a one-character tile code to a texture: 4 is floorTile, 5 is prisonFloorTile, and
        /// anything else is box.
        /// </summary>
        private Texture2D getTexture(char code)
        {
            switch (code)
            {
                case ('4'):
                    return getTexture("floorTile");
                case ('5'):
                    return getTexture("prisonFloorTile");
                default:
                    return getTexture("box");
            }
        }



        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input runs first, so state changes made by keys take effect in the same update. In
            // Dialogue the world handles the dialogue instead of behave, so world logic, camera
            // following and the debug text stop updating.
            HandleKeys(gameTime);

            if (state == ObveLor.GameState.Dialogue)
            {
                world.HandleDialogue(gameTime);
            }
            else
            {
                behave(gameTime);
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Runs before Initialize. It creates the device manager, sets the content root that every
        /// asset path is relative to, and applies the windowed size. world is still null, so
        /// InitializeXna skips rebuilding viewports and layouts.
        /// </summary>
        public Ultima2D()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            InitializeXna();
        }

        /// <summary>
        /// Applies the window or fullscreen resolution.
        /// </summary>
        private void InitializeXna()
        {
            // Picks the size pair from the fullscreen flag, then applies the size and the mode
            // together with ApplyChanges.
            if (fullscreen)
            {
                GameWidth = GameWidthFull;
                GameHeight = GameHeightFull;
            }
            else
            {
                GameWidth = GameWidthWindowed;
                GameHeight = GameHeightWindowed;
            }
            graphics.PreferredBackBufferWidth = GameWidth;
            graphics.PreferredBackBufferHeight = GameHeight;
            graphics.IsFullScreen = fullscreen;
            graphics.ApplyChanges();
            // Once the game is up, the viewports and screen layouts take the new size.
            if (world != null)
            {
                scrolledViewPort = defaultViewPort = graphics.GraphicsDevice.Viewport;
                initializeScreens();
            }
        }


        /// <summary>
        /// Plain wrapper over paused. HandleKeys keeps it in step with the Pause state.
        /// </summary>
        public bool Paused
        {
            get { return paused; }
            set { paused = value; }
        }
    }
}
