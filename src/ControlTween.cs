using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This is the manager class for pausing, stopping, resuming the tweens of an object in progress and making sure there only is a single coroutine running for the tweens at any point of time
/// </summary>
public class ControlTween : ControlTweenAbstract
{
    // Stores whether the tween from the iTween in progress has run it' full course or not. 
    // If it is in progress, the event will be placed in a temporary slot for later usage.
    private bool InProgress = false;


    // This is control loop for all the tweens that are stored in the Saved_Variables class.
    // That is, the tween is updated in a single coroutine instead of separate coroutine for each tween.
    IEnumerator TweenControlerUpdate()
    {
        // One loop per object drives every pending tween; it exits once the list is empty, and
        // RegisterVariables starts it again.
        while (true)
        {
            // Yielding first makes each pass run on a later frame than the registration that
            // started it.
            yield return 0; // Wait for some duration before continuing 

            // Sets the values for tweens that are initiated last. 
            DoFirstTime();
            if (!DoUpdateTweens()) 
            {
                yield break; 
            } // Tweens the object

            LookFunction(); // Makes the object look at another gameObject or look at path
        }
    }

    // Sets the values for tweens that are initiated last. 
    private void DoFirstTime()
    {
        SavedVariables l_SV;
        List<SavedVariables> l_Complete = new List<SavedVariables>();
        foreach (SavedVariables entry in m_savedVariablesList)
        {
            // Entries marked terminate are collected and removed after the loop, because the list
            // cannot be modified while it is being enumerated.
            if(entry.terminate)
            {
                l_Complete.Add(entry);
                continue;
            }
            InProgress = true;
            if (entry.firstTime && !entry.isPaused)
            {
                // delay support.
                if(entry.delay>0 && entry.delayStarted==0)
                {
                    // The first pass only records the start time, so a delay begins counting on
                    // the first frame the tween is seen. Real time is used, so time scale does not
                    // affect the delay.
                    entry.delayStarted=Time.realtimeSinceStartup;
                    continue;
                }
                else if(entry.delay>0 && entry.delay > Time.realtimeSinceStartup - entry.delayStarted)
                {
                    continue;
                }
                
                l_SV = entry;
                // Initializes the tweens and when complete, will remove them from the list.
				if (ValnorexTween.TweenStart(m_savedVariablesList, ref l_SV, l_Complete))
                {
                    l_Complete.Add(entry);
                    continue;
                }
                
                // Cleared only after a successful start, so a paused or delayed entry gets
                // initialized later.
                entry.firstTime = false;
            }

            // InProgress is true only while an entry is being handled; RegisterVariables reads it
            // to defer any registration that arrives mid-update.
            InProgress = false;
        }
        InProgress = false;

        foreach (SavedVariables entry in l_Complete)
            m_savedVariablesList.Remove(entry);
    }

    private bool DoUpdateTweens()
    {
        List<SavedVariables> l_Complete = new List<SavedVariables>();
        SavedVariables l_SV;
        foreach (SavedVariables entry in m_savedVariablesList)
        {
            if(entry.terminate)
            {
                l_Complete.Add(entry);
                continue;
            }
            InProgress = true;
            l_SV = entry;
            // Paused entries keep their percentage and resume where they stopped.
            if (entry.isRunning && !entry.isPaused)
            {
                if(!entry.reverse)
                {
                    // Forward tweens run until percentage reaches 1, reversed ones until it
                    // reaches 0; completion is checked only on the pass after the end is reached.
                    if(entry.percentage<1)
                    {
                        ValnorexTween.TweenUpdate(ref l_SV);
                    }
                    else if(ValnorexTween.TweenComplete(ref l_SV))
                    {
                        l_Complete.Add(entry);
                        continue;
                    }
                }
                else
                {
                    if(entry.percentage>0)
                    {
                        ValnorexTween.TweenUpdate(ref l_SV);
                    }
                    else if(ValnorexTween.TweenComplete(ref l_SV))
                    {
                        l_Complete.Add(entry);
                        continue;
                    }
                }
            }

            InProgress = false;
        }
        InProgress = false;

        foreach (SavedVariables entry in l_Complete)
            m_savedVariablesList.Remove(entry);

        // Returning false ends the coroutine, so an object with no tweens has no loop running.
        if (m_savedVariablesList.Count == 0)
        {
            return false;
        }
        return true;
    }

    // Takes care of where the object is going or where the path is but was in implemented in the form of iTween.
    private void LookFunction()
    {
        foreach (SavedVariables entry in m_savedVariablesList)
        {
            // Look-at is applied after the position update, so it uses this frame's new position.
            if (entry.tweenArguments.Contains("looktarget") && entry.isRunning)
            {
                if (entry.type == "move" || entry.type == "shake" || entry.type == "punch")
                {
                    ValnorexTween.LookUpdate(gameObject, entry.tweenArguments);
                }
            }
        }
    }

    protected override void DestroyAllTweens()
    {
        foreach (SavedVariables entry in m_savedVariablesList)
        {
            // Removal is deferred to the next pass of the update loop rather than done here, which
            // avoids changing the list during iteration.
            entry.terminate=true;
            DisableKinematic(entry);
        }
    }
    
    protected override void RegisterVariables()
    {
        if (!InProgress)
        {
            // Temp slot is empty - process the event.
            if (m_savedVariablesList.Count == 0)
            {
                // The loop starts only on the first tween, because a second loop would update
                // every entry twice per frame.
                StartCoroutine("TweenControlerUpdate");
            }
            ValnorexTween.RetrieveArgs(m_tweens, m_savedVariablesList);
        }
        else
        {
            // Temp slot is full - note the event and proceed.
            Hashtable tempsave = (Hashtable)m_tweens.Clone();
            StartCoroutine("DelayedStart", tempsave);
        }
    }


    IEnumerator DelayedStart(Hashtable h)
    {
        // Waiting a frame moves registration outside the current update pass; the empty check is
        // repeated because the loop may have ended in the meantime.
        yield return 0; // Wait for some duration before continuing 
        if (m_savedVariablesList.Count == 0)
        {
            StartCoroutine("TweenControlerUpdate");
        }
        ValnorexTween.RetrieveArgs(h, m_savedVariablesList);
    }
}
