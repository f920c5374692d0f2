/*
 * Popup that skips from its intro to state 2; tapping cancel starts the out state, whose entry
 * destroys the object.
 */
using UnityEngine;

public class ShopSuccessPopup : BasePopup
{
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();

        m_ScreenStateMachine.SetState(2);
    }

    protected override void StateOutEnter()
    {
        base.StateOutEnter();

        Destroy(gameObject);
    }

    public void ButtonCancelOnTap()
    {
        // This is the only shown way out of state 2 here.
        m_ScreenStateMachine.SetState(STATE_OUT);
    }
}
