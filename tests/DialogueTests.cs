/*
 * These xUnit tests play a new game through the Session helpers. The player walks into dialog
 * triggers, picks choices with Down and Enter, and the tests then check the game state. They also
 * check which guards appear at which cells, the music, the boss actor, the door and how the boss
 * fight is weakened.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;
using Ultima2D.ObveLor;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class DialogueTests
    {
        /// <summary>
        /// Walks right from the cell into the trigger, then goes on from the text to the choices.
        /// </summary>
        static void WalkIntoDialogue(int column)
        {
            // The player is placed on row 36 at the given column before walking right.
            Stand(ThePlayer, column, 36);
            Hold(20, Keys.Right);
            Assert.Equal(GameState.Dialogue, TheGame.state);
            Press(Keys.Enter);
            // The first Enter moves from the dialog text to its choices, so the dialogue stays
            // open.
            Assert.Equal(GameState.Dialogue, TheGame.state);
        }

        static void Choose(int choice)
        {
            // Choices count from the first item, so choice n takes n presses of Down.
            for (int i = 0; i < choice; i++)
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        static int[] CellsOf<T>(int before) where T : Entity
        {
            // Each entity is coded as column times 100 plus row, in 32-px cells: x 2880, y 896
            // gives 90*100+28 = 9028. Skipping the earlier count keeps only entities added since
            // then.
            return TheWorld.entities.OfType<T>().Skip(before).Select(e => e.bounds.X / 32 * 100 + e.bounds.Y / 32).ToArray();
        }

        /// <summary>
        /// Choice 0 calls white guards and choice 2 calls black guards, at cells (90,28) and
        /// (94,28). Choice 1 calls none.
        /// </summary>
        [Theory]
        [InlineData(0, new[] { 9028, 9428 }, new int[0])]
        [InlineData(1, new int[0], new int[0])]
        [InlineData(2, new int[0], new[] { 9028, 9428 })]
        public void TheConsolesChoicesCallGuardsOrFire(int choice, int[] whiteGuards, int[] blackGuards)
        {
            NewGame();
            // Guards are counted before the dialogue, so only the ones a choice adds are compared.
            int white = TheWorld.entities.OfType<WhiteGuard>().Count(), black = TheWorld.entities.OfType<BlackGuard>().Count();
            WalkIntoDialogue(10);
            Choose(choice);
            Assert.Equal(GameState.Playing, TheGame.state);
            Assert.Equal(whiteGuards, CellsOf<WhiteGuard>(white));
            Assert.Equal(blackGuards, CellsOf<BlackGuard>(black));
        }

        [Fact]
        public void AConsoleTouchedOutOfPlayStillOpensItsDialogInPlay()
        {
            NewGame();
            DialogTrigger console = First<DialogTrigger>();
            Stand(ThePlayer, console.bounds.X / 32, 36);
            // Behave runs directly while the game is paused. The state must stay Pause until play
            // resumes, and then a single step opens the dialog.
            TheGame.state = GameState.Pause;
            TheWorld.Behave();
            Assert.Equal(GameState.Pause, TheGame.state);
            TheGame.state = GameState.Playing;
            Step();
            Assert.Equal(GameState.Dialogue, TheGame.state);
        }

        /// <summary>
        /// Choice 2 calls three black guards where choice 0 calls two white ones.
        /// </summary>
        [Theory]
        [InlineData(0, new[] { 2634, 3034 }, new int[0])]
        [InlineData(1, new int[0], new int[0])]
        [InlineData(2, new int[0], new[] { 2634, 3034, 3634 })]
        public void TheBossEntrancePausesTheMusicRunsTheActorAndCallsGuards(int choice, int[] whiteGuards, int[] blackGuards)
        {
            NewGame();
            int white = TheWorld.entities.OfType<WhiteGuard>().Count(), black = TheWorld.entities.OfType<BlackGuard>().Count();
            // Music has to be playing so the test can see the entrance pause it.
            TheWorld.playMusic("level1");
            DarkHelmet actor = TheWorld.darkHelmetActor;
            WalkIntoDialogue(18);
            Assert.True(TheWorld.backMusic.IsPaused);
            Assert.Equal("darkHelmet", TheWorld.darkHelmetEntrance.Name);
            Assert.True(actor.active);
            Assert.Equal(10, actor.speed);
            Assert.Equal(Directions.Right, actor.direction);

            Choose(choice);
            Assert.Equal(GameState.Dialogue, TheGame.state);
            Assert.Equal(whiteGuards, CellsOf<WhiteGuard>(white));
            Assert.Equal(blackGuards, CellsOf<BlackGuard>(black));
            Press(Keys.Enter);
            Assert.Equal(GameState.Playing, TheGame.state);
            Assert.False(TheWorld.backMusic.IsPaused);
            int x = actor.bounds.X;
            Step(10);
            // Ten steps at speed 10 move the actor exactly 100 px.
            Assert.Equal(x + 100, actor.bounds.X);
        }

        [Theory]
        [InlineData(0, 80, 5, 10)]
        [InlineData(1, 100, 4, 10)]
        [InlineData(2, 100, 5, 5)]
        public void TheBossFightShutsTheDoorScrollsToTheBossAndWeakensItByChoice(int choice, int health, int speed, int chargeDelay)
        {
            NewGame();
            TheGame.Clock.TotalGameTime += TimeSpan.FromMinutes(1);
            DarkHelmet boss = TheWorld.darkHelmet;
            Stand(ThePlayer, 125, 36);
            TheGame.warpCameraToPlayer();
            int camera = TheGame.offsetPoint.X;
            Hold(20, Keys.Right);
            Assert.Equal(GameState.Dialogue, TheGame.state);
            Assert.Equal("finalBattle", TheWorld.backMusic.Name);
            Assert.True(boss.active && boss.visible);
            double now = TheGame.gamesTime.TotalGameTime.TotalSeconds;
            // The first boss charge is due 9.5 to 10 s after the moment the fight opens.
            Assert.InRange(boss.chargeDelay, now + 9.5, now + 10);
            // The walls grid is indexed by column and then row. The door cell is 128 px square,
            // four 32-px cells wide.
            Surface door = TheWorld.walls[121, 33];
            Assert.Equal(SurfaceTypes.Wall, door.Type);
            Assert.Equal(128, door.bounds.Width);
            Assert.Equal(128, door.bounds.Height);

            // Ninety steps give the camera time to scroll until it is held near the target or
            // stops moving.
            Step(90);
            Assert.False(TheWorld.scrollToBoss);
            Assert.InRange(TheGame.offsetPoint.X, TheWorld.targetCameraPos.X - 6, TheWorld.targetCameraPos.X + 6);
            // The camera has to travel more than 300 px left to reach the boss.
            Assert.True(TheWorld.targetCameraPos.X < camera - 300);

            Press(Keys.Enter);
            Choose(choice);
            Assert.Equal(GameState.Dialogue, TheGame.state);
            Press(Keys.Enter);
            Assert.Equal(GameState.Playing, TheGame.state);
            // Each row weakens one thing: choice 0 lowers health to 80, choice 1 lowers speed to
            // 4, and choice 2 shortens the charge delay to 5. The other values stay at 100, 5 and
            // 10.
            Assert.Equal(health, boss.health);
            Assert.Equal(speed, boss.speed);
            Assert.Equal(chargeDelay, boss.maxChargeDelay);

            // The door holds the player in the arena.
            Hold(60, Keys.Left);
            // The player stops flush with the door's right edge: 121*32+128 = 4000.
            Assert.Equal(121 * 32 + 128, ThePlayer.bounds.X);
        }
    }
}
