/// <summary>
/// Enum class containing possible enemy states
/// </summary>
public enum EnemyState
{
    /// <summary>
    /// Values are listed in declaration order, so Patrol is the default value.
    /// </summary>
    Patrol, SeesPlayer, HearsPlayer, HasJustLostTrackOfPlayer, Dead
}
