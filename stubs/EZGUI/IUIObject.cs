// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.

/// <summary>A UI control, as value-changed handlers receive it.</summary>
public interface IUIObject
{
}
