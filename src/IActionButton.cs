/*
 * Buttons that expose their action info, test an input event against themselves, and invoke every
 * method tied to a pointer event.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IActionButton
{
    List<UIActionInfo> GetActionInfo();
    bool EventMatchWithButton( POINTER_INFO.INPUT_EVENT aEvent );
    void InvokeAllMethodForEvent( POINTER_INFO i_ptr );
}
