// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.

/// <summary>What a drag-and-drop handler receives.</summary>
public class EZDragDropParams
{
}
