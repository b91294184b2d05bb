/*
 * A boss enemy that Behave drives once per frame, and only while active is set. It moves between
 * wandering, shooting, charging and a short stun by comparing total game time with stored
 * deadlines. Wandering walks toward the player and switches to attacking within 300 units.
 * Attacking stands still, faces the player and fires. A charge doubles the speed and runs straight
 * ahead until Clip meets a side wall, where StunDH restores the speed and sets the next deadlines.
 * Jumps rise a fixed amount per frame until jumpStrength is used up, and landings reported by Clip
 * through onGround re-arm them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class DarkHelmet : Entity
    {

        public int speed;
		public int jumpSpeed;
		public int jumpStrength;
		public int hitFrames;
        /// <summary>
        /// One shot per refill: AttackPlayer sets this to 1, and Shoot fires only when it is above
        /// 0 and then empties it.
        /// </summary>
        public int ammoclip = 1;

        public EnemyStates aiState;
        /// <summary>
        /// Absolute game-time deadlines in seconds, each compared with TotalGameTime.TotalSeconds.
        /// chargeDelay starts at maxChargeDelay, so a timed charge cannot begin before 10 seconds
        /// of total game time.
        /// </summary>
        public double fireDelay, jumpDelay, chargeDelay, stunDelay;
        public int maxJumpStrength, maxChargeDelay;
		/// <summary>
		/// When active is false, Behave does nothing. When actor is also set, Behave only walks in
		/// the current direction and skips jumping and the AI.
		/// </summary>
		public bool canJump,isJumping,isReflecting,justJumped,isCharging,isStunned,active,actor;

        Random rand;

        public DarkHelmet(Vector2 position, World w)
		{
            health = 100;
            Alive = true;

            direction = Directions.Right;
            bounds = new Rectangle((int)position.X, (int)position.Y, 38, 60);
            RegenBounds();

            Type = EntityTypes.Enemy;
			
			speed = 5;
			jumpSpeed = 10;
			// With jumpSpeed 10, a full jump of 260 raises the bounds by 10 per frame for 26
			// frames.
			jumpStrength = maxJumpStrength = 260;
			hitFrames = 0;
			justJumped = false;
			canJump = false;
			isJumping=false;
            isReflecting=false;
			isCharging=false;
			isStunned=false;
			active = false;
			actor = false;
			world = w;
            rand = new Random();
            // The reseed value comes from Next(1000), which lies in 0 to 999, so there are at most
            // 1000 different sequences.
            rand = new Random(rand.Next(1000));

			fireDelay=0;
            jumpDelay = 0;
            maxChargeDelay = 10;
            chargeDelay = maxChargeDelay;
            stunDelay = 0;
			
			aiState = EnemyStates.Wander;

            StateTexture[EntityStates.ChargingLeft] = "DarkHelmetChargeLeft";
            StateTexture[EntityStates.ChargingRight] = "DarkHelmetChargeRight";
            StateTexture[EntityStates.Idle] = "DarkHelmetLeft";
            StateTexture[EntityStates.MovingRight] = "DarkHelmetWalkRight";
            StateTexture[EntityStates.MovingLeft] = "DarkHelmetWalkLeft";
            StateTexture[EntityStates.FiringLeft] = "DarkHelmetShootLeft";
            StateTexture[EntityStates.FiringRight] = "DarkHelmetShootRight";
            StateTexture[EntityStates.DamageLeft] = "DarkHelmetDamageLeft";
            StateTexture[EntityStates.DamageRight] = "DarkHelmetDamageRight";
            StateTexture[EntityStates.Dying] = "DarkHelmetDeath";
        }

        /// <summary>
        /// A hit shows the damage state and holds the boss for a few frames; a charge is not held,
        /// it runs on to a wall.
        /// </summary>
        public override void Shot()
        {
            State = direction == Directions.Right ? EntityStates.DamageRight : EntityStates.DamageLeft;
            if (!isCharging) hitFrames = 15;
            base.Shot();
        }

        public override void Die()
        {
            // Stores the game time of death in the game's lastTimer before the base class handles
            // the death.
            world.game.lastTimer = world.game.gamesTime.TotalGameTime.TotalSeconds;
            base.Die();
        }
        public void MoveEnemy()
        {
            // This is the boss position minus the player position, so a negative X means the
            // player is to the right.
            Vector2 vToPlayer = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);
            // Within 300 units the state switches to Attack, but the walk below still runs on this
            // frame.
            if (vToPlayer.Length() < 300)
            {
                aiState = EnemyStates.Attack;
            }
            else
            {
                if (vToPlayer.X < 0 && direction.Equals(Directions.Left))
                {
                    direction = Directions.Right;
                }
                else if (vToPlayer.X > 0 && direction.Equals(Directions.Right))
                {
                    direction = Directions.Left;
                }
            }
            if (!isJumping)
            {
                Move(direction);

                // Once jumpDelay has passed, this tries to jump on about one frame in ten; JumpUp
                // also needs canJump to be set.
                if (jumpDelay < world.game.gamesTime.TotalGameTime.TotalSeconds && rand.NextDouble() > 0.9)
                {
                    JumpUp();
                }
            }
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
            // The idle image follows the facing direction and replaces the fixed image the
            // constructor set.
            StateTexture[EntityStates.Idle] = direction == Directions.Right ? "DarkHelmetWalkRight" : "DarkHelmetWalkLeft";  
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

        public void JumpUp()
        {
            // Only a landing reported through onGround sets canJump, so the boss cannot jump again
            // in mid-air.
            if (canJump)
            {
                canJump = false;
                isJumping = true;
                justJumped = true;
                world.audioComponent.PlayCue("jumpJump");
                jumpDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                // The next random jump cannot come sooner than 2 seconds after this one.
                jumpDelay += 2;
            }
        }

        public override void onGround()
        {
            // Every landing refills the jump to its full strength.
            jumpStrength = maxJumpStrength;
            canJump = true;

            // The landing reported on the frame of the jump only clears justJumped. This lets the
            // jump continue while the boss is still touching the floor, and a later landing ends
            // it.
            if (justJumped)
                justJumped = false;
            else if (isJumping)
            {
                isJumping=false;
            }
        }

        /// <summary>
        /// Checks every wall tile whose box intersects the full bounds. The boss is pushed out side
        /// by side using the edge rectangles, and RegenBounds runs after each push so the following
        /// tests see the moved edges.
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
                            { bounds.Offset(s.bounds.Right - RLeft.Left, 0); RegenBounds(); if (isCharging) { StunDH(); } }

                            if (s.bounds.Intersects(RRight))
                            { bounds.X -= RRight.Right - s.bounds.Left; RegenBounds(); if (isCharging){ StunDH(); } }

                            if (s.bounds.Intersects(RBottom))
                            { bounds.Y = s.bounds.Top - bounds.Height; onGround(); RegenBounds(); }

                            if (s.bounds.Intersects(RTop))
                            { bounds.Y = s.bounds.Bottom; RegenBounds(); }
                        }
                        if (s.Type == SurfaceTypes.SemiWall)
                        {
                                   // A SemiWall is tested only against the bottom edge, so it
                                   // stops the boss from above and lets it pass from the sides or
                                   // from below.
                                   if (s.bounds.Intersects(RBottom))
                                    { bounds.Y = s.bounds.Top - bounds.Height;onGround(); RegenBounds(); }


                        }
                    }
                }
            }
        }

        public override void Behave()
        {
			
			if(active)
			{ 
				if(actor){
                    Move(direction);
					return;
				}
				else{ 
			// The jump rises only while the boss is not charging; the rise stops once jumpStrength
			// reaches 0.
			if(isJumping && !isCharging)
			{
				jumpStrength-=jumpSpeed;
				bounds.Y-=jumpSpeed;
				RegenBounds();
				if(jumpStrength<=0)
				{
					isJumping=false;
					jumpStrength=0;
				}
			}
            // Shot sets a 15-frame hit pause unless the boss is charging. During the pause the AI
            // is skipped, and when the count reaches zero the boss goes back to wandering.
            if (hitFrames > 0)
            {
                hitFrames--;
                if (hitFrames == 0)
                {
                    aiState = EnemyStates.Wander;
                }
            }
            else if(world.game.gamesTime.TotalGameTime.TotalSeconds >= fireDelay)
                {
                    if(world.game.gamesTime.TotalGameTime.TotalSeconds >=stunDelay)
                    {
                    // A charge starts only from the ground and outside a charge or jump, and only
                    // while the player's canJump is set.
                    if (!isCharging && !isJumping && world.player.canJump)
                    {
                        // Either the charge cooldown has passed, or the player's idleTimer is
                        // above 3.5 with the player at exactly the same Y.
                        if (chargeDelay < world.game.gamesTime.TotalGameTime.TotalSeconds || (world.player.idleTimer > 3.5 && world.player.bounds.Y == this.bounds.Y))
                        {
                            aiState = EnemyStates.Charge;
                            // Speed goes from 5 to 10 for the charge; StunDH halves it back.
                            speed *= 2;
                            isCharging = true;
                            world.audioComponent.PlayCue("darkHelmetDash");
                            isReflecting = true;
                            Vector2 vToPlayer = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);
                            FacePlayer(vToPlayer);
                            if (direction == Directions.Left)
                            { State = EntityStates.ChargingLeft; }
                            else
                            { State = EntityStates.ChargingRight; }
                        }
                    }
                        // The dispatch runs on the same frame, so a charge that has just started
                        // already moves here.
                        if (aiState == EnemyStates.Wander)
                        {
                            MoveEnemy();
                        }
                        else if (aiState == EnemyStates.Attack)
                        {
                            // The clip is refilled on every Attack frame that gets this far. Since
                            // Shoot pushes fireDelay forward, this gives at most one shot per 0.35
                            // seconds.
                            ammoclip = 1;
                            AttackPlayer();
                        }
                        else if (aiState == EnemyStates.Charge)
                        {
                            ChargePlayer();
                        }
                        else if (aiState == EnemyStates.Stunned)
                        {
                            // This branch is reached only after stunDelay has passed, so the stun
                            // lasts 1.5 seconds and then ends with a return to Wander.
                            aiState = EnemyStates.Wander;
                        }

                    }
                }

            }
        }
        }

            

        public void AttackPlayer()
        {

           
            DontMove();
            Vector2 vToPlayer = new Vector2(bounds.X - world.player.bounds.X, bounds.Y - world.player.bounds.Y);

            // Beyond 300 units the boss returns to Wander. At exactly 300, neither this test nor
            // the one in MoveEnemy applies, so the current state stays.
            if (vToPlayer.Length() > 300)
            {
                aiState = EnemyStates.Wander;
            }
            else
            {
                FacePlayer(vToPlayer);
                // No shot is fired while the player's isReflecting is set.
                if (!world.player.isReflecting)
                {
                    Shoot();
                }
            }

            // Once jumpDelay has passed, this tries to jump on about a third of frames, more often
            // than while wandering.
            if (jumpDelay < world.game.gamesTime.TotalGameTime.TotalSeconds && rand.NextDouble() > 0.66)
            {
                JumpUp();
            }

        }

        /// <summary>
        /// distToPlayer is the boss position minus the player position. The boss turns only when it
        /// faces away from the player, and an X of 0 leaves the facing as it is.
        /// </summary>
        public void FacePlayer(Vector2 distToPlayer)
        {
             if (distToPlayer.X < 0 && direction.Equals(Directions.Left))
                {
                    direction = Directions.Right;
                }
                else if (distToPlayer.X > 0 && direction.Equals(Directions.Right))
                {
                    direction = Directions.Left;
                }
        }

        /// <summary>
        /// Moves straight ahead at the doubled speed without turning or changing State, so the
        /// charge image stays on until Clip stuns the boss at a wall.
        /// </summary>
        public void ChargePlayer()
        {
            if (direction == Directions.Left)
            {
                bounds.X -= speed;
                RegenBounds();
            }
            else if (direction == Directions.Right)
            {
                bounds.X += speed;
                RegenBounds();
            }
        }

        /// <summary>
        /// Example: a stun at 20 seconds allows the AI to act again at 21.5 and the next timed
        /// charge at 30. Resetting the player's idleTimer means the idle trigger needs a fresh 3.5.
        /// </summary>
        public void StunDH()
        {
            speed /= 2;
            isStunned = true;
            isReflecting = false;
            isCharging = false;
            chargeDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
            chargeDelay += maxChargeDelay;
            stunDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
            stunDelay += 1.5;
            aiState = EnemyStates.Stunned;
            world.player.idleTimer = 0;
        }

        public override void Shoot()
        {

            // Empties the clip, fires through the base class, and pauses the AI for 0.35 seconds.
            if (ammoclip > 0)
            {
                ammoclip = 0;
                world.audioComponent.PlayCue("enemyLaserFire");
                base.Shoot();
                fireDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                fireDelay += .35;
            }

        }


    }
}
