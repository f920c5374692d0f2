/// <summary>
/// The enemy's Hurt2 state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyHurt2 : TimedState
{
}
