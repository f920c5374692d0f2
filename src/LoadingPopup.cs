/*
 * Popup that switches from its intro to state 2 right after the base intro update and destroys
 * itself on entering the out state.
 */
using UnityEngine;

public class LoadingPopup : BasePopup
{
    public static string m_CLOSE_LOADING_POPUP = "m_CLOSE_LOADING_POPUP";

    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();

        // State 2 is set after the base call, so the base intro update still runs once first.
        m_ScreenStateMachine.SetState(2);
    }

    protected override void StateOutEnter()
    {
        base.StateOutEnter();

        Destroy(gameObject);
    }

    private void ClosePopup()
    {
        m_ScreenStateMachine.SetState(STATE_OUT);
    }
}
