/*
 * These xUnit tests drive enemies through the Session helpers: guards, turrets and the boss. They
 * check patrol limits, firing rates, a player's flicker protection, hit and dying states, and the
 * boss's charge, reflection and stun. Health bars are checked by reading pixels where World draws
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;
using Ultima2D.Ultima;
using Ultima2D.Ultima.Entities;
using Xunit;
using static Ultima2D.Tests.Session;

namespace Ultima2D.Tests
{
    public class EnemyTests
    {
        [Fact]
        public void AGuardPatrolsItsPathAndShootsAPlayerInFrontEveryTwoSeconds()
        {
            NewGame();
            Stand(ThePlayer, 140, 36);
            WhiteGuard guard = First<WhiteGuard>();
            int min = guard.bounds.X, max = guard.bounds.X;
            for (int i = 0; i < 240; i++)
            {
                Step();
                min = Math.Min(min, guard.bounds.X);
                max = Math.Max(max, guard.bounds.X);
            }
            // A turn can overshoot a patrol point by at most one speed step.
            Assert.InRange(min, guard.leftPoint.X - guard.speed, guard.leftPoint.X);
            Assert.InRange(max, guard.rightPoint.X, guard.rightPoint.X + guard.speed);
            // A guard fires no lasers while the player stands far away.
            Assert.Equal(0, LasersFrom(guard));

            // In front of the guard, within 300 px: two shots in two and a half seconds, each
            // costing the player health, which the bar in the top right shows.
            guard.direction = Directions.Right;
            // Six columns in front of the guard keeps the player inside the 300 px firing range.
            Stand(ThePlayer, guard.bounds.X / 32 + 6, 36);
            Step();
            Assert.Equal(EnemyStates.Attack, guard.aiState);
            // The pixel at y 18 lies inside the player's bar, drawn 16 px tall from y 10. It is
            // green at full health and grey once the fill shrinks past it.
            Assert.Equal(Color.LimeGreen, Pixel(785, 18));
            Seconds(2.5);
            // Two shots in 2.5 s each cost one LaserDamage.
            Assert.Equal(Player.maxHealth - 2 * Entity.LaserDamage, ThePlayer.health);
            Assert.Equal(Color.DimGray, Pixel(785, 18));
        }

        [Fact]
        public void AHitPlayerFlickersAndIsSparedForThreeQuartersOfASecond()
        {
            NewGame();
            Stand(ThePlayer, 140, 36);
            ShootAt(ThePlayer, Directions.Left);
            Step(2);
            Assert.True(ThePlayer.isFlickering);
            ShootAt(ThePlayer, Directions.Left);
            // A second shot during the flicker costs nothing, so health stays one hit down.
            Step(2);
            Assert.Equal(Player.maxHealth - Entity.LaserDamage, ThePlayer.health);
            Seconds(0.75);
            Assert.False(ThePlayer.isFlickering);
            ShootAt(ThePlayer, Directions.Left);
            Step(2);
            // After 0.75 s the flicker has ended and the next shot costs health again.
            Assert.Equal(Player.maxHealth - 2 * Entity.LaserDamage, ThePlayer.health);
        }

        [Fact]
        public void ABlackGuardShowsItsHitThenDiesAndLeaves()
        {
            NewGame();
            Stand(ThePlayer, 140, 36);
            BlackGuard guard = First<BlackGuard>();
            ShootAt(guard, Directions.Right);
            Step();
            // A hit puts the guard in SpecialState1 or SpecialState2, and the State setter holds
            // that state for totalHitTime.
            Assert.Contains(guard.State, new[] { EntityStates.SpecialState1, EntityStates.SpecialState2 });
            Assert.StartsWith("blackSoldierHit", guard.getTextureName());
            Step(12);
            Assert.StartsWith("blackSoldierHit", guard.getTextureName());
            Step(6);
            // The hit texture is still shown after 13 steps and gone after 19.
            Assert.DoesNotContain("Hit", guard.getTextureName());

            ShootAt(guard, Directions.Right);
            Step();
            Assert.Equal(EntityStates.Dying, guard.State);
            // The second hit kills the guard, and the dying state shows its death texture.
            Assert.Equal("BlackSpaceballDeath", guard.getTextureName());
            Seconds(1.5);
            // After DyingTime (1500 ms), World marks an enemy dead and removes it as garbage.
            Assert.False(guard.Alive);
            Assert.DoesNotContain(guard, TheWorld.entities);
        }

        [Fact]
        public void TurretsFireEverySecondInTheirDirectionEvenLateInTheGame()
        {
            NewGame();
            Stand(ThePlayer, 140, 36);
            // The clock is moved ten minutes ahead to check that the firing rhythm still holds
            // late in the game.
            TheGame.Clock.TotalGameTime += TimeSpan.FromMinutes(10);
            Shooter[] turrets = TheWorld.entities.OfType<Shooter>().ToArray();
            Assert.Equal(new[] { Directions.Right, Directions.Left }, turrets.Select(t => t.direction));
            // Lasers are gathered across frames because each one is removed when it hits a wall.
            HashSet<Laser> shots = new HashSet<Laser>();
            for (int i = 0; i < 120; i++)
            {
                Step();
                shots.UnionWith(TheWorld.entities.OfType<Laser>());
            }
            foreach (Shooter turret in turrets)
            {
                // Each turret fires two lasers in the window, and every one flies in its turret's
                // direction.
                Assert.Equal(2, shots.Count(l => l.shooter == turret));
                Assert.All(shots.Where(l => l.shooter == turret), l => Assert.Equal(turret.direction, l.direction));
            }
        }

        [Fact]
        public void TheBossWalksFiresChargesIsStunnedByAWallAndShowsItsHits()
        {
            NewGame();
            DarkHelmet boss = TheWorld.darkHelmet;
            // Reflection swaps the boss's private random source for NeverJump.
            typeof(DarkHelmet).GetField("rand", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(boss, new NeverJump());
            boss.active = true;
            boss.visible = true;
            // The charge is pushed 100 s away, so the boss only walks and fires here.
            boss.chargeDelay = TheGame.gamesTime.TotalGameTime.TotalSeconds + 100;
            Stand(ThePlayer, 131, 36);
            int x = boss.bounds.X;
            Step(10);
            Assert.True(boss.bounds.X < x);

            // Within 300 px it stops to fire, a shot every 0.35 s.
            Stand(ThePlayer, boss.bounds.X / 32 - 6, 36);
            HashSet<Laser> shots = new HashSet<Laser>();
            for (int i = 0; i < 60; i++)
            {
                Step();
                shots.UnionWith(TheWorld.entities.OfType<Laser>().Where(l => l.shooter == boss));
            }
            Assert.Equal(EnemyStates.Attack, boss.aiState);
            // Sixty steps of firing every 0.35 s give three shots.
            Assert.Equal(3, shots.Count);

            // A hit shows the damage state; the boss's bar shows the health it lost.
            Assert.Equal(Color.Red, Pixel(785, 42));
            ShootAt(boss, Directions.Left);
            Step();
            Assert.Contains(boss.State, new[] { EntityStates.DamageLeft, EntityStates.DamageRight });
            Assert.StartsWith("DarkHelmetDamage", boss.getTextureName());
            // One laser takes LaserDamage (5) from the boss's health.
            Assert.Equal(95, boss.health);
            Assert.Equal(Color.DimGray, Pixel(785, 42));

            // A charge at the player doubles its speed, turns back shots, and ends stunned at the
            // arena's wall.
            Seconds(0.5);
            Stand(ThePlayer, 150, 36);
            Stand(boss, 146, 36);
            // A zero delay lets the charge start at once.
            boss.chargeDelay = 0;
            Seconds(0.4);
            Assert.True(boss.isCharging);
            // Charging doubles the boss's speed from 5 to 10.
            Assert.Equal(10, boss.speed);
            Laser shot = ShootAt(boss, Directions.Left);
            Step(2);
            // A shot from in front is turned back, because the charging boss faces against it.
            Assert.Equal(Directions.Right, shot.direction);
            // A shot in the back hurts, but the charge runs on to the wall.
            ShootAt(boss, Directions.Right);
            Step(5);
            // The shot from behind moves the same way the boss faces, so it hits, and health drops
            // to 90.
            Assert.Equal(90, boss.health);
            Step(60);
            Assert.True(boss.isStunned);
            Assert.False(boss.isCharging);
            Assert.Equal(5, boss.speed);
            // The charge ends flush against the wall at column 159, with speed back at 5.
            Assert.Equal(159 * 32 - boss.bounds.Width, boss.bounds.X);
            ShootAt(boss, Directions.Left);
            Step();
            // A stunned boss takes a hit from the front, so health drops to 85.
            Assert.Equal(85, boss.health);
        }
    }

    /// <summary>
    /// Keeps the boss's random jumps out of the tests.
    /// </summary>
    class NeverJump : Random
    {
        /// <summary>
        /// Every draw returns 0, so each roll the boss makes with NextDouble gets the same value.
        /// </summary>
        public override double NextDouble()
        {
            return 0;
        }
    }
}
