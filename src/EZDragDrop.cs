/*
 * Event kinds raised during a drag-and-drop, and the handler delegate that receives a parameter
 * object.
 */
using UnityEngine;

public enum EZDragDropEvent
{
    Begin,
    Update,
    DragEnter,
    DragExit,
    Cancelled,
    CancelDone,
    Dropped,
}

public delegate void EZDragDropDelegate( EZDragDropParams parms );
