/*
 * Connects to one Google Play leaderboard on Android through Reign's ScoreManager. signIn fills
 * the shared static descriptors, initializes the manager, and starts authentication only when the
 * player is not already authenticated. The authenticated flag, set there or by
 * authenticateCallback, gates showLeaderboard and postScore, which otherwise return silently. The
 * other callbacks only log their outcome.
 */
using UnityEngine;
using Reign;

public class GameServices : MonoBehaviour 
{
	private static string leaderBoardId = "YOUR_LEADERBOARD_ID";
	private bool authenticated;

	private static LeaderboardDesc[] leaderboards = new LeaderboardDesc[1];
	private static LeaderboardDesc leaderboard = new LeaderboardDesc();
	private static ScoreDesc desc = new ScoreDesc();

	void Start ()
	{
	}
 
	private static void init()
	{
		// Each signIn calls this again, rewriting the same objects with the same values.
		leaderboards[0] = leaderboard;
		leaderboard.ID = "LeaderBoard";
		leaderboard.Desc = "LeaderBoard desc";
		leaderboard.Android_Scoreoid_ID = 0;
		leaderboard.Android_GooglePlay_ID = leaderBoardId;

		desc.Android_ScoreAPI = ScoreAPIs.GooglePlay;
		desc.Android_GooglePlay_LeaderboardDescs = leaderboards;
	}

	public void signIn ()
	{		
		init();
		ScoreManager.Init(desc, createdCallback);

		authenticated = ScoreManager.IsAuthenticated;
		if (authenticated)
			return;
		
		ScoreManager.Authenticate(authenticateCallback);
	}
 
	public void showLeaderboard ()
	{
		if (!authenticated)
			return;

		// Skips the request while a native score UI operation is still running.
		if (ScoreManager.PerformingGUIOperation)
			return;

		// This ID must match leaderboard.ID set in init.
		ScoreManager.ShowNativeScoresPage("LeaderBoard", showNativePageCallback);
	}

	public void postScore (int score)
	{
		if (!authenticated)
			return;
		
		ScoreManager.ReportScore("LeaderBoard", score, reportScoreCallback);
	}
 
	private void createdCallback(bool success, string errorMessage)
	{ }
 
	private void authenticateCallback(bool succeeded, string errorMessage)
	{
		Debug.Log("Authenticated: " + succeeded);
		if (succeeded)
			authenticated = true;
	}

	private static void reportScoreCallback(bool succeeded, string errorMessage)
	{
		Debug.Log("Report Score Done: " + succeeded);
	}

	private static void showNativePageCallback(bool succeeded, string errorMessage)
	{
		Debug.Log("Show Native Page: " + succeeded); 
	}
}
