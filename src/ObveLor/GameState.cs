/*
 * Game-wide modes with fixed values 0 to 10; Null is 0, so an unset GameState field reads as Null.
 */
using Microsoft.Xna.Framework;

namespace Ultima2D.ObveLor
{
    public enum GameState
    {
		Null                = 0,
		Pause				= 1,
		Halt				= 2,
		Playing				= 3,
		Inventory			= 4,
		Dialogue			= 5,
		Menu				= 6,
		Intro				= 7,
        GameOver            = 8,
        WinChime            = 9,
        Victory             = 10
    }
}
