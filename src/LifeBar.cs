/*
 * Shows player health on two progress bars. On a drop the main bar jumps to the new value, while
 * the secondary bar, tinted red on loss and green on gain, eases to it over 0.8 seconds in
 * Updater. HealthChanged restarts that animation; HealthReg moves the main bar at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeBar : MonoBehaviour
{
#region --------------------- MEMBERS ---------------------
    public UIProgressBar m_MainBar;
    public UIProgressBar m_SecondaryBar;
    public Color m_OnDiminishing = Color.red;
    public Color m_OnIncreasing = Color.green;
    public MeshRenderer m_Backgroundrenderer;

    float m_MaxValue;
    float m_ValueToReach;
    bool m_IsUpdating;
    
    public bool IsUpdating
    {
        get { return m_IsUpdating; }
    }
#endregion

#region --------------------- MONOBEHAVIOUR FUNCTIONS ---------------------
    void Start()
    {
        // Max starts at 1, so incoming health values are used as already normalized until
        // SetBaseValues is called again.
        SetBaseValues(1.0f);
        m_MainBar.Value = CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;
        m_SecondaryBar.Value = CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp;

        PlayerCharacter.HealthChanged += StartGUIUpdate;
        PlayerCharacter.HealthReg += Regen;
    }

    void OnDestroy()
    {
        PlayerCharacter.HealthChanged -= StartGUIUpdate;
        PlayerCharacter.HealthReg -= Regen;

        if (m_IsUpdating)
            StopCoroutine("Updater");

        m_MainBar = null;
        m_SecondaryBar = null;
        m_Backgroundrenderer = null;
    }
#endregion

#region --------------------- PUBLIC FUNCTIONS ---------------------
    public void SetActive(bool i_Active)
    {
        m_MainBar.gameObject.SetActive(i_Active);
        m_SecondaryBar.gameObject.SetActive(i_Active);
        if (m_Backgroundrenderer != null)
           m_Backgroundrenderer.gameObject.SetActive(i_Active);
    }

    public void SetBaseValues(float i_MaxValue)
    {
        m_ValueToReach = m_MaxValue = i_MaxValue;
        m_MainBar.Value = m_SecondaryBar.Value = i_MaxValue;
    }

    public void StartGUIUpdate(float i_Value)
    {
        // Stopping any running Updater before starting a new one keeps a single coroutine writing
        // to the bars.
        m_ValueToReach = i_Value;

        if (m_IsUpdating)
            StopCoroutine("Updater");

        StartCoroutine("Updater");
    }

    public void Regen(float i_Value)
    {
        m_ValueToReach = i_Value;
        m_MainBar.Value = m_ValueToReach / m_MaxValue;
        
        if (!m_IsUpdating)
        {
            m_SecondaryBar.Value = m_ValueToReach / m_MaxValue;
        }
    }

    public void UpdateValueWith(float i_Value)
    {
        // Moves only the target, clamped to 0..max, and leaves the bars alone; for example, target
        // 0.9 plus 0.3 with max 1 gives 1.
        m_ValueToReach = Mathf.Clamp(m_ValueToReach + i_Value, 0.0f, m_MaxValue);
    }
#endregion

#region --------------------- PRIVATE FUNCTIONS ---------------------

    private IEnumerator Updater()
    {
        m_IsUpdating = true;

        // A drop shows at once on the main bar and leaves the secondary bar behind as the red lost
        // part; on a rise the main bar waits until the animation ends.
        if (m_ValueToReach / m_MaxValue < m_MainBar.Value)
        {
            m_MainBar.Value = m_ValueToReach / m_MaxValue;
            m_SecondaryBar.Color = m_OnDiminishing;
        }
        else
        {
            m_SecondaryBar.Color = m_OnIncreasing;
        }

        float percent = 0.0F;
        float timer = 0.0F;
        var begin = m_SecondaryBar.Value;
        var end = m_ValueToReach / m_MaxValue;
        while (percent < 1.0F)
        {
            m_SecondaryBar.Value = Mathf.Lerp(begin, end, percent);
            timer += Time.deltaTime;
            // Progress over 0.8 seconds; for example, after 0.4 s the bar is halfway from begin to
            // end.
            percent = timer / 0.8F;
            yield return 0;
        }
        // The loop exits before drawing percent 1, so the exact end value is set here.
        m_SecondaryBar.Value = end;

        if (m_MainBar.Value != m_SecondaryBar.Value)
            m_MainBar.Value = m_SecondaryBar.Value;

        m_IsUpdating = false;
    }
#endregion
}
