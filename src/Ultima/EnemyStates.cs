namespace Ultima2D.Ultima
{
	/// <summary>
	/// entity states enhanced as necessary to suit AI state machines for enemy entities
	/// </summary>
    public enum EnemyStates
    {
        /// <summary>
        /// With no explicit values, Wander is 0 and the default.
        /// </summary>
        Wander,
		Attack,
		Charge,
		Reflect,
		Nova,
		Stunned,
    }
}
