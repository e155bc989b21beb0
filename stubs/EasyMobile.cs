// Stand-in for the Easy Mobile plug-in: no game service or share sheet here, so it prints what it is given.
using System;
using UnityEngine;

namespace EasyMobile;

public static class GameServices
{
	public static bool IsInitialized() => true;

	public static void ReportScore(long score, string leaderboardName) => Console.WriteLine($"Leaderboard {leaderboardName}: {score}");
}

public static class Sharing
{
	public static Texture2D CaptureScreenshot() => new Texture2D();

	public static void ShareTexture2D(Texture2D texture, string filename, string message, string subject) => Console.WriteLine($"Share {filename}: {message}");
}
