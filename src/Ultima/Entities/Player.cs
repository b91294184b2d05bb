/*
 * Models the player character: walking, a fixed-length jump, a draining reflect shield,
 * rate-limited shooting, a flicker window after a hit, and idle-time tracking. Input code calls
 * Move, DontMove, JumpUp, Reflect and Shoot. Behave advances the jump, shield and flicker each
 * frame. Clip pushes the player out of walls and calls onGround on landing, which refills jump and
 * shield strength. Timing reads world.game.gamesTime, so those paths need it set.
 */
using System;
using Microsoft.Xna.Framework;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class Player : Entity
    {

        public static int maxHealth = 50;
        public int speed;
        public int jumpSpeed;
        public int jumpStrength;
        public int reflectSpeed;
        public int reflectStrength;
        public int maxReflectStrength;
        public bool canJump;
        public bool isJumping;
        public bool isReflecting;
        public bool isFlickering;
        public bool isIdle;
        public bool flickerFrame;
        public double flickerDelay;
        public double shotCooldown;
        public double idleTimer; //time spend idle
        public double idleTracker; //used for calc the timer
        public double winTimer;
        private int maxJumpStrength;
        
        public Player(Vector2 position, World w)
            : base()
        {
            health = maxHealth;
            Alive = true;
            Immortal = false;
            direction = Directions.Right;
            // The hitbox is 38 by 60 pixels, with position as its top-left corner.
            bounds = new Rectangle((int)position.X, (int)position.Y, 38, 60);
            RegenBounds();
            Type = EntityTypes.Player;
            speed = 5;
            jumpSpeed = 10;
            winTimer = 6; //in seconds
            idleTimer = 0;
            idleTracker = 0;
            // A full jump rises 260 pixels at 10 per Behave, so it lasts 26 calls. If Clip zeroes
            // jumpStrength at a ceiling, the jump ends at the next Behave after one more 10 pixel
            // step.
            jumpStrength = maxJumpStrength = 260;
            canJump = true;
            isJumping = false;
            isFlickering = false;
            flickerFrame = false;
            flickerDelay = 0;
            reflectSpeed = 1;
            // The shield holds 500 points and drains 1 per Behave, so it lasts at most 500 frames.
            reflectStrength = maxReflectStrength = 500;
            isReflecting = false;
            world = w;
            totalHitTime = 500;
            curHitTime = new TimeSpan();
            StateTexture[EntityStates.Idle] = "LonestarRight";
            StateTexture[EntityStates.MovingRight] = "lonestarWalkRight";
            StateTexture[EntityStates.MovingLeft] = "lonestarWalkLeft";
            StateTexture[EntityStates.FiringLeft] = "lonestarFireLeft";
            StateTexture[EntityStates.FiringRight] = "lonestarFireRight";
            StateTexture[EntityStates.SpecialState1] = "lonestarHitRight";
            StateTexture[EntityStates.SpecialState2] = "lonestarHitLeft";
            StateTexture[EntityStates.Dying] = "lonestarDying";
            StateTexture[EntityStates.Dead] = "teleporter";
        }

        /// <summary>
        /// Any Move call resets idle tracking, even with a direction other than Left or Right,
        /// which moves nothing.
        /// </summary>
        public void Move(Directions d)
        {
            if (d == Directions.Left)
                MoveLeft();
            else if (d == Directions.Right)
                MoveRight();
            
            if (isIdle)
            {
                isIdle = false;
                idleTracker = 0;
                idleTimer = 0;
            }

            return;
        }

        public void DontMove()
        {
            // Picks the idle texture from facing and shield state, so standing still shows the
            // shield pose while reflecting.
            if (isReflecting)
                StateTexture[EntityStates.Idle] = (direction == Directions.Right) ? "lonestarReflectRight" : "LonestarReflectLeft";
            else
                StateTexture[EntityStates.Idle] = (direction == Directions.Right) ? "LonestarRight" : "LonestarLeft";

            // idleTimer accumulates game seconds between calls. The first still frame only sets
            // isIdle and the tracker, and each later frame adds the gap; for example, calls at
            // 10.0s and then 10.5s add 0.5.
            if (isIdle && world.game.gamesTime != null)
            {
                idleTimer += world.game.gamesTime.TotalGameTime.TotalSeconds - idleTracker;
                idleTracker = world.game.gamesTime.TotalGameTime.TotalSeconds;
            }
            else if(world.game.gamesTime != null)
            {
                isIdle = true;
                idleTracker = world.game.gamesTime.TotalGameTime.TotalSeconds;
            }
            State = EntityStates.Idle;
            return;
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
            if (canJump)
            {
                canJump = false;
                isJumping = true;
                if (isIdle)
                {
                    isIdle = false;
                    idleTracker = 0;
                    idleTimer = 0;
                }


                // The cue plays only when a jump actually starts.
                world.audioComponent.PlayCue("jumpJump");
            }
        }
        public override void onGround()
        {
            jumpStrength = maxJumpStrength;
            // A raised shield is not refilled on landing, so it keeps draining while the player
            // stands.
            if (!isReflecting)
                reflectStrength = maxReflectStrength;
            canJump = true;
            isJumping = false;
            return;
        }
        public override void Behave()
        {
            if (isJumping)
            {
                jumpStrength -= jumpSpeed;
                bounds.Y -= jumpSpeed;
                RegenBounds();
                if (jumpStrength <= 0)
                {
                    isJumping = false;
                    jumpStrength = 0;
                }
            }

            // The shield drops once its strength is spent.
            if (isReflecting)
            {
                reflectStrength -= reflectSpeed;
                if (reflectStrength <= 0)
                {
                    reflectStrength = 0;
                    StopReflecting();
                }
            }

            if (isFlickering)
            {
         
                // flickerDelay holds the absolute game time at which the flicker ends.
                if (world.game.gamesTime.TotalGameTime.TotalSeconds >= flickerDelay)
                    isFlickering = false;
            }
        }
        /// <summary>
        /// Scans every cell of world.walls, so every cell must be non-null. Wall cells push the
        /// player out on each side whose edge strip (RLeft, RRight, RBottom, RTop) overlaps.
        /// SemiWall cells only catch the player from above, through RBottom.
        /// </summary>
        public override void Clip()
        {
            Surface s;
            Surface[,] surface = world.walls;
            int ub0 = surface.GetUpperBound(0);
            int ub1 = surface.GetUpperBound(1);
            for (int i = surface.GetLowerBound(0); i <= ub0; ++i)
            {
                for (int j = surface.GetLowerBound(1); j <= ub1; ++j)
                {
                    s = surface[i, j];
                    if (s.bounds.Intersects(bounds) && s.Type == SurfaceTypes.Wall)
                    {
                        if (s.bounds.Intersects(RLeft))
                        {
                            // Shifts right by the overlap; for example, a wall right edge at 100
                            // and RLeft.Left at 96 moves the player 4 pixels.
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
                            // Snaps the feet onto the wall top and counts as landing.
                            bounds.Y = s.bounds.Top - bounds.Height;
                            onGround();
                            RegenBounds();
                        }
                        if (s.bounds.Intersects(RTop))
                        {
                            bounds.Y = s.bounds.Bottom;
                            jumpStrength = 0;
                            RegenBounds();
                        }
                    }
                    if (s.bounds.Intersects(bounds) && s.Type == SurfaceTypes.SemiWall && s.bounds.Intersects(RBottom))
                    {
                        bounds.Y = s.bounds.Top - bounds.Height;
                        onGround();
                        RegenBounds();
                    }
                }
            }
            return;
        }

        public override void Shoot()
        {

            TimeSpan t = world.game.gamesTime.TotalGameTime;
            // Limits shots to one per 0.35 seconds of game time. It also restarts the firing
            // animation's timers so each shot replays it.
            if (t.TotalSeconds >= shotCooldown)
            {
                if (direction == Directions.Right)
                    world.game.getIBTexture(StateTexture[EntityStates.FiringRight].ToLowerInvariant()).resetTimers();
                else
                    world.game.getIBTexture(StateTexture[EntityStates.FiringLeft].ToLowerInvariant()).resetTimers();
                shotCooldown = world.game.gamesTime.TotalGameTime.TotalSeconds;
                shotCooldown += .35;
                base.Shoot();
                world.audioComponent.PlayCue("playerLaserFire");
            }
        }

        public override void Shot()
        {


            if (direction == Directions.Right)
                State = EntityStates.SpecialState1;
            else if (direction == Directions.Left)
                State = EntityStates.SpecialState2;

            // Every hit switches to the directional hit state and records the hit time. base.Shot
            // and a new 0.75 second flicker happen only when not already flickering.
            curHitTime = world.time.TotalGameTime.Duration();
            if (!isFlickering) 
            {
                base.Shot();
                flickerDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                flickerDelay += .75;
                isFlickering = true;
            }
        }

        public void Reflect()
        {
            // The shield can rise only while grounded, because canJump is true only from landing
            // until the next jump.
            if (!canJump)
                return;
            world.audioComponent.PlayCue("shieldUp");
            StateTexture[EntityStates.Idle] = (direction == Directions.Right) ? "lonestarReflectRight" : "LonestarReflectLeft";
            world.game.getIBTexture(StateTexture[EntityStates.Idle].ToLowerInvariant()).resetTimers();
            isReflecting = true;
        }
        public void StopReflecting()
        {
            isReflecting = false;
        }
    }
}
