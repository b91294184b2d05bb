/*
 * Shows a black dialogue box with a list of text options and turns keyboard or first-gamepad
 * presses into dialogue choices. setDialogData and SetMenuItems load the current dialog and its
 * options, beginDraw renders them, and Update reads input. In interactive mode Up and Down move a
 * wrapping selection and Enter applies the effect tied to the dialog id and selected index, such
 * as spawning guards or changing darkHelmet stats. In continue-only mode Enter only advances. On
 * Enter a queued nextDialog replaces the current one, and with none queued the game state returns
 * to Playing.
 */
using System;
using System.Collections.Specialized;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D;
using Ultima2D.ObveLor;

using Ultima2D.Ultima;

using Ultima2D.Ultima.Entities;

namespace Ultima2D.CalvoRo
{
    class TextMenuComponent : DrawableGameComponent
    {
        protected SpriteBatch spriteBatch;
		protected GraphicsDevice device;
		protected Game game;
        
		
		/// <summary>
		/// Draw loads its own font from content instead of using these fields, and selectedFont is
		/// what CalculateBounds measures with.
		/// </summary>
		protected readonly SpriteFont regularFont;
        protected readonly SpriteFont selectedFont;

        protected Color regularColor = Color.Red;
        protected Color selectedColor = Color.White;

        /// <summary>
        /// Index into menuItems of the highlighted option; Update wraps it at both ends, resets it
        /// to 0 whenever a new dialog is loaded, and the dialog branches read it to pick an effect.
        /// </summary>
        protected int selectedIndex;
        protected Vector2 position = new Vector2();

        private readonly StringCollection menuItems;

        private Texture2D dialogueWindow;
        /// <summary>
        /// Input seen by the previous Update; comparing it with the current state turns a held key
        /// into a single event.
        /// </summary>
        protected KeyboardState oldKeyboardState;
		protected GamePadState oldGamePadState;

        /// <summary>
        /// Backdrop size in pixels: 550 by 400 from the constructor, changed only by
        /// CalculateBounds.
        /// </summary>
        protected int width, height;

        /// <summary>
        /// dialogData is the dialog on screen, whose id selects the effects in Update; nextDialog
        /// is the follow-up the next confirm loads, or null to end the dialogue and resume play.
        /// </summary>
        protected DialogData dialogData;
		protected DialogData nextDialog;
		
        private World world;
        /// <summary>
        /// True lets the arrows change the selection and Enter apply a choice; false makes Enter a
        /// plain continue.
        /// </summary>
        private bool interactive;
        
        public TextMenuComponent(Game game, SpriteFont regularFont, SpriteFont selectedFont, World world)
            : base(game)
        {
            this.regularFont = regularFont;
            this.selectedFont = selectedFont;
            this.menuItems = new StringCollection();
            this.game = game;
            this.world = world;
            interactive = true;
            nextDialog = null;
            
            dialogueWindow = game.Content.Load<Texture2D>(@"Ultima\Media\Sprites\Textures\blackbox");

            oldKeyboardState = Keyboard.GetState();
			oldGamePadState = GamePad.GetState(PlayerIndex.One);

            width = 550;
            height = 400;
        }
        
		public void makeContinueOnly() {
			interactive = false;
		}
		
		public void makeInteractive() {
			interactive = true;
		}
		
		public void setNextDialog(DialogData next) {
			nextDialog = next;
		}
		
        /// <summary>
        /// selectedIndex is left as it is here; Update sets it to 0 before each call it makes.
        /// </summary>
        public void SetMenuItems(string[] items)
        {
            this.menuItems.Clear();
            this.menuItems.AddRange(items);
        }
        
        public int Width
        {
            get
            {
                return width;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                this.selectedIndex = value;
            }
        }
        public Color RegularColor
        {
            get
            {
                return regularColor;
            }
            set
            {
                this.regularColor = value;
            }
        }

        public Color SelectedColor
        {
            get
            {
                return selectedColor;
            }
            set
            {
                this.selectedColor = value;
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                this.position = value;
            }
        }
        /// <summary>
        /// Width becomes the widest option measured in selectedFont, and height gets one line
        /// spacing per option: options 120 and 200 pixels wide with spacing 30 give 200 by 60. An
        /// option with newlines still adds one line here, while Draw advances per line.
        /// </summary>
        protected void CalculateBounds()
        {
            width = 0;
            height = 0;
            // Calculate the bounds.
            foreach (string menuItem in menuItems)
            {
                // menu item width is based on selectedFont since it is bigger
                Vector2 size = selectedFont.MeasureString(menuItem);

                if (size.X > width)
                    width = (int)size.X;

                height += selectedFont.LineSpacing;
            }
        }

        /// <summary>
        /// Acts only on changes between the stored and the current input, then stores the current
        /// input at the end so the next call compares against it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            GamePadState newGamePadState = GamePad.GetState(PlayerIndex.One);
            KeyboardState newKeyboardState = Keyboard.GetState();
            if (interactive) {
	            // Keyboard keys fire on release: down on the last call, up now.
	            bool isKeyboardDown = oldKeyboardState.IsKeyDown(Keys.Down) && newKeyboardState.IsKeyUp(Keys.Down);
	            bool isKeyboardUp = oldKeyboardState.IsKeyDown(Keys.Up) && newKeyboardState.IsKeyUp(Keys.Up);
	            bool isKeyboardEnter = oldKeyboardState.IsKeyDown(Keys.Enter) && newKeyboardState.IsKeyUp(Keys.Enter);
	
	            isKeyboardDown |= oldGamePadState.DPad.Down == ButtonState.Pressed && newGamePadState.DPad.Down == ButtonState.Released;
	            isKeyboardUp |= oldGamePadState.DPad.Up == ButtonState.Pressed && newGamePadState.DPad.Up == ButtonState.Released;
	            // The A button fires on press instead: down now, up on the last call.
	            isKeyboardEnter |= GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A) && oldGamePadState.IsButtonUp(Buttons.A);
	
	            //The behaviour of the program after checking the keyboard's state.
	            if (isKeyboardDown)
	            {
                    // With three options, moving down from index 2 gives 3, which equals Count, so
                    // it wraps to 0; moving up from 0 wraps to Count - 1.
                    selectedIndex++;
                    if (selectedIndex == menuItems.Count)
                        selectedIndex = 0;
	                world.audioComponent.PlayCue("choiceDown");
	            }
	            if (isKeyboardUp)
	            {
	                selectedIndex--;
	                if (selectedIndex == -1)
	                    selectedIndex = menuItems.Count - 1;
	                world.audioComponent.PlayCue("choiceUp");
	            }
                // dialogData must be set before Enter is confirmed here, since its id is read
                // unconditionally.
                if (isKeyboardEnter) {
                	// Offsets are in blocks and place guards on the map grid; width and
                	// entranceOffsetX are the pixel distances a guard patrols left and right of
                	// its spawn. This local width hides the field of the same name inside this
                	// block.
                	int screenOffsetX = 26;
                	int screenOffsetY = 34;
                	int width = 100;
                	int entranceOffsetX = 100;
                	world.audioComponent.PlayCue("choiceConfirm");
				
				
					// Dialog 3 sets width to 0, so guards patrol only from their spawn to 100
					// pixels right. Option 0 spawns white guards at columns 26 and 30 on row 34
					// and queues dialog 4, option 1 queues dialog 5, and option 2 spawns black
					// guards at columns 26, 30 and 36 and queues dialog 6.
					if (dialogData.id == 3) {
						width = 0;
						if (selectedIndex == 0) {
						//Spawn white guards
						world.entities.Add(new WhiteGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
											          new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
											          new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
											          world));
												screenOffsetX = 30;
						world.entities.Add(new WhiteGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
											          new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
											          new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
											          world));
						
						setNextDialog(world.dialogLoader.getDialogData(4));
						} else if (selectedIndex == 1) {
						//Continues speaking to the Sith
						setNextDialog(world.dialogLoader.getDialogData(5));
						} else if (selectedIndex == 2) {
							//Spawn black guards
							world.entities.Add(new BlackGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
							
							screenOffsetX = 30;
							world.entities.Add(new BlackGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
							
							screenOffsetX = 36;
							world.entities.Add(new BlackGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
							setNextDialog(world.dialogLoader.getDialogData(6));
						}
					} else if (dialogData.id == 1) {
					// Dialog 1 spawns guards at columns 90 and 94 on row 28, patrolling 100 pixels
					// each way. It queues no follow-up, so unless setNextDialog was called
					// earlier, confirming returns to Playing.
					screenOffsetX = 90;
					screenOffsetY = 28;
					
						if (selectedIndex == 0) {
							world.audioComponent.PlayCue("consoleJam");
							
							//Spawn white guards
							world.entities.Add(new WhiteGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
							screenOffsetX = 94;
							world.entities.Add(new WhiteGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
						} else if (selectedIndex == 1) {
							world.audioComponent.PlayCue("enemyLaserFire");
						} else if (selectedIndex == 2) {
							//Spawn black guards
							world.entities.Add(new BlackGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
							screenOffsetX = 94;
							world.entities.Add(new BlackGuard(new Vector2(screenOffsetX * BlockConstants.BlockWidth, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth - width, screenOffsetY * BlockConstants.BlockHeight), 
							                                  new Vector2(screenOffsetX * BlockConstants.BlockWidth + entranceOffsetX, screenOffsetY * BlockConstants.BlockHeight), 
							                                  world));
						}
					} else if (dialogData.id == 8) {
						// Dialog 8 gives darkHelmet one stat change per option, each followed by
						// its own dialog 9, 10 or 11.
						if (selectedIndex == 0) {
							world.darkHelmet.health = 80;
							setNextDialog(world.dialogLoader.getDialogData(9));
						} else if (selectedIndex == 1) {
							world.darkHelmet.speed = 4;
							setNextDialog(world.dialogLoader.getDialogData(10));
						} else if (selectedIndex == 2) {
							world.darkHelmet.maxChargeDelay = 5;
							setNextDialog(world.dialogLoader.getDialogData(11));
						}
					}
					
					// A queued dialog is loaded in continue-only mode with its options as the new
					// menu from index 0, and nextDialog is cleared so it is not loaded twice.
					if (nextDialog != null) {
		                setDialogData(nextDialog);
		                selectedIndex = 0;
		                nextDialog = null;
		                interactive = false;
		                this.SetMenuItems(dialogData.getOptions().ToArray());
		                
	                } else {
	                	((Ultima2D)this.game).state = GameState.Playing;
	                }
	            }
            } else {
            
				// Only Enter released or A pressed counts here; arrow keys are ignored.
				bool isKeyboardEnter = oldKeyboardState.IsKeyDown(Keys.Enter) && newKeyboardState.IsKeyUp(Keys.Enter) || 
            						   GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A) && oldGamePadState.IsButtonUp(Buttons.A);
				if (isKeyboardEnter) {
					// Confirming dialogs 4, 5 or 6, the ones dialog 3 queues, resumes the
					// background music and stops darkHelmetEntrance if it is still playing.
					if (dialogData.id == 4 || dialogData.id == 5 || dialogData.id == 6) {
						world.backMusic.Resume();
						if (world.darkHelmetEntrance.IsPlaying) {
							world.darkHelmetEntrance.Stop(AudioStopOptions.AsAuthored);
						}
					}
					world.audioComponent.PlayCue("choiceConfirm");
					// The follow-up becomes interactive again, so a chain of queued dialogs
					// alternates between a choice step and a continue step.
					if (nextDialog != null) {
		                setDialogData(nextDialog);
		                selectedIndex = 0;
		                nextDialog = null;
		                interactive = true;
		                this.SetMenuItems(dialogData.getOptions().ToArray());
		                
	                } else {
	                	((Ultima2D)this.game).state = GameState.Playing;
	                }
				}
            }
            // Storing the input only after all checks is what makes each press count once.
            oldKeyboardState = newKeyboardState;
			oldGamePadState = newGamePadState;
            base.Update(gameTime);

        }

        /// <summary>
        /// begins the draw of the menu through the SpriteBatch.
        /// </summary>
        public void beginDraw(GameTime gameTime, GraphicsDevice device) {
            // The SpriteBatch is made on the first call and kept for the later draws.
            if (spriteBatch == null) spriteBatch = new SpriteBatch(device);
            this.device = device;
            Draw(gameTime);
        }
        
        public void setDialogData(DialogData data) {
            this.dialogData = data;
        }

        /// <summary>
        /// Draws the stretched backdrop at position, then each option top to bottom, with
        /// SelectedIndex in selectedColor. spriteBatch is only created in beginDraw, so beginDraw
        /// must have run before Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin(blendState: BlendState.AlphaBlend);
            Vector2 pos = this.position;

            spriteBatch.Draw(dialogueWindow,
                                new Rectangle((int)pos.X, (int)pos.Y, this.width, this.height),
                                Color.Black);
            for (int i = 0; i < menuItems.Count; i++)
            {
                SpriteFont font;
                Color color;
                if (i == this.SelectedIndex)
                {
                    font = game.Content.Load<SpriteFont>(@"Ultima\Media\Sprites\Fonts\Joystix");
                    color = this.selectedColor;

                }
                else
                {
                    font = game.Content.Load<SpriteFont>(@"Ultima\Media\Sprites\Fonts\Joystix");
                    color = this.regularColor;
                }

                spriteBatch.DrawString(font, menuItems[i], new Vector2(this.position.X, pos.Y), color);

                // Each option moves the next one down by one line spacing per line it holds, so an
                // option with one newline moves it down two lines.
                pos.Y += font.LineSpacing*(((this.menuItems[i]).Split('\n').Length));

            }

            this.spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
