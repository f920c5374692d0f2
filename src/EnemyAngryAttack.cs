/// <summary>
/// The enemy's AngryAttack state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyAngryAttack : TimedState
{
}
