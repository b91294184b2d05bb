/*
 * Values are explicit and contiguous from 0 to 19. Entities key their StateTexture entries by
 * them, as Background and HealthPack do with Idle.
 */
namespace Ultima2D.Ultima
{
	/// <summary>
	/// used to power initial state machines, will enhance for specific avatar types
	/// </summary>
    public enum EntityStates
    {
        Idle                = 0,
        Moving              = 1,
        MovingLeft          = 2,
        MovingRight         = 3,
        MovingUp            = 4,
        MovingDown          = 5,
        FiringLeft          = 6,
        FiringRight          = 7,
        Dying               = 8,
        Dead                = 9,
        Frozen              = 10,
        Jumping             = 11,
        Falling             = 12,
        SpecialState1       = 13,
        SpecialState2       = 14,
        SpecialState3       = 15,
        /// <summary>
        /// Charging and damage, like firing, have separate left and right values, so each side can
        /// map to its own texture.
        /// </summary>
        ChargingLeft        = 16,
        ChargingRight       = 17,
        DamageLeft          = 18,
        DamageRight         = 19
    }
}
