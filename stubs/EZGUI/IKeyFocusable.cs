// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.

/// <summary>A control that takes keyboard input, as keyboard-commit handlers receive it.</summary>
public interface IKeyFocusable
{
}
