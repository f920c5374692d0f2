/// <summary>
/// A popup run by a screen state machine: it starts in the intro state (1), then is shown (2), then goes
/// out (3). Subclasses move between the states and override the intro's Update and the out state's Enter
/// and Update; the shown state does nothing.
/// </summary>
public class BasePopup : AbstractPopup
{
    protected const int STATE_INTRO = 1;
    protected const int STATE_OUT = 3;

    protected ScreenStateMachine m_ScreenStateMachine;

    protected virtual void Awake()
    {
        m_ScreenStateMachine = new ScreenStateMachine();
        m_ScreenStateMachine.AddState(STATE_INTRO, null, StateIntroUpdate);
        m_ScreenStateMachine.AddState(STATE_OUT, StateOutEnter, StateOutUpdate);
    }

    protected virtual void Start()
    {
        m_ScreenStateMachine.SetState(STATE_INTRO);
    }

    protected virtual void Update()
    {
        m_ScreenStateMachine.Update();
    }

    protected virtual void StateIntroUpdate()
    {
    }

    protected virtual void StateOutEnter()
    {
    }

    protected virtual void StateOutUpdate()
    {
    }
}
