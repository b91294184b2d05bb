/*
 * An invisible, non-shootable trigger zone that fires a scripted event when touched during play.
 * The event is either the boss battle setup or sending darkHelmetActor running right, and both
 * open a dialogue. Touch does the work and then disables the trigger for good, while Behave clears
 * the per-frame touch flag.
 */
using Microsoft.Xna.Framework;
using System;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class AreaTrigger : Entity
    {
        private bool disabled;
        private DialogData dialogData;
        private bool touched;
        private bool touchedLastFrame;
        
        private bool bossBattle;

        public AreaTrigger(Vector2 v, DialogData dd, World w, bool bossBattle)
            : base()
        {
            visible = false;
            touched = false;
            touchedLastFrame = false;
            this.bossBattle = bossBattle;

            this.shootable = false;
            dialogData = dd;
            Immortal = true;
            Alive = true;
            world = w;
            // The box is two blocks wide and 512 pixels tall and reaches upward from v, so v marks
            // its bottom-left corner.
            bounds = new Rectangle((int)v.X, (int)v.Y - 512, BlockConstants.BlockWidth*2, 512);
            bindToGravity = false;
            StateTexture[EntityStates.Idle] = "console01";
            Type = EntityTypes.Item;
            disabled = false;
            RegenBounds();

        }

        /// <summary>
        /// touchedLastFrame is reset only after a frame passes with no touch, and touched is then
        /// cleared so Touch has to set it again.
        /// </summary>
        public override void Behave()
        {
            if(!touched)
                touchedLastFrame = false;

            touched = false;
        }

        public override void Clip() { return; }

        public override void Touch()
        {
            if (disabled)
                return;
            if (world.game.state == ObveLor.GameState.Playing && !touchedLastFrame)
            {
               
                if (bossBattle)
                {
                    world.audioComponent.PlayCue("doorClose");
                    world.playMusic("finalBattle");
                    world.darkHelmet.active = true;
                    world.darkHelmet.visible = true;
                    // The boss waits ten seconds of game time before charging.
                    world.darkHelmet.chargeDelay = world.game.gamesTime.TotalGameTime.TotalSeconds;
                    world.darkHelmet.chargeDelay += 10;
                    world.targetCameraPos = world.game.offsetPoint;
                    world.targetCameraPos.X -= 365;
                    // Puts a wall at grid cell (121, 33), enlarged to 128 by 128 pixels, alongside
                    // the doorClose cue.
                    world.walls[121, 33] = new Wall(new Point(121 * BlockConstants.BlockWidth, 33 * BlockConstants.BlockHeight), '-');
                    world.walls[121, 33].bounds = new Rectangle(world.walls[121, 33].bounds.X, world.walls[121, 33].bounds.Y, 128, 128);
                    world.game.stickToThePlayer = false;
                    world.scrollToBoss = true;
                }
                else
                {
                    world.darkHelmetActor.speed = world.darkHelmetActor.speed * 2;
                    world.darkHelmetActor.direction = Directions.Right;

                    world.darkHelmetActor.active = true;
                }
                
                touchedLastFrame = true;
               

                world.SetUpDialogue(dialogData);
               
                world.game.state = ObveLor.GameState.Dialogue;
                base.Touch();
            }

            // This runs on any enabled touch, even when the state check above skipped the event.
            // For dialogue id 2 it pauses the background music and stores and plays the darkHelmet
            // cue on world.
            if (dialogData.id == 2)
            {
                world.backMusic.Pause();

                world.darkHelmetEntrance = world.audioComponent.GetCue("darkHelmet");
                world.darkHelmetEntrance.Play();

            }

            // Disabling here means each trigger acts at most once, even if it was touched outside
            // the Playing state.
            touched = true;
            disabled = true;
        }

    }
}
