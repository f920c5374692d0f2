/// <summary>
/// Parameterless, void-returning delegate type for an initialization callback.
/// </summary>
public delegate void EnumListInitialization();
