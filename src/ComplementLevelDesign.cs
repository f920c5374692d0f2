/*
 * Scene singleton that holds the reward popup's skip delay and show time, set in the inspector;
 * any later copy destroys its own GameObject.
 */
using UnityEngine;

public class ComplementLevelDesign : MonoBehaviour
{
#region --------------------- MEMBERS ---------------------

    static ComplementLevelDesign m_Instance;

    public float m_RewardPopup_TimeBeforeSkip = 1.0f;
    public float m_RewardPopup_TimeShow = 3.0f;
#endregion

    public static ComplementLevelDesign Instance
    {
        get { return m_Instance; }
    }

#region --------------------- MONOBEHAVIOUR FUNCTIONS ---------------------
    void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves it in
        // place.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != this)
        {
            DestroyObject(gameObject);
        }
    }
#endregion
}
