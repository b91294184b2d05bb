/*
 * Thumbpad directions with fixed values 0 to 3, in left, right, up, down order.
 */
namespace Ultima2D.CalvoRo
{
    public enum Directions //Thumbpad direction enum
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }
}
