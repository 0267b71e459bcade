// Stand-in for the leaderboard service (Game Center / Play Games): keeps the scores and achievements it is sent and logs each; no network is used.
using System.Collections.Generic;
using UnityEngine;

public class GamecenterMgr
{
	public static readonly GamecenterMgr Instance = new GamecenterMgr();

	public readonly List<(string Id, long Score)> Scores = new List<(string Id, long Score)>();
	public readonly List<(string Id, double Percent)> Achievements = new List<(string Id, double Percent)>();

	public void ReportScore(string leaderboardId, long score)
	{
		Scores.Add((leaderboardId, score));
		Debug.Log("Leaderboard " + leaderboardId + " score " + score);
	}

	public void ReportAchievement(string id, double percent)
	{
		Achievements.Add((id, percent));
		Debug.Log("Achievement " + id + " " + percent + "%");
	}
}
