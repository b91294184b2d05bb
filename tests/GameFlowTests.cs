/*
 * Drives the one shared game through its screens by adding keys to the keyboard list and stepping
 * frames, then checks the state, the music, the camera and pixels of the back buffer. Session
 * keeps a single game for all tests, so each test first sets the state or calls NewGame rather
 * than building a new game, and whatever one test leaves in the world carries into the next. Time
 * is counted in frames: Seconds converts at 60 frames per second, and Hold and Press add one frame
 * after the keys are released.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.ObveLor;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class GameFlowTests
    {
        [Fact]
        public void StartShowsTheTitleScreenWithItsMusicAndABlinkingButton()
        {
            // StartState and StartMusic are captured by Session right after the first RunOneFrame,
            // so these check the very first frame even when other tests ran before.
            Assert.Equal(GameState.Menu, StartState);
            Assert.Equal("title", StartMusic);
            Assert.Equal(800, TheGame.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(600, TheGame.GraphicsDevice.PresentationParameters.BackBufferHeight);

            // Forced back to the menu because an earlier test may have left the shared game in
            // another state.
            TheGame.state = GameState.Menu;
            // Counted after a full garbage collection so only live graphics resources are left in
            // the device's list; the count taken later without collecting must come back equal, so
            // forty menu frames leave no extra resource registered with the device.
            int resources = Resources(true);
            HashSet<Color> button = new HashSet<Color>(), screen = new HashSet<Color>();
            // Over forty frames the start button at (400, 470) must show exactly two colours as it
            // blinks, while the backdrop point at (100, 100) must stay one colour.
            for (int i = 0; i < 40; i++)
            {
                Step();
                button.Add(Pixel(400, 470));
                screen.Add(Pixel(100, 100));
            }
            Assert.Equal(2, button.Count);
            Assert.Single(screen);
            Assert.Equal(resources, Resources(false));
        }

        [Fact]
        public void EnterStartsTheIntroWhichEndsInLevelOneAfterTwentySeconds()
        {
            TheGame.state = GameState.Menu;
            // Press holds Enter for one frame and releases it for another, so the state has
            // changed by the time it returns.
            Press(Keys.Enter);
            Assert.Equal(GameState.Intro, TheGame.state);
            // 19.5 seconds is 1170 frames and the intro must still be running; one more second (60
            // frames, 20.5 seconds in all) must have ended it.
            Seconds(19.5);
            Assert.Equal(GameState.Intro, TheGame.state);
            Seconds(1);
            Assert.Equal(GameState.Playing, TheGame.state);
            // Levels are numbered from 0, so 0 is the first level.
            Assert.Equal(0, TheWorld.level);
            Assert.Equal("level1", TheWorld.backMusic.Name);
            // The player's bounds plus the camera offset give its position on screen, which must
            // lie inside the 800 by 600 window.
            Assert.InRange(ThePlayer.bounds.X + TheGame.offsetPoint.X, 0, 800);
            Assert.InRange(ThePlayer.bounds.Y + TheGame.offsetPoint.Y, 0, 600);
        }

        [Fact]
        public void EnterPausesAndResumesPlay()
        {
            // NewGame passes the title and skips the intro with two Enter presses, leaving the
            // game Playing.
            NewGame();
            Press(Keys.Enter);
            Assert.Equal(GameState.Pause, TheGame.state);
            // Ten frames of Right while paused must leave X unchanged; the same hold after
            // resuming must move the player right.
            int x = ThePlayer.bounds.X;
            Hold(10, Keys.Right);
            Assert.Equal(x, ThePlayer.bounds.X);
            Press(Keys.Enter);
            Assert.Equal(GameState.Playing, TheGame.state);
            Hold(10, Keys.Right);
            Assert.True(ThePlayer.bounds.X > x);
        }

        [Fact]
        public void TOpensAndClosesADialogue()
        {
            NewGame();
            Press(Keys.T);
            Assert.Equal(GameState.Dialogue, TheGame.state);
            // Ten dialogue frames must not leave extra graphics resources behind, checked the same
            // way as on the title screen.
            int resources = Resources(true);
            Step(10);
            Assert.Equal(resources, Resources(false));
            Press(Keys.T);
            Assert.Equal(GameState.Playing, TheGame.state);
        }

        [Fact]
        public void APlayerWhoDiesEndsOnTheGameOverScreenThenTheTitle()
        {
            NewGame();
            // At 5 health, a laser flying left from 4 pixels right of the player and 20 pixels
            // below its top must kill it within two frames.
            ThePlayer.health = 5;
            TheWorld.entities.Add(new Laser(new Point(ThePlayer.bounds.Right + 4, ThePlayer.bounds.Y + 20), CalvoRo.Directions.Left, null, TheWorld));
            Step(2);
            Assert.Equal(EntityStates.Dying, ThePlayer.State);
            Assert.Equal("lonestarDying", ThePlayer.getTextureName());
            // Input during the dying animation is ignored and the player stays Dying.
            Hold(10, Keys.Right);
            Assert.Equal(EntityStates.Dying, ThePlayer.State);
            // After 1.5 seconds (90 frames) the player is no longer alive, and the game has
            // switched to GameOver and its music.
            Seconds(1.5);
            Assert.False(ThePlayer.Alive);
            Assert.Equal(GameState.GameOver, TheGame.state);
            Assert.Equal("gameOver", TheWorld.backMusic.Name);
            // Enter on the game over screen goes straight back to the title and its music.
            Press(Keys.Enter);
            Assert.Equal(GameState.Menu, TheGame.state);
            Assert.Equal("title", TheWorld.backMusic.Name);
        }

        [Fact]
        public void TheBossesDeathLeadsToVictoryThanksAndCredits()
        {
            NewGame();
            // The boss is made visible and given 5 health so one laser beside it starts its death,
            // the same way as the player's.
            DarkHelmet boss = TheWorld.darkHelmet;
            boss.visible = true;
            boss.health = 5;
            TheWorld.entities.Add(new Laser(new Point(boss.bounds.Right + 4, boss.bounds.Y + 20), CalvoRo.Directions.Left, null, TheWorld));
            Step(2);
            Assert.Equal(EntityStates.Dying, boss.State);
            // 5.8 seconds (348 frames) removes the boss from the entity list while level music
            // still plays; half a second more brings playerWin with play still going, and five
            // more bring Victory with gameWin.
            Seconds(5.8);
            Assert.False(boss.Alive);
            Assert.DoesNotContain(boss, TheWorld.entities);
            Assert.Equal("level1", TheWorld.backMusic.Name);
            Seconds(0.5);
            Assert.Equal("playerWin", TheWorld.backMusic.Name);
            Assert.Equal(GameState.Playing, TheGame.state);
            Seconds(5);
            Assert.Equal(GameState.Victory, TheGame.state);
            Assert.Equal("gameWin", TheWorld.backMusic.Name);
            // After 14 seconds winScreenTimer must lie between 30 and 45; each Enter drops it into
            // the next band of 15.
            Seconds(14);
            Assert.InRange(TheGame.winScreenTimer, 30, 45);
            Color victory = Pixel(400, 300);
            Press(Keys.Enter);
            Assert.InRange(TheGame.winScreenTimer, 15, 30);
            Color thanks = Pixel(400, 300);
            Press(Keys.Enter);
            Assert.InRange(TheGame.winScreenTimer, 0, 15);
            // Three different centre colours show that the three screens draw different images.
            Assert.Equal(3, new HashSet<Color> { victory, thanks, Pixel(400, 300) }.Count);
            // Enter on the last screen returns to the title.
            Press(Keys.Enter);
            Assert.Equal(GameState.Menu, TheGame.state);
            Assert.Equal("title", TheWorld.backMusic.Name);
        }

        [Fact]
        public void EscapeQuitsAndAltEnterTogglesFullscreenOncePerPress()
        {
            NewGame();
            // Session.Get reads private fields of the game by reflection.
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)Get("graphics");
            // Alt+Enter is held for five frames yet must toggle only once: after the first hold
            // fullscreen is on at 1024 by 768, and after the second it is off again.
            Hold(5, Keys.LeftAlt, Keys.Enter);
            Assert.True(graphics.IsFullScreen);
            Assert.Equal(1024, graphics.PreferredBackBufferWidth);
            Assert.Equal(768, graphics.PreferredBackBufferHeight);
            // The game draws on the whole larger screen, and goes on without a pause.
            Assert.Equal(new Rectangle(0, 0, 1024, 768), ((Viewport)Get("scrolledViewPort")).Bounds);
            Assert.Equal(new Rectangle(0, 0, 1024, 768), (Rectangle)Get("titleScreenRect"));
            Assert.Equal(GameState.Playing, TheGame.state);
            Hold(5, Keys.LeftAlt, Keys.Enter);
            Assert.False(graphics.IsFullScreen);
            Assert.Equal(800, graphics.PreferredBackBufferWidth);
            Assert.Equal(new Rectangle(0, 0, 800, 600), ((Viewport)Get("scrolledViewPort")).Bounds);
            Assert.Equal(GameState.Playing, TheGame.state);

            // After Escape the framework's private _shouldExit flag must be set; it and
            // _suppressDraw are then reset so the shared game is not left exiting for later tests.
            FieldInfo shouldExit = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            Press(Keys.Escape);
            Assert.True((bool)shouldExit.GetValue(TheGame));
            shouldExit.SetValue(TheGame, false);
            typeof(Microsoft.Xna.Framework.Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TheGame, false);
        }

        [Fact]
        public void TheDebugOverlayShowsTheCameraTheWorldAndTheMessages()
        {
            NewGame();
            Step();
            // debugData is built during a frame, hence the Step before reading it; it must hold
            // the camera offset and the world's debug message, which in turn holds the player's
            // position.
            string debug = (string)Get("debugData");
            Assert.Contains("Camera is @(" + TheGame.offsetPoint.X + "," + TheGame.offsetPoint.Y + ")", debug);
            Assert.Contains(TheWorld.debugMessage, debug);
            Assert.Contains("Player @(" + ThePlayer.bounds.X, TheWorld.debugMessage);
            // The message log starts with a limit of 2.
            Assert.Contains("Messaging system reset. Limit: 2 messages.", TheGame.getMessages());

            // F9 raises the limit to 3; with three messages, a fourth pushes out the oldest, and
            // each message ends with a newline. F8 lowers it back to 2, the limit the first check
            // expects.
            Hold(5, Keys.F9);
            Assert.Equal(3, (int)Get("gameMessagesCount"));
            Assert.Contains("Limit: 3 messages.", TheGame.getMessages());
            TheGame.sayMessage("first");
            TheGame.sayMessage("second");
            TheGame.sayMessage("third");
            Assert.Equal("first\nsecond\nthird\n", TheGame.getMessages());
            TheGame.sayMessage("fourth");
            Assert.Equal("second\nthird\nfourth\n", TheGame.getMessages());
            Hold(5, Keys.F8);
            Assert.Equal(2, (int)Get("gameMessagesCount"));
        }

        [Fact]
        public void DebugKeysToggleTheMouseRebuildTheWorldAndStepLevels()
        {
            NewGame();
            bool mouse = (bool)Get("useMouse");
            // M flips useMouse, so two holds return it to its starting value, whatever that was.
            Hold(5, Keys.M);
            Assert.Equal(!mouse, (bool)Get("useMouse"));
            Hold(5, Keys.M);
            Assert.Equal(mouse, (bool)Get("useMouse"));

            World old = TheWorld;
            // MediaStop replaces the world with a new object yet keeps the game Playing, and the
            // player in it still walks.
            Press(Keys.MediaStop);
            Assert.NotSame(old, TheWorld);
            Assert.Equal(GameState.Playing, TheGame.state);
            int x = ThePlayer.bounds.X;
            Hold(10, Keys.Right);
            Assert.True(ThePlayer.bounds.X > x);
            // Standing the player at the first AreaTrigger's column, feet on the bottom of row 36,
            // fires it: the game enters Dialogue and pauses the level music, and the state is then
            // put back to Playing by hand.
            Stand(ThePlayer, First<AreaTrigger>().bounds.X / 32, 36);
            Step();
            Assert.Equal(GameState.Dialogue, TheGame.state);
            Assert.True(TheWorld.backMusic.IsPaused);
            TheGame.state = GameState.Playing;

            // MediaNextTrack and MediaPreviousTrack step between levels; level 1 is 100 columns
            // wide and level 0 is 160.
            Hold(5, Keys.MediaNextTrack);
            Assert.Equal(1, TheWorld.level);
            Assert.Equal(100, TheWorld.columns);
            Hold(5, Keys.MediaPreviousTrack);
            Assert.Equal(0, TheWorld.level);
            Assert.Equal(160, TheWorld.columns);
        }
    }
}
