// Stand-in for the Timer library: Register calls onComplete every duration seconds of engine time until Cancel().
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
	private float duration;
	private float next;
	private Action onComplete;

	public static Timer Register(float duration, Action onComplete)
	{
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		timer.duration = duration;
		timer.next = Time.timeSinceLevelLoad + duration;
		timer.onComplete = onComplete;
		return timer;
	}

	public void Cancel()
	{
		Destroy(gameObject);
	}

	void FixedUpdate()
	{
		if (Time.timeSinceLevelLoad >= next)
		{
			next += duration;
			onComplete();
		}
	}
}
