/*
 * Bit flags naming groups of a control's properties to copy; combine members with bitwise OR and
 * test them with AND.
 */
using UnityEngine;

public enum ControlCopyFlags
{
    Appearance  = 0x00001,
    Sound       = 0x00002,
    Text        = 0x00004,
    Data        = 0x00008,
    State       = 0x00010,
    Transitions = 0x00020,
    Invocation  = 0x00040,
    Settings    = 0x00080,
    DragDrop    = 0x00100,

    /// <summary>
    /// All sets the low sixteen bits, so it includes each flag listed above.
    /// </summary>
    All         = 0xFFFF
}
