/// <summary>
/// The enemy's Hurt state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyHurt : TimedState
{
}
