// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.
using System;
using UnityEngine;

/// <summary>
/// One action of a button: the method to call by name on a script, with a string argument, when the
/// button gets the pointer event. Set in the Inspector, so it is copied with its button.
/// </summary>
[Serializable]
public class UIActionInfo
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public string sArgument;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
}
