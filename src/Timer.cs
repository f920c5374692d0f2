using UnityEngine;

/// <summary>
/// A snapshot of zero means the timer is not running. The total is the paused buffer plus the span
/// since the snapshot.
/// </summary>
public class Timer
{
	/// <summary>
	/// The 'User' facing time count.
	/// </summary>
	public float elapsedTime
	{
		get
		{
			// For example, if it ran 2s and was paused, then restarted at Time.time 10, it reads 2
			// + (13 - 10) = 5 at Time.time 13.
			return timeBuffer + (isRunning() ? (Time.time - timeSnapshot) : 0);
		}
	}
	
	//Used to stack and serve the initial Time.time count of a timer that has begun
	private float timeSnapshot;
	
	//Used to keep track of the timer's count. This adds up the periods of time that the timer ran before being paused.
	private float timeBuffer;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Timer"/> class.
	/// </summary>
	public Timer(){}
	
	/// <summary>
	/// Start this instance's timer.
	/// </summary>
	public float start()
	{
		if(!isRunning())
		{
			// Starting a running timer keeps its first snapshot, so no counted time is lost.
			timeSnapshot = Time.time;
		}
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Start this instance's timer if the given parameter is active.
	/// </summary>
	/// <param name="activate"> If true, begin the timer. </param>
	public float start(bool activate)
	{
		if(activate && !isRunning())
		{
			timeSnapshot = Time.time;
		}
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Pause this instance's timer and acknowledge the elapsedTime before this pause.
	/// </summary>
	public float pause()
	{	
		// The buffer must be read before the snapshot is cleared, because elapsedTime uses the
		// snapshot. Pausing twice leaves the buffer unchanged.
		timeBuffer = elapsedTime;
		timeSnapshot = 0;
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Pause this instance's timer if the given parameter is active and acknowledge the elapsedTime before this pause.
	/// </summary>
	/// <param name="activate"> If true, relinquish the current time snap.</param>
	public float pause(bool activate)
	{
		if(activate)
		{		
			timeBuffer = elapsedTime;
			timeSnapshot = 0;
		}
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Stop this instance's timer and dispose of the elapsedTime values.
	/// </summary>
	public float stop()
	{
		timeBuffer = 0;
		timeSnapshot = 0;
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Stop this instance's timer if the given parameter is active and dispose of the elapsedTime values.
	/// </summary>
	/// <param name="activate"> If true, discard the buffer and snapshot.</param>
	public float stop(bool activate)
	{
		if(activate)
		{	
			timeBuffer = 0;
			timeSnapshot = 0;
		}
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Restart this instance's timer.
	/// </summary>
	public float restart()
	{
		// The buffer is cleared before the new snapshot, so counting restarts from zero.
		stop();
		start();
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Restart this instance's timer if the given parameter is active.
	/// </summary>
	/// <param name="activate"> If true, restart the timer.</param>
	public float restart(bool activate)
	{
		if(activate)
		{
			stop();
			start();
		}
		
		return elapsedTime;
	}
	
	/// <summary>
	/// Determines whether this instance's timer is running.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is running; otherwise, <c>false</c>.
	/// </returns>
	public bool isRunning()
	{
		return (timeSnapshot != 0);
	}
	
	/// <summary>
	/// Helper to alleviate lines of code used to start, check, and restart the timer at a given time
	/// </summary>
	/// <returns>
	/// Returns a value that changes every interval the timer restarts at
	/// </returns>
	/// <param name='time'>
	/// The predetermined interval to restart at
	/// </param>
	public bool loop(float time)
	{
		if(!isRunning())
		{
			start();
		}
		
		// With time 2, this returns true on the first call at or past 2s. Any overshoot is dropped
		// when it restarts.
		if(elapsedTime >= time)
		{
			restart();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Helper that will start the timer, and return true only once after a certain period of time         
	/// </summary>
	/// <returns>
	/// true only once
	/// </returns>
	/// <param name='time'>
	/// Time.
	/// </param>
	public bool once(float time)
	{
		// After firing, the timer is paused with elapsedTime at or above time. It stays at that
		// value, so this start is skipped and true is never returned again until stop or restart.
		if(elapsedTime == 0)
			start();
		
		if(isRunning() && elapsedTime >= time)
		{
			pause();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Helper to act as a comparative control that will start a timer while isActive is true, and will make returns true after the
	/// while the timer is set to, but only after isActive is false
	/// </summary>
	/// <returns>
	/// Value returns as true to indicate the cooldown and then changes to false to indicate the active state.
	/// </returns>
	/// <param name='activate'>
	/// If set to <c>true</c> the timer is set to run and the method will return false
	/// </param>
	/// <param name='time'>
	/// Time the timer will track before returning true. This value only affects the conditional to check for the timer and will not affect the stopping process.
	/// This will aid in the trigger of a condition during the cooldown phase and will not interupt an action.
	/// </param>
	public bool cooldown(bool activate, float time)
	{
		// While activate stays true, the timer keeps running and the later checks decide the
		// result.
		if(activate && !isRunning())
		{
			start();
			return false;
		}
		
		// The cooldown only ends once activate is false and time has passed. Stopping resets
		// elapsedTime to zero for the next activation.
		if(isRunning() && elapsedTime >= time && !activate)
		{
			stop();
			return true;
		}
		
		// True when idle (nothing elapsed) or past time. False while the count is between zero and
		// time.
		return ((elapsedTime <= 0) || (elapsedTime >= time));
	}
	
	/// <summary>
	/// Helper to mimic extend functionality found in sprites.
	/// A trigger begins the extend
	/// Every trigger that occurs under a certain time relative to the previous trigger will prolong the result.
	/// </summary>
	/// <returns>
	/// Value returns as true to indicate current activity.
	/// </returns>
	/// <param name='activate'>
	/// If set to <c>true</c> the timer is set to run and the method will return false
	/// </param>
	/// <param name='time'>
	/// Time the timer will track before returning true. This value only affects the conditional to check for the timer and will not affect the stopping process.
	/// This will aid in the trigger of a condition during the cooldown phase and will not interupt an action.
	/// </param>
	public bool extend(bool activate, float time)
	{
		if(activate)
		{
			// Each trigger restarts the count, so activity lasts time after the last trigger. With
			// time 1, triggers at 0 and 0.5 keep it active until 1.5.
			restart();
		}
		
		return ((activate == true) || (isRunning() && elapsedTime < time));
	}
}
