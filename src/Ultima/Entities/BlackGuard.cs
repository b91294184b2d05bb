/*
 * Drives a patrolling enemy soldier that walks between two x limits, switches to attacking when
 * the player is within 300 units and in front of it, and fires at most once every two seconds.
 * Behave is the per-tick entry point: in Wander it calls MoveEnemy, in Attack it refills the
 * single-shot clip once the delay has passed and calls AttackPlayer, and it always ends with
 * HitAnimation. Movement and Clip call RegenBounds after every change to bounds, and Clip pushes
 * the soldier out of walls and onto floors.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class BlackGuard : Entity
    {
        /// <summary>
        /// Patrol limits; only their X values are used, compared against the left edge of bounds.
        /// </summary>
        public Vector2 leftPoint,rightPoint;
        public int speed;
        /// <summary>
        /// Shots available now; Shoot empties it and Behave refills it to one once fireDelay is
        /// reached.
        /// </summary>
        public int ammoclip = 1;
        
        public EnemyStates aiState;

        /// <summary>
        /// Absolute game time in seconds before which the clip is not refilled; starting at 0 lets
        /// the first attack fire at once.
        /// </summary>
        public double fireDelay;

        public BlackGuard(Vector2 position, Vector2 leftPoint, Vector2 rightPoint, World w)
        {
            health = 10;
            Alive = true;
            
            direction = Directions.Right;
            // A 38 by 60 box whose top-left corner is the given position.
            bounds = new Rectangle((int)position.X, (int)position.Y, 38, 60);
            this.leftPoint = leftPoint;
            this.rightPoint = rightPoint;
            RegenBounds();
            Type = EntityTypes.Enemy;
            speed = 5;
            world = w;

            fireDelay = 0;

            curHitTime = TimeSpan.Zero;
            totalHitTime = 250;

            aiState = EnemyStates.Wander;

            // Texture names per state; Shot uses SpecialState1 and SpecialState2 as the
            // right-facing and left-facing hit poses.
            StateTexture[EntityStates.Idle] = "BlackSpaceballRight";
            StateTexture[EntityStates.MovingRight] = "blackSoldierWalkRight";
            StateTexture[EntityStates.MovingLeft] = "blackSoldierWalkLeft";
            StateTexture[EntityStates.FiringRight] = "blackSoldierShootRight";
            StateTexture[EntityStates.FiringLeft] = "blackSoldierShootLeft";
            StateTexture[EntityStates.SpecialState1] = "blackSoldierHitRight";
            StateTexture[EntityStates.SpecialState2] = "blackSoldierHitLeft";
            StateTexture[EntityStates.Dying] = "BlackSpaceballDeath";



        }

        #region movement

        public void MoveEnemy()
        {
            // Compares top-left corners. Example: guard at (500, 100) and player at (300, 100)
            // gives a length of 200, which is under 300, so a guard facing left switches to
            // Attack.
            Vector2 difference = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);
            if (difference.Length() < 300)
            {
                //direction check
                if (bounds.X < world.player.bounds.X && direction.Equals(Directions.Right))
                    aiState = EnemyStates.Attack;
                else if (bounds.X > world.player.bounds.X && direction.Equals(Directions.Left))
                    aiState = EnemyStates.Attack;
            }
            // The patrol turns at its end points whether or not the player is near.
            {
                // The patrol step still runs on the tick that sets Attack; the new state only
                // changes what Behave calls on the next tick.
                if (direction.Equals(Directions.Right))
                {
                    // The check comes before the move, so the guard can pass the limit by up to
                    // one speed step before it turns.
                    if (bounds.X > rightPoint.X)
                    {
                        direction = Directions.Left;
                    }
                }
                else
                {
                    if (bounds.X < leftPoint.X)
                        direction = Directions.Right;
                }
            }
            Move(direction);
        }

        public void Move(Directions d)
        {
            if (d == Directions.Left)
                MoveLeft();
            else if (d == Directions.Right)
                MoveRight();
        }

        public void DontMove()
        {
            // The idle texture follows the facing at call time; AttackPlayer calls this before it
            // turns toward the player.
            StateTexture[EntityStates.Idle] = direction == Directions.Right ? "BlackSpaceballRight" : "BlackSpaceballLeft";
            State = EntityStates.Idle;
        }

        public void MoveRight()
        {
            bounds.X += speed;
            RegenBounds();
            direction = Directions.Right;
            State = EntityStates.MovingRight;
        }


        public void MoveLeft()
        {
            bounds.X -= speed;
            RegenBounds();
            direction = Directions.Left;
            State = EntityStates.MovingLeft;
        }
        
        #endregion
       
        public override void Clip()
        {
            Surface s;
            // Each call scans every cell of the 2D walls array, upper bounds included.
            int rightSide = world.walls.GetUpperBound(0);
            int bottomSide = world.walls.GetUpperBound(1);

            for (int x = world.walls.GetLowerBound(0); x <= rightSide; x++)
            {
                for (int y = world.walls.GetLowerBound(1); y <= bottomSide; y++)
                {
                    s = world.walls[x, y];
                    if (s.bounds.Intersects(bounds) && s.Type == SurfaceTypes.Wall)
                    {
                        // Each side test pushes the box out by its overlap on that side. Example:
                        // a wall right edge at 100 and RLeft.Left at 95 moves the box 5 to the
                        // right. RegenBounds after each push makes the later side tests use the
                        // new position.
                        if (s.bounds.Intersects(RLeft))
                        {
                            bounds.Offset(s.bounds.Right - RLeft.Left, 0);
                            RegenBounds();
                        }
                        if (s.bounds.Intersects(RRight))
                        {
                            bounds.X -= (RRight.Right - s.bounds.Left);
                            RegenBounds();
                        }
                        if (s.bounds.Intersects(RBottom))
                        {
                            // Stands the box on top of the wall and reports the landing.
                            bounds.Y = s.bounds.Top - bounds.Height;        
                            onGround();
                            RegenBounds();
                        }
                        if (s.bounds.Intersects(RTop))
                        {
                            bounds.Y = s.bounds.Bottom;
                            RegenBounds();
                        }
                    }
                    // A semi-wall stops the box only from above, through RBottom; sideways and
                    // upward contact is ignored.
                    if (s.bounds.Intersects(bounds) && s.Type == SurfaceTypes.SemiWall && s.bounds.Intersects(RBottom))
                    {
                        bounds.Y = s.bounds.Top - bounds.Height;
                        onGround();
                        RegenBounds();
                    }
                }
            }
        }

        public override void Behave()
        {
            if (aiState == EnemyStates.Wander)
            {
                MoveEnemy();
            }
            else if (aiState == EnemyStates.Attack)
            {
                // Example: a shot at 10 s sets fireDelay to 12, so the clip refills on the first
                // tick at or after 12 s.
                if(world.game.gamesTime.TotalGameTime.TotalSeconds >= fireDelay)
                {
                    ammoclip = 1;
                }
                AttackPlayer();
            }
            HitAnimation();

        }

        public void AttackPlayer()
        {
            //like an enemy experiencing "PTSD", 
            //he stands still, continues to shoot player 
            //despite the fact that the player is no longer in his sights
            DontMove();
            Vector2 difference = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);
            // Leaving range returns to Wander without shooting, so the guard stands still for this
            // tick.
            if (difference.Length() > 300)
            {
                aiState = EnemyStates.Wander;
                return;
            }
            //direction check
            if ((difference.X < 0) && direction.Equals(Directions.Left))
                direction = Directions.Right;
            else if ((difference.X > 0) && (direction.Equals(Directions.Right)))
                direction = Directions.Left;
            // Called on every attacking tick, but Shoot fires only when the clip holds a shot,
            // which limits it to one shot per two seconds.
            Shoot();
        }

        #region hit functions
        public override void Shot()
        {
            
            // Picks the hit pose by facing and records the hit time before passing on to the base
            // Shot.
            if(direction == Directions.Right)
                State = EntityStates.SpecialState1;
            else if (direction == Directions.Left)
                State = EntityStates.SpecialState2;
            curHitTime = world.time.TotalGameTime.Duration();
            base.Shot();
        }

        public override void Shoot()
        {
            if (ammoclip > 0)
            {
                ammoclip = 0;
                // The sound plays only when a shot is actually fired.
                world.audioComponent.PlayCue("enemyLaserFire");
                base.Shoot();
                fireDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                fireDelay += 2; //Delay of two seconds for gun!
            }
        }
        #endregion
    }
}
