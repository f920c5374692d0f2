// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.
using UnityEngine;

/// <summary>One action of a button: the method to call by name on a script, with a string argument.</summary>
public class UIActionInfo
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public string sArgument;
}
