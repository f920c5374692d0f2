using System.Collections.Generic;

/// <summary>
/// Singal Bank is a central storage for all the signals used in the game.
/// The enum type should not have any linked values, example: public enum signal {signal_1 = 0, signal_2 = 5, signal_3 = 4}
/// </summary>
public class SignalBank<T> where T : struct
{
	/// <summary>
	/// Since Signals are boolean by nature, this value determines if the signal has been turned on if it's true else it's false
	/// </summary>
	private Dictionary<T, bool> m_Signals;
	
	/// <summary>
	/// The lock object used to prevent accessing the dictonary at the same time
	/// </summary>
	private object m_ThisLock = new object();
	
	/// <summary>
	/// Constructor
	/// </summary>
	public SignalBank()
	{
		m_Signals = new Dictionary<T, bool>();
	}
	
	/// <summary>
	/// Destructor
	/// </summary>
	~SignalBank()
	{
		m_Signals.Clear();
	}
	
	#region Public API
	
	/// <summary>
	/// Turn the given signal(s) on
	/// </summary>
	/// <returns>true if success</returns>
	public bool SetSignal(T i_Sig)
	{
		// Only registered signals can be turned on. An unregistered signal returns false and is
		// not added.
		lock(m_ThisLock)
		{
			bool result = false;
			
			if (m_Signals.ContainsKey(i_Sig))
			{
				m_Signals[i_Sig] = true;
				result = true;
			}
			return result;
		}
	}
	
	/// <summary>
	/// Consume (turns off) the given signal(s)
	/// </summary>
	/// <returns>true if all signals are true. will turn off ALL signals given.</returns>
	public bool ConsumeSignal(params T[] i_Sig)
	{
		lock(m_ThisLock)
		{
			bool result = true;
			
			foreach(T s in i_Sig)
			{
				// All or nothing: if any given signal is unregistered or off, none of them are
				// turned off and false is returned.
				result = result && ((m_Signals.ContainsKey(s)) && (m_Signals[s]));
			}
			
			if (result)
			{
				string allSig = string.Empty;
				foreach(T sig in i_Sig)
				{
					m_Signals[sig] = false;
					allSig += ", " + sig.ToString();
				}
				allSig = allSig.Remove(0,2);
			}
			return result;
		}
	}
	
	/// <summary>
	/// Check if the given signal is on (consume not ran)
	/// </summary>
	/// <returns>true if it is on</returns>
	public bool CheckSignal(T i_Sig)
	{
		lock(m_ThisLock)
		{
			return ((m_Signals.ContainsKey(i_Sig)) && (m_Signals[i_Sig]));
		}
	}
	
	/// <summary>
	/// The given event is registered inside the signal bank (once registered it can be toggled on from any controller)
	/// </summary>
	public void RegisterSignal(T i_Sig)
	{
		lock(m_ThisLock)
		{
			// Registering an existing signal keeps its current state, so a signal that is already
			// on stays on.
			if (!m_Signals.ContainsKey(i_Sig))
			{
				m_Signals[i_Sig] = false;
			}
		}
	}
	
	/// <summary>
	/// Unregister the signal from the signal bank
	/// </summary>
	public void UnregisterSignal(T i_Sig)
	{
		lock(m_ThisLock)
		{
			// Removing a signal that was never registered does nothing.
			m_Signals.Remove(i_Sig);
		}
	}
	
	/// <summary>
	/// Unregister all signalsin the entire bank.
	/// This might occur once a level has been finished, to clean up all existing events
	/// </summary>
	public void UnregisterAllSignals()
	{
		lock(m_ThisLock)
		{
			// Every signal must be registered again before SetSignal can turn it on.
			m_Signals.Clear();
		}
	}
	
	#endregion
}
