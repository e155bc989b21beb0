// Stand-in for the Unity3DRavenCS error-report client: it prints each message and its tags instead of sending them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity3DRavenCS;

public class Unity3DRavenCS
{
	public static Unity3DRavenCS instance = new Unity3DRavenCS();

	public void CaptureMessage(string message, LogType logType, Dictionary<string, string> tags)
	{
		Console.WriteLine($"Report {logType} {message} " + (tags != null ? string.Join(" ", tags) : ""));
	}
}
