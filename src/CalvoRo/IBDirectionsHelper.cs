/*
 * Shifts points and rectangles by a step in one of four screen directions and flips a direction to
 * its opposite, all in place through ref parameters. Point and Rectangle are value types, so the
 * ref parameter is what changes the caller's own copy rather than a local one.
 */
using Microsoft.Xna.Framework;

namespace Ultima2D.CalvoRo
{
    public static class IBDirectionsHelper
    {

        /// <summary>
        /// Moves a point around. 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="speed">How much to move it by</param>
        public static void MovePoint(ref Point point, Directions direction, int speed)
        {
            // Screen Y grows downward, so Up subtracts from Y and Down adds to it; a direction
            // matched by no case leaves the point as it was. With speed 5, Up takes (10, 20) to
            // (10, 15).
            switch (direction)
            {
                case Directions.Up:
                    point.Y -= speed;
                    break;
                case Directions.Down:
                    point.Y += speed;
                    break;
                case Directions.Left:
                    point.X -= speed;
                    break;
                case Directions.Right:
                    point.X += speed;
                    break;
            }
        }



        /// <summary>
        /// Moves a rectangle around.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="speed">How much to move it by</param>
        public static void MoveRect(ref Rectangle rect, Directions direction, int speed)
        {
            // Same mapping as MovePoint, applied to the rectangle's X and Y only; Width and Height
            // stay as they were.
            switch (direction)
            {
                case Directions.Up:
                    rect.Y -= speed;
                    break;
                case Directions.Down:
                    rect.Y += speed;
                    break;
                case Directions.Left:
                    rect.X -= speed;
                    break;
                case Directions.Right:
                    rect.X += speed;
                    break;
            }
        }

        /// <summary>
        /// Reverses the direction!
        /// </summary>
        /// <param name="d"></param>
        public static void ReverseDirection(ref Directions d)
        {
            // Swaps each direction with its opposite on the same axis, so calling it twice
            // restores the original value.
            switch (d)
            {
                case Directions.Up:
                    d = Directions.Down;
                    break;
                case Directions.Down:
                    d = Directions.Up;
                    break;
                case Directions.Left:
                    d = Directions.Right;
                    break;
                case Directions.Right:
                    d = Directions.Left;
                    break;
            }
        }

    }
}
