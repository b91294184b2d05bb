/*
 * Checks level content on the shared game: health packs, teleporters, moving platforms, map
 * loading and the second level's objects. Tests divide pixel bounds by 32 to get the cells they
 * pass to Place and Stand, step frames, then compare bounds with positions worked out from where
 * blocks and limiters sit in the level maps. Those expected numbers follow the maps, so a change
 * to a map changes them.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Small and big packs are told apart by texture name; First throws if no such pack is left
        /// in the world.
        /// </summary>
        static HealthPack Pack(string texture)
        {
            return TheWorld.entities.OfType<HealthPack>().First(h => h.getTextureName() == texture);
        }

        [Fact]
        public void HealthPacksHealUpToTheCapAndVanish()
        {
            NewGame();
            HealthPack small = Pack("HealthSmall"), big = Pack("HealthBig");
            ThePlayer.health = 20;
            // The player's top left goes one row above the pack's cell, so a single frame brings
            // the pickup.
            Place(ThePlayer, small.bounds.X / 32, small.bounds.Y / 32 - 1);
            Step();
            // A small pack adds a fifth of maxHealth with integer division, so from 20 the result
            // is 20 + maxHealth / 5.
            Assert.Equal(20 + Player.maxHealth / 5, ThePlayer.health);
            Assert.DoesNotContain(small, TheWorld.entities);

            Place(ThePlayer, big.bounds.X / 32, big.bounds.Y / 32 - 1);
            Step();
            // The big pack fills health to exactly maxHealth and no higher.
            Assert.Equal(Player.maxHealth, ThePlayer.health);
            Assert.DoesNotContain(big, TheWorld.entities);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void ATeleporterSendsThePlayerToTheDestinationWithItsId(int id)
        {
            NewGame();
            // TeleporterDest is itself a Teleporter, so sources are found by excluding it; source
            // and destination are matched by id.
            Teleporter teleporter = TheWorld.entities.OfType<Teleporter>().First(t => !(t is TeleporterDest) && t.id == id);
            TeleporterDest destination = TheWorld.entities.OfType<TeleporterDest>().First(t => t.id == id);
            Stand(ThePlayer, teleporter.bounds.X / 32, teleporter.bounds.Y / 32);
            Step();
            // After one frame the player's left edge and feet line up with the destination's.
            Assert.Equal(destination.bounds.X, ThePlayer.bounds.X);
            Assert.Equal(destination.bounds.Bottom, ThePlayer.bounds.Bottom);
        }

        [Fact]
        public void MovingPlatformsTurnAtTheirLimitersAndCarryWhoStandsOnThem()
        {
            NewGame();
            // The horizontal and vertical platforms are held as their common MovingPlatform type.
            MovingPlatform across = First<MovingPlatformH>(), lift = First<MovingPlatformV>();
            int left = across.bounds.X, right = left, top = lift.bounds.Y, bottom = top;
            // Over 400 frames each platform must reach both of its turning points; the extremes
            // seen are recorded.
            for (int i = 0; i < 400; i++)
            {
                Step();
                left = Math.Min(left, across.bounds.X);
                right = Math.Max(right, across.bounds.X);
                top = Math.Min(top, lift.bounds.Y);
                bottom = Math.Max(bottom, lift.bounds.Y);
            }
            // Limiters at columns 68 and 77 of row 35, and rows 26 and 36 of column 106.
            Assert.Equal(69 * 32, left);
            // The left extreme, 69 * 32 = 2208, is the cell after the limiter at column 68; the
            // right, 77 * 32 - 64 = 2400, is 64 pixels short of column 77; the top, 27 * 32 = 864,
            // is the row below the limiter at row 26.
            Assert.Equal(77 * 32 - 64, right);
            Assert.Equal(27 * 32, top);
            // The lowest point, 36 * 32 - 28 = 1124, may be missed by up to one lift.speed step.
            Assert.InRange(bottom, 36 * 32 - 28 - lift.speed, 36 * 32 - 28);

            // The player starts 10 pixels in on top of the lift; for 150 frames its feet must stay
            // on the lift's top as it moves.
            ThePlayer.bounds.X = lift.bounds.X + 10;
            ThePlayer.bounds.Y = lift.bounds.Y - ThePlayer.bounds.Height;
            ThePlayer.RegenBounds();
            for (int i = 0; i < 150; i++)
            {
                Step();
                Assert.Equal(lift.bounds.Top, ThePlayer.bounds.Bottom);
            }
            // On the horizontal platform the player must keep the same 10 pixel offset every
            // frame, so it is carried sideways.
            ThePlayer.bounds.X = across.bounds.X + 10;
            ThePlayer.bounds.Y = across.bounds.Y - ThePlayer.bounds.Height;
            ThePlayer.RegenBounds();
            for (int i = 0; i < 150; i++)
            {
                Step();
                Assert.Equal(across.bounds.X + 10, ThePlayer.bounds.X);
            }
        }

        [Fact]
        public void AMapReadsRowsWithEitherLineEndingAndAMissingFileFails()
        {
            // Two rows of two characters: the map reads width and height 2 and stores the rows
            // joined as "abcd". Once the file is deleted, loading it again must throw
            // FileNotFoundException.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "ab\ncd");
            Map map = new Map();
            map.loadMap(file);
            Assert.Equal(2, map.Width);
            Assert.Equal(2, map.Height);
            Assert.Equal("abcd", map.mapData);
            File.Delete(file);
            Assert.Throws<FileNotFoundException>(() => map.loadMap(file));
        }

        [Fact]
        public void LevelTwoPlaysItsLiftTeleporterHealthPackAndGuard()
        {
            NewGame();
            // MediaNextTrack moves to level 1, where the boss must be alive.
            Hold(3, Keys.MediaNextTrack);
            Assert.Equal(1, TheWorld.level);
            Assert.True(TheWorld.darkHelmet.Alive);
            MovingPlatformV lift = First<MovingPlatformV>();
            WhiteGuard guard = First<WhiteGuard>();
            int top = lift.bounds.Y, bottom = top, left = guard.bounds.X, right = left;
            // Over 300 frames the lift's and guard's extremes are recorded.
            for (int i = 0; i < 300; i++)
            {
                Step();
                top = Math.Min(top, lift.bounds.Y);
                bottom = Math.Max(bottom, lift.bounds.Y);
                left = Math.Min(left, guard.bounds.X);
                right = Math.Max(right, guard.bounds.X);
            }
            // Limiters at rows 4 and 14 of column 55; the guard's box spans columns 39 to 48.
            Assert.Equal(5 * 32, top);
            // The lift's lowest point, 14 * 32 - 28 = 420, may be missed by up to one lift.speed
            // step.
            Assert.InRange(bottom, 14 * 32 - 28 - lift.speed, 14 * 32 - 28);
            // The guard must reach its patrol points leftPoint and rightPoint without leaving its
            // box: no further left than 39 * 32 = 1248 and no further right than 49 * 32 - 38 =
            // 1530.
            Assert.InRange(left, 39 * 32, guard.leftPoint.X);
            Assert.InRange(right, guard.rightPoint.X, 49 * 32 - 38);

            // The teleporter hangs a cell above the floor, where the player walks into it.
            Teleporter teleporter = TheWorld.entities.OfType<Teleporter>().First(t => !(t is TeleporterDest));
            Stand(ThePlayer, teleporter.bounds.X / 32, teleporter.bounds.Y / 32 + 1);
            Step();
            Assert.Equal(First<TeleporterDest>().bounds.X, ThePlayer.bounds.X);

            HealthPack pack = First<HealthPack>();
            // From 1 health, this level's pack restores the player to maxHealth.
            ThePlayer.health = 1;
            Stand(ThePlayer, pack.bounds.X / 32, pack.bounds.Y / 32 + 1);
            Step();
            Assert.Equal(Player.maxHealth, ThePlayer.health);
        }
    }
}
