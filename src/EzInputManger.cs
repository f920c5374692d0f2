/*
 * Pointer handlers receive the pointer by ref, so their changes reach the caller; two further
 * delegates report value changes and keyboard commits.
 */
using UnityEngine;

public delegate void EZInputDelegate( ref POINTER_INFO ptr );
public delegate void EZValueChangedDelegate( IUIObject obj ) ;
public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );
