/*
 * Starts tweens on GameObjects through the static ValnorexTween calls and keeps a per-component
 * list of tween records that static helpers pause, resume, count and stop. Each starter passes
 * this component's m_tweens table by ref, then calls the virtual RegisterVariables hook so a
 * subclass can add SavedVariables entries to m_savedVariablesList. The static helpers find the
 * ControlTweenAbstract on a target with GetComponent, do nothing when there is none, and otherwise
 * act on that list, recursing into child transforms when asked. The base RegisterVariables and
 * DestroyAllTweens are empty, so without a subclass the list stays empty and Stop(target) has no
 * effect. Pause, Resume and Stop(type) only change flags on the entries, which take effect only in
 * code that reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ControlTweenAbstract : MonoBehaviour 
{
	/// <summary>
	/// Records for the tweens this component controls. Every static helper reads it, only subclass
	/// code in RegisterVariables adds to it, and Reset empties it. Stop(type) marks entries but
	/// never removes them.
	/// </summary>
	protected System.Collections.Generic.List < SavedVariables> m_savedVariablesList = new System.Collections.Generic.List < SavedVariables>();
	/// <summary>
	/// Passed by ref to every ValnorexTween starter, so that call may fill or replace the table.
	/// Its contents are set by ValnorexTween, not by this class.
	/// </summary>
	protected Hashtable m_tweens = new Hashtable();
	
	/// <summary>
	/// One tween's state. The static helpers use type + method as the filter key, toggle isPaused,
	/// set terminate, shorten delay using delayStarted and firstTime, and clear kinematic through
	/// DisableKinematic.
	/// </summary>
	[System.Serializable]
	public class SavedVariables 
	{
		public	string id;
		/// <summary>
		/// Joined with method to form the key that the string overloads of Pause, Resume, Count and
		/// Stop match against.
		/// </summary>
		public	string type;
		public string method;
		public ValnorexTween.EaseType easeType;
		public float time;
		/// <summary>
		/// Remaining wait in seconds before the tween runs. Pause reduces it by the time already
		/// waited, so it can shrink across pauses.
		/// </summary>
		public float delay = 0f;
		public ValnorexTween.LoopType loopType = ValnorexTween.LoopType.none;
		public bool isRunning = false;
		public bool isPaused = false;		
		/// <summary>
		/// Set to true by Stop(type). Nothing in this class sets it back to false.
		/// </summary>
		public bool terminate = false;
		public	string _name;
		public float runningTime = 0f;
		public float percentage = 0f;
		/// <summary>
		/// Time.realtimeSinceStartup at which the delay began. A value of 0 means no delay is being
		/// timed, so Pause leaves delay unchanged.
		/// </summary>
		public float delayStarted = 0f;
		/// <summary>
		/// When true and the target's rigidbody is kinematic, DisableKinematic turns both off
		/// together.
		/// </summary>
		public bool kinematic = false;
		public bool isLocal = false;
		public bool loop = false;
		public bool reverse = false;
		public bool wasPaused = false;
		public bool physics = false;

		/// <summary>
		/// Pause shortens delay only while this is true, which covers the wait before the tween's
		/// first run.
		/// </summary>
		public bool firstTime = true;
		public Hashtable tweenArguments;
		public Space space;
		public ValnorexTween.EasingFunction ease;
		public ValnorexTween.ApplyTween apply;
		public AudioSource audioSource;
		public Vector3[] vector3s;
		public Vector2[] vector2s;
		public Color[,] colors;
		public float[] floats;
		public Rect[] rects;
		public ValnorexTween.CRSpline path;
		public Vector3 preUpdate;
		public Vector3 postUpdate;
		public ValnorexTween.NamedValueColor namedcolorvalue;
		public float lastRealTime = 0f;
		public bool useRealTime;
		public GameObject target;
		public Transform targetTransform;
		public Callback m_callbackStart;
		public Callback m_callbackUpdate;
		public Callback m_callbackComplete;
		public Callback<object> m_callbackWithArgsStart;
		public Callback<object> m_callbackWithArgsUpdate;
		public Callback<object> m_callbackWithArgsComplete;
		public object m_callbackArgStart;
		public object m_callbackArgUpdate;
		public object m_callbackArgComplete;
		
	}
	
	/// <summary>
	/// Every starter below follows the same order. ValnorexTween adds the tween through m_tweens,
	/// passed by ref so the call can replace the table, and then RegisterVariables runs so a
	/// subclass can record the new tween. Calling RegisterVariables first would register nothing
	/// new.
	/// </summary>
	public void ValueTo(GameObject target,Hashtable args) { 
		ValnorexTween.ValueTo(target,args,ref m_tweens);	
		RegisterVariables();
	}
	
	/// <summary>
	/// The value-and-time overloads and the Hashtable overloads differ only in what they forward.
	/// Each one runs RegisterVariables straight after its ValnorexTween call.
	/// </summary>
	public void FadeFrom(GameObject target,float alpha, float time)	{
		ValnorexTween.FadeFrom(target,alpha,time, ref m_tweens);	
		RegisterVariables();
    } 
	
	public void FadeFrom(GameObject target,Hashtable args){
		ValnorexTween.FadeFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void FadeTo(GameObject target,float alpha, float time){
		ValnorexTween.FadeTo(target,alpha,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void FadeTo(GameObject target,Hashtable args){
		ValnorexTween.FadeTo(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void ColorFrom(GameObject target,Color color, float time){
		ValnorexTween.ColorFrom(target,color,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ColorFrom(GameObject target,Hashtable args){
		ValnorexTween.ColorFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ColorTo(GameObject target,Color color, float time){
		ValnorexTween.ColorTo(target,color,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ColorTo(GameObject target,Hashtable args){
		ValnorexTween.ColorTo(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void LookFrom(GameObject target,Vector3 looktarget, float time){
		ValnorexTween.LookFrom(target,looktarget,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void LookFrom(GameObject target,Hashtable args){
		ValnorexTween.LookFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void LookTo(GameObject target,Vector3 looktarget, float time){
		ValnorexTween.LookTo(target,looktarget,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void LookTo(GameObject target,Hashtable args){
		ValnorexTween.LookTo(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void MoveTo(GameObject target, Vector3 position, float time){
		ValnorexTween.MoveTo(target,position,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveTo(GameObject target, Hashtable args){
		ValnorexTween.MoveTo(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveFrom(GameObject target, Vector3 position, float time){
		ValnorexTween.MoveFrom(target,position,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveFrom(GameObject target,Hashtable args){
		ValnorexTween.MoveFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveAdd(GameObject target, Vector3 amount, float time){
		ValnorexTween.MoveAdd(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveAdd(GameObject target,Hashtable args){
		ValnorexTween.MoveAdd(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveBy(GameObject target, Vector3 amount, float time){
		ValnorexTween.MoveBy(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void MoveBy(GameObject target,Hashtable args){
		ValnorexTween.MoveBy(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void ScaleTo(GameObject target, Vector3 scale, float time){
		ValnorexTween.ScaleTo(target,scale,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleTo(GameObject target,Hashtable args){
		ValnorexTween.ScaleTo(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleFrom(GameObject target, Vector3 scale, float time){
		ValnorexTween.ScaleFrom(target,scale,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleFrom(GameObject target,Hashtable args){
		ValnorexTween.ScaleFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleAdd(GameObject target, Vector3 amount, float time){
		ValnorexTween.ScaleAdd(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleAdd(GameObject target,Hashtable args){
		ValnorexTween.ScaleAdd(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleBy(GameObject target, Vector3 amount, float time){
		ValnorexTween.ScaleBy(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ScaleBy(GameObject target,Hashtable args){
		ValnorexTween.ScaleBy(target,args, ref m_tweens);		
		RegisterVariables();
    }  
	
	public void RotateTo(GameObject target, Vector3 rotation, float time){
		ValnorexTween.RotateTo(target,rotation,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateTo(GameObject target,Hashtable args){
		ValnorexTween.RotateTo(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateFrom(GameObject target, Vector3 rotation, float time){
		ValnorexTween.RotateFrom(target,rotation,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateFrom(GameObject target,Hashtable args){
		ValnorexTween.RotateFrom(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateAdd(GameObject target, Vector3 amount, float time){
		ValnorexTween.RotateAdd(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateAdd(GameObject target,Hashtable args){
		ValnorexTween.RotateAdd(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateBy(GameObject target, Vector3 amount, float time){
		ValnorexTween.RotateBy(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void RotateBy(GameObject target,Hashtable args){
		ValnorexTween.RotateBy(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void ShakePosition(GameObject target,Vector3 amount, float time){
		ValnorexTween.ShakePosition(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ShakePosition(GameObject target,Hashtable args){
		ValnorexTween.ShakePosition(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
  	public void ShakeScale(GameObject target,Vector3 amount, float time){
		ValnorexTween.ShakeScale(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ShakeScale(GameObject target,Hashtable args){
		ValnorexTween.ShakeScale(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ShakeRotation(GameObject target,Vector3 amount, float time){
		ValnorexTween.ShakeRotation(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void ShakeRotation(GameObject target,Hashtable args){
		ValnorexTween.ShakeRotation(target,args, ref m_tweens);		
		RegisterVariables();
    } 
	
	public void PunchPosition(GameObject target,Vector3 amount, float time){
		ValnorexTween.PunchPosition(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void PunchPosition(GameObject target,Hashtable args){
		ValnorexTween.PunchPosition(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
  	public void PunchRotation(GameObject target,Vector3 amount, float time){
		ValnorexTween.PunchRotation(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void PunchRotation(GameObject target,Hashtable args){
		ValnorexTween.PunchRotation(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	public void PunchScale(GameObject target,Vector3 amount, float time){
		ValnorexTween.PunchScale(target,amount,time, ref m_tweens);		
		RegisterVariables();
    }
	
	public void PunchScale(GameObject target,Hashtable args){
		ValnorexTween.PunchScale(target,args, ref m_tweens);		
		RegisterVariables();
    }
	
	/// <summary>
	/// Unpauses every recorded entry on target only, not on its children. target must not be null
	/// because GetComponent is called on it. delay is not restored, so a delay shortened by Pause
	/// stays shortened.
	/// </summary>
	public static void Resume(GameObject target){
		ControlTweenAbstract control=target.GetComponent<ControlTweenAbstract>();

    	if(control!=null)
    	{
			foreach(SavedVariables vars in control.m_savedVariablesList)
			{
				if(vars.isPaused){
					vars.isPaused=false;
				}
			}
		}
    }
	
	/// <summary>
	/// Handles target first, then each direct child with includechildren true, so the whole
	/// hierarchy is visited depth-first.
	/// </summary>
	public static void Resume(GameObject target,bool includechildren){
		Resume(target);

		if(includechildren)
		{
			foreach (Transform child in target.transform){
				Resume(child.gameObject,true);
			}
		}
    }
	
	/// <summary>
	/// Unpauses only matching entries on target, without children. type must not be null because
	/// its Length is read. An empty type cuts every key to "", so it matches and unpauses every
	/// paused entry.
	/// </summary>
	public static void Resume(GameObject target, string type){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                // Filtering compares a case-insensitive prefix of type + method with the given
                // string. For example, "move" matches every entry whose type starts with "move".
                // An entry shorter than the given string does not match.
                string typemethod = vars.type + vars.method;
                // Mathf.Min keeps Substring in range when the key is shorter than type. Example:
                // type "MoveT" with entry type "move" and method "to" gives "moveto", cut to
                // "moveT" length 5 as "movet", which equals "movet" after ToLower, so it matches.
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower() && vars.isPaused)
                {
                    vars.isPaused = false;
                }
            }
        }
    }
	
	/// <summary>
	/// Uses the same filter as Resume(target, type) on this object, then recurses with
	/// includechildren true, so matching entries on all descendants are unpaused too.
	/// </summary>
	public static void Resume(GameObject target, string type,bool includechildren){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower() && vars.isPaused)
                {
                    vars.isPaused = false;
                }
            }
        }

		if(includechildren)
	    {
	        foreach (Transform child in target.transform){
                Resume(child.gameObject, type, true);
	        }
	    }
    }
	
	/// <summary>
	/// Pauses every recorded entry on target, including entries already paused. Before setting the
	/// flag it stores how much delay is left, so the remaining wait is kept across the pause.
	/// </summary>
	public static void Pause(GameObject target){
		ControlTweenAbstract control=target.GetComponent<ControlTweenAbstract>();

    	if(control!=null)
    	{
			foreach(SavedVariables vars in control.m_savedVariablesList)
			{
				if(vars.delay>0 && vars.firstTime && vars.delayStarted!=0f){
					// Keeps only the part of the delay that has not yet elapsed, so resuming does
					// not restart the full wait. Example: delay 2, delayStarted 10,
					// realtimeSinceStartup 10.5 gives a new delay of 1.5. This applies only while
					// firstTime is set, before the tween has run, and the delay is being timed.
					vars.delay=vars.delay-(Time.realtimeSinceStartup-vars.delayStarted);
					// With delayStarted cleared, a second Pause before the delay restarts skips
					// the subtraction. The elapsed time is therefore never taken off twice.
					vars.delayStarted=0f;
				}
				
	        	vars.isPaused=true;
			}
		}
    }
	
	/// <summary>
	/// Pauses target itself, then recurses into each child with includechildren true, covering
	/// every descendant.
	/// </summary>
	public static void Pause(GameObject target,bool includechildren){
		Pause(target);

        if (includechildren)
        {
			foreach (Transform child in target.transform){
				Pause(child.gameObject,true);
			}
		}
    }
	
	/// <summary>
	/// The delay bookkeeping runs only on entries whose key matches. Entries that do not match keep
	/// their delay and pause state unchanged.
	/// </summary>
	public static void Pause(GameObject target, string type){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower())
                {
                    if (vars.delay > 0 && vars.firstTime && vars.delayStarted != 0f)
                    {
                        vars.delay = vars.delay - (Time.realtimeSinceStartup - vars.delayStarted);
                        vars.delayStarted = 0f;
                    }

                    vars.isPaused = true;
                }
            }
        }
	}
	
	/// <summary>
	/// The same matching and delay handling as Pause(target, type), applied to target and then,
	/// when includechildren is true, to every descendant.
	/// </summary>
	public static void Pause(GameObject target, string type,bool includechildren){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower())
                {
                    if (vars.delay > 0 && vars.firstTime && vars.delayStarted != 0f)
                    {
                        vars.delay = vars.delay - (Time.realtimeSinceStartup - vars.delayStarted);
                        vars.delayStarted = 0f;
                    }

                    vars.isPaused = true;
                }
            }
        }
        if (includechildren)
        {
            foreach (Transform child in target.transform){
                Pause(child.gameObject, type, true);
            }
        }
	}
	
	/// <summary>
	/// Returns the size of target's own list, or 0 when it has no ControlTweenAbstract. Children
	/// are not counted. Entries marked terminate still count because they stay in the list.
	/// </summary>
	public static int Count(GameObject target){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
            return control.m_savedVariablesList.Count;
		else
			return 0;
    }
	
	/// <summary>
	/// Counts entries whose type + method starts with type, ignoring case.
	/// </summary>
	public static int Count(GameObject target, string type){
		// An empty type matches every entry, so the total then equals Count(target).
		int total=0;
		
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower())
                {
                    total++;
                }
            }
        }

		return total;
    }
	
	/// <summary>
	/// Hands the whole stop to DestroyAllTweens. The list and the entries' flags are left as they
	/// are here, and the base hook does nothing.
	/// </summary>
	public static void Stop(GameObject target){
    	ControlTweenAbstract control=target.GetComponent<ControlTweenAbstract>();

    	if(control!=null)
    		control.DestroyAllTweens();
    }	
	
	/// <summary>
	/// Stops target, then recurses into each child with includechildren true.
	/// </summary>
	public static void Stop(GameObject target,bool includechildren){
		Stop(target);
		
		if(includechildren)
		{
			foreach (Transform child in target.transform){
				Stop(child.gameObject,true);
			}
		}
	}	
	
	/// <summary>
	/// Matching entries are only flagged and stay in m_savedVariablesList, so Count and later Pause
	/// or Resume calls still see them.
	/// </summary>
	public static void Stop(GameObject target, string type){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower())
                {
                    vars.terminate = true;
                    // Runs for each matching entry, so a kinematic rigidbody is released when that
                    // entry's tween is stopped.
                    DisableKinematic(vars);
                }
            }
        }
    }
	
	/// <summary>
	/// Flags matching entries on target, then, when includechildren is true, repeats on every
	/// descendant through this same overload.
	/// </summary>
	public static void Stop(GameObject target, string type,bool includechildren){
        ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();

        if (control != null)
        {
            foreach (SavedVariables vars in control.m_savedVariablesList)
            {
                string typemethod = vars.type + vars.method;
                typemethod = typemethod.Substring(0, Mathf.Min(type.Length, typemethod.Length));

                if (typemethod.ToLower() == type.ToLower())
                {
                    vars.terminate = true;
                    DisableKinematic(vars);
                }
            }
        }
        if (includechildren)
        {
            foreach (Transform child in target.transform){
                Stop(child.gameObject, type, true);
            }
        }
	}
	
	/// <summary>
	/// Override point used by Stop(target). The base does nothing, so a subclass decides what
	/// stopping every tween means.
	/// </summary>
	protected virtual void DestroyAllTweens(){}
	
	/// <summary>
	/// Acts only when both the entry's kinematic flag and the rigidbody's isKinematic are true, and
	/// then clears both. Because &amp;&amp; short-circuits, an entry with kinematic false never
	/// dereferences target.
	/// </summary>
	public static void DisableKinematic(SavedVariables i_savedVar)
	{
		// When kinematic is true, target must be non-null and have a rigidbody, otherwise this
		// line throws.
		if(i_savedVar.kinematic && i_savedVar.target.rigidbody.isKinematic)
		{
			i_savedVar.kinematic=false;
			i_savedVar.target.rigidbody.isKinematic=false;
		}
	}
	
	/// <summary>
	/// Called after every starter once ValnorexTween has updated m_tweens. A subclass overrides it
	/// to turn the new tween into a SavedVariables entry.
	/// </summary>
	protected virtual void RegisterVariables(){}
	
	/// <summary>
	/// Empties the record list only. m_tweens is not touched, and tweens already running are not
	/// paused or stopped. Unity also calls a method with this name in the editor when the component
	/// is added or reset.
	/// </summary>
	public void Reset(){
		m_savedVariablesList.Clear();
	}
	
	/// <summary>
	/// Stops every coroutine started on this behaviour when it is destroyed. A subclass that
	/// overrides this should call the base to keep that.
	/// </summary>
	protected virtual void OnDestroy()
{
		StopAllCoroutines();
}
}
