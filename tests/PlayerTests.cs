/*
 * Checks the player's walking, jumping, shooting and shield, and how its movement meets the first
 * level's blocks, on the shared game. Each test starts with NewGame, puts the player on known
 * cells with Stand or Place, drives the keyboard, then compares positions worked out from 32 pixel
 * cells.
 */
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void ThePlayerWalksAndJumpsAndTheCameraFollows()
        {
            NewGame();
            // Warping the camera and stepping two frames lets the player settle before the start
            // position is read.
            Stand(ThePlayer, 138, 36);
            TheGame.warpCameraToPlayer();
            Step(2);
            int x = ThePlayer.bounds.X, y = ThePlayer.bounds.Y;
            Hold(10, Keys.Right);
            // Ten held frames of Right move exactly 50 pixels, and the release frame adds nothing;
            // ten of Left bring the player back.
            Assert.Equal(x + 50, ThePlayer.bounds.X);
            Hold(10, Keys.Left);
            Assert.Equal(x, ThePlayer.bounds.X);

            Press(Keys.Space);
            Step(20);
            // Twenty frames after Space the player is more than 80 pixels up; forty more bring it
            // back to the same Y.
            Assert.True(ThePlayer.bounds.Y < y - 80);
            Step(40);
            Assert.Equal(y, ThePlayer.bounds.Y);

            int camera = TheGame.offsetPoint.X;
            Hold(60, Keys.Right);
            // Walking right makes the camera offset more negative, and the player stays between
            // 250 and 550 on the 800 pixel screen.
            Assert.True(TheGame.offsetPoint.X < camera);
            Assert.InRange(ThePlayer.bounds.X + TheGame.offsetPoint.X, 250, 550);
        }

        [Fact]
        public void ShotsComeAFractionOfASecondApartAndTheShieldTurnsBackShotsItFaces()
        {
            NewGame();
            Stand(ThePlayer, 138, 36);
            // One frame of Right turns the player to face right, so its shots fly right.
            Hold(1, Keys.Right);
            Hold(30, Keys.X);
            // Thirty frames of X leave exactly two of the player's lasers in the world.
            Assert.Equal(2, LasersFrom(ThePlayer));
            Assert.All(TheWorld.entities.FindAll(e => e is Laser && ((Laser)e).shooter == ThePlayer), l => Assert.Equal(Directions.Right, l.direction));

            Down(Keys.Z);
            Step(3);
            Assert.True(ThePlayer.isReflecting);
            // A laser flying left meets the shield on the side the player faces: it turns right,
            // the player becomes its shooter, and health is untouched. A laser from behind takes
            // LaserDamage.
            Laser shot = ShootAt(ThePlayer, Directions.Left);
            Step(3);
            Assert.Equal(Directions.Right, shot.direction);
            Assert.Same(ThePlayer, shot.shooter);
            Assert.Equal(Player.maxHealth, ThePlayer.health);
            ShootAt(ThePlayer, Directions.Right);
            Step(3);
            Assert.Equal(Player.maxHealth - Entity.LaserDamage, ThePlayer.health);

            // The shield's strength runs out while it is held.
            Step(500);
            Assert.False(ThePlayer.isReflecting);
            // Z is released and a frame passes before the jump is tried.
            Up(Keys.Z);
            Step();

            // Not in the air.
            Press(Keys.Space);
            // Z pressed right after a jump must not raise the shield.
            Press(Keys.Z);
            Assert.False(ThePlayer.isReflecting);
        }

        [Fact]
        public void GravityWallsSemiWallsFakeWallsAndLedges()
        {
            NewGame();
            Place(ThePlayer, 140, 28);
            Step();
            // One frame after being placed at row 28 the player has fallen exactly World.Gravity
            // pixels.
            Assert.Equal(28 * 32 + World.Gravity, ThePlayer.bounds.Y);
            Step(60);
            // Sixty frames later the feet rest at 37 * 32 = 1184, the bottom of row 36.
            Assert.Equal(37 * 32, ThePlayer.bounds.Bottom);

            // The low wall at column 48 stops a walk from the right, on its side only.
            Stand(ThePlayer, 50, 36);
            Hold(20, Keys.Left);
            // The player stops with its left edge at 49 * 32 = 1568, against the wall, and still
            // on the floor.
            Assert.Equal(49 * 32, ThePlayer.bounds.X);
            Assert.Equal(37 * 32, ThePlayer.bounds.Bottom);

            // The fake walls at columns 45 to 47 let the player through to that wall.
            Stand(ThePlayer, 43, 36);
            Hold(30, Keys.Right);
            // The player stops with its right edge at 48 * 32 = 1536, against the low wall's left
            // side.
            Assert.Equal(48 * 32 - ThePlayer.bounds.Width, ThePlayer.bounds.X);

            // The semi-wall at row 33 lets a jump through from below and holds from above.
            Stand(ThePlayer, 55, 36);
            Press(Keys.Space);
            Step(60);
            // The feet end at 33 * 32 = 1056, on top of the semi-wall.
            Assert.Equal(33 * 32, ThePlayer.bounds.Bottom);

            // The ledge at (60, 34) is a 128 by 128 wall.
            Place(ThePlayer, 62, 28);
            Step(40);
            // Column 62 is within the ledge's four columns, so the fall from row 28 stops with the
            // feet at 34 * 32 = 1088.
            Assert.Equal(34 * 32, ThePlayer.bounds.Bottom);
        }
    }
}
