// Stand-in for the EZ GUI button control, written from the game's callers: a list of actions, each one
// calling a method by name on a script when the button gets that action's pointer event.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour, IActionButton
{
	public List<UIActionInfo> actionInfo = new List<UIActionInfo>();

	public List<UIActionInfo> GetActionInfo()
	{
		return actionInfo;
	}

	public bool EventMatchWithButton(POINTER_INFO.INPUT_EVENT aEvent)
	{
		return actionInfo.Exists(a => a.whenToInvoke == aEvent);
	}

	/// <summary>
	/// Calls each action bound to the pointer's event: the named method of the script (any access
	/// level, base classes included), with sArgument when it takes a string.
	/// </summary>
	public void InvokeAllMethodForEvent(POINTER_INFO i_ptr)
	{
		foreach (UIActionInfo info in actionInfo.ToArray())
		{
			if (info.whenToInvoke != i_ptr.evt || info.scriptWithMethodToInvoke == null)
				continue;

			MethodInfo method = FindMethod(info.scriptWithMethodToInvoke.GetType(), info.methodToInvoke);
			if (method == null)
			{
				Debug.Log("UIButton " + name + ": no method " + info.methodToInvoke + " on " + info.scriptWithMethodToInvoke.GetType().Name);
				continue;
			}
			method.Invoke(info.scriptWithMethodToInvoke, method.GetParameters().Length == 1 ? new object[] { info.sArgument } : null);
		}
	}

	private static MethodInfo FindMethod(Type i_Type, string i_Name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = i_Type; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name == i_Name && (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType == typeof(string))))
					return method;
			}
		}
		return null;
	}
}
