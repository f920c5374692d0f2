/// <summary>
/// The enemy's Death state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyDeath : TimedState
{
}
