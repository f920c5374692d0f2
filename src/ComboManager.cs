/*
 * Counts hits in a running combo and resets the count to zero once more than one second passes
 * without a hit. Every assignment of the count is announced to subscribers of the static
 * ComboCountChanged event.
 */
using UnityEngine;

public class ComboManager : BaseManager
{
    private int mComboCount;
    private float mComboTimer;
    /// <summary>
    /// Static, so subscriptions are shared rather than tied to one manager instance.
    /// </summary>
    private static event Callback<int> m_CallBackComboCountChanged;
    private static ComboManager mInstance;

    public static ComboManager Instance
    { get { return mInstance; } }

    public static event Callback<int> ComboCountChanged
    {
        add { m_CallBackComboCountChanged += value; }
        remove { m_CallBackComboCountChanged -= value; }
    }

    public int ComboCount
    {
        get { return mComboCount; }
        set 
        { 
            mComboCount = value;
            // Raised on every assignment, even when the value does not change, such as setting
            // zero again.
            if (m_CallBackComboCountChanged != null)
            {
                m_CallBackComboCountChanged(mComboCount);
            }
                
        }
    }

    protected override void Awake()
    {
        if (mInstance == null)
        { mInstance = this; }
        else if (mInstance != null && mInstance != this)
            Object.Destroy(this);
        base.Awake();
    }

    void Start()
    {
        ComboCount = 0;
    }

    void Update()
    {
        // The timer only runs while a combo is active; OnHit resets it, so the combo ends just
        // over a second after the last hit.
        if (mComboCount <= 0)
            return;
        mComboTimer += Time.deltaTime;
        if (mComboTimer > 1f)
        {
            ComboCount = 0;
        }
    }

    public void OnHit()
    {
        mComboTimer = 0f;
        ComboCount += 1;
    }
}
