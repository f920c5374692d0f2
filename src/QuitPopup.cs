/*
 * Popup that leaves its intro for state 2, closes on No and, on Yes, saves all profile files and
 * then quits the application.
 */
using UnityEngine;

public class QuitPopup : BasePopup
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void StateIntroUpdate()
    {
        // Unlike the other popups, this intro update skips the base call.
        m_ScreenStateMachine.SetState(2);
    }

    protected override void StateOutUpdate()
    {
        // Destroys the object on the out-state update rather than on entering that state.
        Destroy(gameObject);
    }

    public void ButtonNoOnTap()
    {
        m_ScreenStateMachine.SetState(STATE_OUT);
    }

    public void ButtonYesOnTap()
    {
        // Saving comes first so profile data is written before the application exits.
        ProfileManager.Instance.SaveAllFiles();
        Application.Quit();
    }
}
