/// <summary>
/// Base for pooled objects: subclasses supply the hooks for entering and leaving the pool.
/// </summary>
public abstract class AbstractPoolObject : AbstractGameObject {
	public abstract void OnPool();

	public abstract void OnUnpool();
}
