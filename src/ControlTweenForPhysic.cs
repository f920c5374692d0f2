/*
 * Runs saved tween states on the physics step: while tweening is active, each FixedUpdate starts
 * pending tweens once their delays pass, advances running ones, and applies look-at updates to
 * move, shake and punch tweens. Finished or terminated entries are collected during each pass and
 * removed afterward, and an empty list switches the loop off. Registrations arriving mid-pass are
 * cloned and deferred one frame by a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class is used to control all the function to make the PhysicTween works.
/// </summary>
public class ControlTweenForPhysic : ControlTweenAbstract
{
    /// <summary>
    /// True only while a single entry is being handled inside a loop; RegisterVariables checks it
    /// so m_savedVariablesList is not modified while it is being enumerated.
    /// </summary>
    private bool InProgress;
    /// <summary>
    /// Gates FixedUpdate; set when a tween is registered into an empty list and cleared once
    /// DoUpdateTweens leaves the list empty.
    /// </summary>
    private bool IsDoingTween;

    public ControlTweenForPhysic()
    {
    }

    void FixedUpdate()
    {
        if (IsDoingTween)
        {
            DoFirstTime();
            DoUpdateTweens();
            LookFunction();
        }
    }

    private void DoFirstTime()
    {
        SavedVariables tweenFirstTime;
        List<SavedVariables> savedVariablesDone = new List<SavedVariables>();
        foreach (SavedVariables savedVariables in m_savedVariablesList)
        {
            if (savedVariables.terminate)
            {
                savedVariablesDone.Add(savedVariables);
                continue;
            }
            InProgress = true;
            if (savedVariables.firstTime && !savedVariables.isPaused)
            {
                // Delay is measured in real time: the first pass records the start and later
                // passes skip the entry until delay seconds elapse, e.g. delay 0.5 recorded at
                // 10.0 waits until 10.5.
                if (savedVariables.delay > 0 && savedVariables.delayStarted == 0)
                {
                    savedVariables.delayStarted = Time.realtimeSinceStartup;
                    continue;
                }
                else if (savedVariables.delay > 0 && savedVariables.delay > Time.realtimeSinceStartup - savedVariables.delayStarted)
                    continue;

                tweenFirstTime = savedVariables;
                // A true result removes the entry instead of running it; false clears firstTime so
                // the start step happens only once.
                if (ValnorexTween.TweenStart(m_savedVariablesList, ref tweenFirstTime, savedVariablesDone))
                {
                    savedVariablesDone.Add(savedVariables);
                    continue;
                }
                else
                    savedVariables.firstTime = false;    
            }
            InProgress = false;
        }
        // Removal waits until after the loop because changing a List inside its foreach throws.
        InProgress = false;
        foreach (SavedVariables d in savedVariablesDone)
            m_savedVariablesList.Remove(d);
    }

    private void DoUpdateTweens()
    {
        List<SavedVariables> savedVariablesDone = new List<SavedVariables>();
        SavedVariables tweenUpdate;
        foreach (SavedVariables savedVariables in m_savedVariablesList)
        {
            if (savedVariables.terminate)
            {
                savedVariablesDone.Add(savedVariables);
                continue;
            }
            InProgress = true;
            tweenUpdate = savedVariables;
            if (savedVariables.isRunning && !savedVariables.isPaused)
            {
                // Forward tweens advance until percentage reaches 1, reversed ones until it
                // reaches 0; at that end a true TweenComplete result removes the entry, otherwise
                // it stays in the list.
                if (!savedVariables.reverse)
                {
                    if (savedVariables.percentage < 1)
                    {
                        ValnorexTween.TweenUpdate(ref tweenUpdate);
                    }
                    else
                        if (ValnorexTween.TweenComplete(ref tweenUpdate))
                        {
                            savedVariablesDone.Add(savedVariables);
                            continue;
                        }
                }
                else if (savedVariables.percentage > 0)
                {
                    ValnorexTween.TweenUpdate(ref tweenUpdate);
                }
                else
                    if (ValnorexTween.TweenComplete(ref tweenUpdate))
                    {
                        savedVariablesDone.Add(savedVariables);
                        continue;
                    }
            }
            InProgress = false;
        }
        InProgress = false;
        foreach (SavedVariables savedVariables in savedVariablesDone)
            m_savedVariablesList.Remove(savedVariables);
        if (m_savedVariablesList.Count == 0)
            IsDoingTween = false;
    }

    private void LookFunction()
    {
        foreach (SavedVariables savedVariables in m_savedVariablesList)
        {
            // Only running entries that carry a looktarget argument are considered.
            if (savedVariables.tweenArguments.Contains("looktarget") && savedVariables.isRunning)
            {
                if (savedVariables.type == "move" || savedVariables.type == "shake" || savedVariables.type == "punch")
                    ValnorexTween.LookUpdate(gameObject, savedVariables.tweenArguments);
            }
        }
    }

    /// <summary>
    /// Entries are only flagged, not removed; the next physics-step pass collects and removes them.
    /// </summary>
    protected override void DestroyAllTweens()
    {
        foreach (SavedVariables savedVariables in m_savedVariablesList)
        {
            savedVariables.terminate = true;
            DisableKinematic(savedVariables);
        }
    }

    protected override void RegisterVariables()
    {
        if (!InProgress)
        {
            if (m_savedVariablesList.Count == 0)
                IsDoingTween = true;
            ValnorexTween.RetrieveArgs(m_tweens, m_savedVariablesList);
        }
        else
        {
            // The clone snapshots m_tweens so later changes to it do not alter this deferred
            // registration.
            Hashtable h = (Hashtable)m_tweens.Clone();
            StartCoroutine("DelayedStart", h);
        }
    }

    IEnumerator DelayedStart(Hashtable h)
    {
        // Waiting one frame moves RetrieveArgs outside the loop that is currently enumerating the
        // list.
        yield return 0;
        if (m_savedVariablesList.Count == 0)
            IsDoingTween = true;
        ValnorexTween.RetrieveArgs(h, m_savedVariablesList);
    }
}
