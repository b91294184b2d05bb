/*
 * A patrolling enemy that walks between leftPoint and rightPoint and turns once it passes either
 * one. When the player is within 300 units and ahead of it, it switches to attacking. Attacking
 * stands still, turns to face the player and shoots once every two seconds. It returns to patrol
 * when the player is more than 300 units away. Behave dispatches on aiState once per frame, and
 * Clip pushes the guard out of walls and reports landings through onGround.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class WhiteGuard : Entity
    {
        public Vector2 leftPoint, rightPoint;
        public int ammoclip = 1;
        public int speed;

        public EnemyStates aiState;
        public double fireDelay;

        public WhiteGuard(Vector2 position, Vector2 leftPoint, Vector2 rightPoint, World w)
		{
            // Much less health than the DarkHelmet boss, which has 100.
            health = 5;
			Alive = true; 

            direction = Directions.Right;
            bounds = new Rectangle((int)position.X, (int)position.Y, 38, 60);
            this.leftPoint = leftPoint;
            this.rightPoint = rightPoint;
            RegenBounds();

            Type = EntityTypes.Enemy;
			
			speed = 5;
			world = w;
			fireDelay=0;
            
            aiState = EnemyStates.Wander;

            StateTexture[EntityStates.Idle] = "WhiteSpaceballRight";
            StateTexture[EntityStates.MovingRight] = "whiteSoldierWalkRight";
            StateTexture[EntityStates.MovingLeft] = "whiteSoldierWalkLeft";
            StateTexture[EntityStates.FiringRight] = "whiteSoldierShootRight";
            StateTexture[EntityStates.FiringLeft] = "whiteSoldierShootLeft";
            StateTexture[EntityStates.Dying] = "WhiteSpaceballDeath";
        }


        public void MoveEnemy()
        {
            // This is the guard position minus the player position. Only its length is used here;
            // the side test below compares X values directly.
            Vector2 vToPlayer = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);
            if (vToPlayer.Length() < 300)
            {
                // The guard attacks only when the player is in the direction it faces. A player
                // behind it, or at the same X, leaves it patrolling.
                if (bounds.X < world.player.bounds.X && direction.Equals(Directions.Right))
                {
                        aiState = EnemyStates.Attack;
                }
                else if (bounds.X > world.player.bounds.X && direction.Equals(Directions.Left))
                {
                        aiState = EnemyStates.Attack;
                }
            }
            // The patrol turns at its end points whether or not the player is near.
            {
                if (direction.Equals(Directions.Right))
                {
                    // The tests are strict and come before the move, so the guard overshoots a
                    // patrol end by up to speed. Example: with rightPoint.X 400, a guard at X 400
                    // still steps to 405 and turns on the next frame.
                    if (bounds.X > rightPoint.X)
                    {
                        direction = Directions.Left;
                    }
                }
                else
                {
                    if (bounds.X < leftPoint.X)
                    {
                        direction = Directions.Right;
                    }
                }
            }
            // The guard walks even on the frame it switches to Attack.
            Move(direction);

                
        }

        public void Move(Directions d)
        {
            switch (d)
            {
                case Directions.Left:
                    MoveLeft();
                    break;
                case Directions.Right:
                    MoveRight();
                    break;

            }
        }

        public void DontMove()
        {
            // The idle image follows the facing direction.
            StateTexture[EntityStates.Idle] = direction == Directions.Right ? "WhiteSpaceballRight" : "WhiteSpaceballLeft";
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
        /// <summary>
        /// Scans every wall tile intersecting the bounds and pushes the guard out side by side, the
        /// same way the boss does, but without a stun.
        /// </summary>
        public override void Clip()
        {
            Surface s;
            int upper0 = world.walls.GetUpperBound(0);
            int upper1 = world.walls.GetUpperBound(1);
            for (int i = world.walls.GetLowerBound(0); i <= upper0; i++)
            {
                for (int j = world.walls.GetLowerBound(1); j <= upper1; j++)
                {
                    s = world.walls[i, j];

                    if (s.bounds.Intersects(bounds))
                    {
                        if (s.Type == SurfaceTypes.Wall)
                        {
                            if (s.bounds.Intersects(RLeft))
                            { bounds.Offset(s.bounds.Right - RLeft.Left, 0); RegenBounds(); }

                            if (s.bounds.Intersects(RRight))
                            { bounds.X -= RRight.Right - s.bounds.Left; RegenBounds(); }

                            if (s.bounds.Intersects(RBottom))
                            { bounds.Y = s.bounds.Top - bounds.Height; onGround(); RegenBounds(); }

                            if (s.bounds.Intersects(RTop))
                            { bounds.Y = s.bounds.Bottom; RegenBounds(); }
                        }
                        if (s.Type == SurfaceTypes.SemiWall)
                        {
                                   // A SemiWall is tested only against the bottom edge, so it
                                   // stops the guard only when the guard lands on it from above.
                                   if (s.bounds.Intersects(RBottom))
                                    { bounds.Y = s.bounds.Top - bounds.Height;onGround(); RegenBounds(); }


                        }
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
                // The clip is refilled only once fireDelay has passed. AttackPlayer runs every
                // frame, but it fires only on refilled frames; a shot at 10 seconds allows the
                // next at 12.
                if(world.game.gamesTime.TotalGameTime.TotalSeconds >= fireDelay)
                {
                    ammoclip = 1;
                }

                AttackPlayer();
            }

        }

        public void AttackPlayer()
        {


            // The guard stands still on every frame it is attacking.
            DontMove();
            Vector2 vToPlayer = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);

            // At exactly 300 units the guard stays in Attack.
            if (vToPlayer.Length() > 300)
            {
                aiState = EnemyStates.Wander;
            }
            else
            {
                // The guard turns toward the player before shooting, so the shot on this frame
                // goes in the new direction.
                if (vToPlayer.X < 0 && direction.Equals(Directions.Left))
                {
                    direction = Directions.Right;
                }
                else if (vToPlayer.X > 0 && direction.Equals(Directions.Right))
                {
                    direction = Directions.Left;
                }
                Shoot();
            }

        }

        public override void Shoot()
        {


            if (ammoclip > 0)
            {
                // Empties the clip and sets the next refill 2 seconds ahead.
                ammoclip = 0;
                world.audioComponent.PlayCue("enemyLaserFire");
                base.Shoot();
                fireDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                fireDelay += 2;
            }

        }


    }
}
