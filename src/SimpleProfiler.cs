using UnityEngine;
using System.Collections.Generic;

public class SimpleProfiler : MonoBehaviour {
	
	/// <summary>
	/// Stores all the times.
	/// </summary>
	private Dictionary<string, float> times = new Dictionary<string, float>();
	
	private Dictionary<string, float> startTimes = new Dictionary<string, float>();
	
	/// <summary>
	/// Store how many time the method was called
	/// </summary>
	private Dictionary<string, int> callTimes = new Dictionary<string, int>();
	
	
	private static SimpleProfiler instance;
	/// <summary>
	/// Gets the static SimpleProfiler instance. Singleton pattern. Big surprise.
	/// </summary>
	public static SimpleProfiler Instance {
		get {
			// Created on first access when no instance exists.
			if(instance == null)
			{
				GameObject go = new GameObject("SimpleProfiler");
				instance = go.AddComponent<SimpleProfiler>();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Marks the start of the profiling
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public void MarkStart(string name)
	{
		// realtimeSinceStartup ignores timeScale, so time spent while paused still counts.
		float timeStamp = Time.realtimeSinceStartup;
		
		if (!this.startTimes.ContainsKey(name))
		{
			this.startTimes.Add(name, 0);
		}
			
		// A second MarkStart before MarkEnd overwrites the first, and only the latest start is
		// measured.
		this.startTimes[name] = timeStamp;
	}
	
	/// <summary>
	/// Marks the end of the profiling
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public void MarkEnd(string name)
	{
		float timeStamp = Time.realtimeSinceStartup;
		
		// MarkEnd needs an earlier MarkStart with the same name; otherwise the dictionary lookup
		// throws.
		float start = this.startTimes[name];
	
		if (!this.times.ContainsKey(name))
		{
			this.times.Add(name, 0);
		}
		
		float t = this.times[name];
		t += (timeStamp - start);
		this.times[name] = t;
		
		if(!this.callTimes.ContainsKey(name))
		{
			this.callTimes.Add(name, 0);
		}
		
		int times = this.callTimes[name];
		times += 1;
		this.callTimes[name] = times;
	}
	
	/// <summary>
	/// Prints the log.
	/// </summary>
	public void Print()
	{
		foreach (string key in this.times.Keys)
		{
			float time = this.times[key];
			int timesCalled = this.callTimes[key];
			
			// Times are stored in seconds and printed in milliseconds. Example: 0.05 s over 10
			// calls prints 50ms overall and 5ms average.
			Debug.Log(key + " - OverallTime: " + (1000f * time) + "ms, Calls: " + timesCalled + ", Average: " + (1000f * (time/timesCalled)) +  "ms");
		}
	}
}
