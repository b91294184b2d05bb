/*
 * Places a trigger two blocks wide and one block high that opens its dialog once: the first touch
 * while the game is Playing passes dialogData to world.SetUpDialogue, switches the state to
 * Dialogue and disables the trigger.
 */
using Microsoft.Xna.Framework;
using Ultima2D.ObveLor;
using Ultima2D.CalvoRo;

namespace Ultima2D.Ultima.Entities
{
    class DialogTrigger : Entity
    {
        private bool disabled;
        private DialogData dialogData;
        private bool touched;
        private bool touchedLastFrame;

        public DialogTrigger(Vector2 v, DialogData dd, World w)
        {
            touched = false;
            touchedLastFrame = false;

            shootable = false;
            this.dialogData = dd;

            this.Immortal = true;
            this.Alive = true;
            this.world = w;

            this.bounds = new Rectangle(
                (int)v.X,
                (int)v.Y,
                BlockConstants.BlockWidth * 2,
                BlockConstants.BlockHeight);

            // Without gravity it stays where the map placed it.
            this.bindToGravity = false;

            StateTexture[EntityStates.Idle] = "console01";
            this.Type = EntityTypes.Item;
            this.disabled = false;
            this.RegenBounds();
        }

        /// <summary>
        /// touched records whether Touch ran since the last Behave, and a Behave that saw no touch
        /// clears touchedLastFrame, so an unbroken touch counts as one.
        /// </summary>
        public override void Behave()
        {
            if (!touched)
            {
                touchedLastFrame = false;
            }
            touched = false;
        }

        public override void Clip()
        {
            //Enjoy not clipping
        }

        public override void Touch()
        {
            //Make sure it only fires once
            if (disabled) return;

            // A touch during Dialogue or another state leaves the trigger for a later touch.
            if (this.world.game.state == GameState.Playing && !touchedLastFrame) 
            {
                touchedLastFrame = true;

                world.SetUpDialogue(dialogData);
                world.game.state = GameState.Dialogue;
                base.Touch();
                disabled = true;
            }
            touched = true;
        }
    }
}
