/*
 * A static game clock that restarts from zero when the component starts and adds FixedUpdate time
 * while running. Pause, Resume and Reset change this shared state for every caller, and ToTimeSpan
 * reports the total.
 */
using UnityEngine;
using System;

[AddComponentMenu("Gameplay/Game Timer")]
public class GameTimer : MonoBehaviour
{
	private static float timer;
	private static bool running;
	
	private static bool visible = true;
	public static bool Visible
	{
		get { return visible; }
		set { visible = value; }
	}
	
	public static float TotalSeconds
	{
		get { return timer; }
	}
	
	public static bool IsRunning
	{
		get { return running; }
	}
	
	void Start()
	{
		Utility.EnsureOneInstance<GameTimer>();
		
		running = true;
		// Starting the component restarts the clock even if it had been paused.
		timer = 0;
	}
	
	void FixedUpdate()
	{
		if(running)
		{
			timer += Time.deltaTime;
		}
	}
	
	public static void Pause()
	{
		running = false;
	}
	
	public static void Resume()
	{
		running = true;
	}
	
	public static void Reset()
	{
		timer = 0;
		running = true;
	}
	
	public static TimeSpan ToTimeSpan()
	{
		return TimeSpan.FromSeconds(timer);
	}
}
