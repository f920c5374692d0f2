/// <summary>
/// The enemy's Spawn state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemySpawn : TimedState
{
}
