using UnityEngine;

public class GameTimer
{
	private float startTime;
	private float elapsedTime;
	private float pauseStartTime;
	private float pauseTotalTime;
	private bool isPaused;
	
	// To be used only for the timer's text.
	private int minutes, seconds, fraction;
	
	/// <summary>
	/// Constructor for the GameTimer.
	/// </summary>
	public GameTimer()
	{
		// -1 means not started, and until then UpdateTimer leaves elapsedTime at 0.
		startTime = -1.0f;
		pauseStartTime = 0.0f;
		pauseTotalTime = 0.0f;
		isPaused = false;
	}
	
	/// <summary>
	/// Starts/Restarts the timer
	/// </summary>
	public void StartTimer()
	{
		// Uses scaled game time.
		startTime = Time.time;
		pauseStartTime = 0.0f;
		pauseTotalTime = 0.0f;
		isPaused = false;
	}

	/// <summary>
	/// Pauses the timer (if not already paused).
	/// </summary>
	public void Pause()
	{
		if (!isPaused)
		{
			isPaused = true;
			pauseStartTime = Time.time;
		}
	}
	
	/// <summary>
	/// Unpauses the timer (if it is indeed paused).
	/// </summary>
	public void Unpause()
	{
		if (isPaused)
		{
			isPaused = false;
			// The finished pause joins the total subtracted from the elapsed time.
			pauseTotalTime += Time.time - pauseStartTime;
		}
	}
	
	/// <summary>
	/// Updates the timer.
	/// </summary>
	public void UpdateTimer()
	{
		// Elapsed time changes only when this is called; a pause still going on counts too.
		if (startTime != -1.0f)
		{
			elapsedTime = Time.time - startTime - pauseTotalTime - (isPaused ? Time.time - pauseStartTime : 0f);
		}
	}
    
	/// <summary>
	/// Returns the elapsed time as a formatted string (Minutes:Second:MiliSeconds)
	/// </summary>
	public string GetElapsedTimeAsString(string format="{0:00}:{1:00}:{2:000}")
	{
        // 125.4567 s gives 2, 5 and 456, shown as "02:05:456".
        minutes = ((int)elapsedTime) / 60;
		seconds = ((int)elapsedTime) % 60;
		fraction = ((int)(elapsedTime * 1000)) % 1000;
        
		return string.Format(format, minutes, seconds, fraction);
	}
	
	/// <summary>
	/// Returns the elapsed time as seconds.
	/// </summary>	
	public float GetElapsedTime()
	{
		return elapsedTime;
	}
}
