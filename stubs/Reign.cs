// Stand-in for the Reign plug-in's leaderboard and billing services (not rebuilt here). ScoreManager keeps
// the scores of the leaderboards it was given, by ID, and shows them; billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reign
{
	public enum ScoreAPIs { GooglePlay }

	public class LeaderboardDesc
	{
		public string ID;
		public string Desc;
		public int Android_Scoreoid_ID;
		public string Android_GooglePlay_ID;
	}

	public class ScoreDesc
	{
		public ScoreAPIs Android_ScoreAPI;
		public LeaderboardDesc[] Android_GooglePlay_LeaderboardDescs;
	}

	public static class ScoreManager
	{
		static Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();

		public static bool IsAuthenticated { get; private set; }

		// Pages show at once, so none is ever still open.
		public static bool PerformingGUIOperation
		{
			get { return false; }
		}

		// Sets the service up anew, with an empty board for each leaderboard it is given; a sign-in lasts
		// for the process, as on a device.
		public static void Init (ScoreDesc desc, Action<bool, string> createdCallback)
		{
			scores = desc.Android_GooglePlay_LeaderboardDescs.ToDictionary(leaderboard => leaderboard.ID, leaderboard => new List<int>());
			createdCallback(true, null);
		}

		public static void Authenticate (Action<bool, string> callback)
		{
			IsAuthenticated = true;
			callback(true, null);
		}

		public static void ReportScore (string leaderboardID, int score, Action<bool, string> callback)
		{
			if (!IsAuthenticated || !scores.ContainsKey(leaderboardID))
			{
				callback(false, "not signed in, or no leaderboard " + leaderboardID);
				return;
			}
			scores[leaderboardID].Add(score);
			callback(true, null);
		}

		public static void ShowNativeScoresPage (string leaderboardID, Action<bool, string> callback)
		{
			if (!IsAuthenticated || !scores.ContainsKey(leaderboardID))
			{
				callback(false, "not signed in, or no leaderboard " + leaderboardID);
				return;
			}
			Console.WriteLine("leaderboard " + leaderboardID + ": " + string.Join(", ", scores[leaderboardID].OrderByDescending(score => score)));
			callback(true, null);
		}
	}

	public enum InAppPurchaseAPIs { Android_v3Billing }

	public enum InAppPurchaseTypes { NonConsumable }

	public class InAppPurchaseID
	{
		public string ID;

		public InAppPurchaseID (string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id;
		}
	}

	public class InAppPurchaseDesc
	{
		public InAppPurchaseAPIs Android_InAppPurchaseAPI;
		public InAppPurchaseID[] Android_GooglePlay_InAppIDs;
	}

	public static class InAppPurchaseManager
	{
		internal static InAppPurchaseID[] products = new InAppPurchaseID[0];
		public static InAppPurchaseAPI MainInAppAPI = new InAppPurchaseAPI();

		public static void Init (InAppPurchaseDesc desc, Action<bool> createdCallback)
		{
			products = desc.Android_GooglePlay_InAppIDs ?? new InAppPurchaseID[0];
			Console.WriteLine("billing: products " + string.Join(", ", products.Select(product => product.ID)));
			createdCallback(true);
		}
	}

	// Billing: a purchase goes through only for a registered product that is paid, and this stand-in
	// answers unpaid.
	public class InAppPurchaseAPI
	{
		protected virtual bool paid (string inAppID)
		{
			return false;
		}

		public void Buy (string inAppID, Action<string, bool> purchasedCallback)
		{
			bool bought = InAppPurchaseManager.products.Any(product => product.ID == inAppID) && paid(inAppID);
			Console.WriteLine("billing: buy " + inAppID + (bought ? ": bought" : ": not bought"));
			purchasedCallback(inAppID, bought);
		}

		public void Restore (Action<string, bool> restoredCallback)
		{
			foreach (InAppPurchaseID product in InAppPurchaseManager.products)
			{
				bool bought = paid(product.ID);
				Console.WriteLine("billing: restore " + product.ID + (bought ? ": bought" : ": not bought"));
				restoredCallback(product.ID, bought);
			}
		}
	}
}
