using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Reign;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in holds the scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays out the scene as the example does and plays it through the scripts.
public class GameTests
{
	StringWriter output = new StringWriter();

	public GameTests ()
	{
		Console.SetOut(output);
		// The prefs file lasts between runs, so deleting it makes each test a first visit.
		PlayerPrefs.DeleteAll();
		Settings.fbShare = false;
		Settings.isInAppDone = false;
	}

	static Character character
	{
		// Host.clear empties the object list on each layout, so this is always the current round's
		// character.
		get { return Object.FindObjectsOfType<Character>()[0]; }
	}

	static Game start ()
	{
		// The one frame that follows makes every Start run before the test looks at the scene.
		Game game = Example.layOut(1);
		Example.run(1);
		return game;
	}

	static void playUntilDead ()
	{
		// The 20000-frame cap turns a round that never ends into a failed assertion instead of a
		// hang.
		for (int frame = 0; frame < 20000 && character.isAlive; frame++)
			Example.run(1);
		Assert.False(character.isAlive);
	}

	[Fact]
	public void dragsThatLineUpEachNextStairAreClimbed ()
	{
		start();
		for (int stairs = 2; stairs <= 6; stairs++)
		{
			Tile chosen = character._chosenTile;
			// The next tile is the highest one below the chosen tile. If the chosen stair is at x
			// 0.5 and the next one at -1.2, the drag is 1.7. The asserts check that only the next
			// stair moves and lines up to 4 decimal places.
			Tile next = Object.FindObjectsOfType<Tile>().Where(tile => tile.transform.position.y < chosen.transform.position.y)
				.OrderByDescending(tile => tile.transform.position.y).First();
			float chosenX = chosen.stair.transform.position.x;
			Example.drag(chosenX - next.stair.transform.position.x);
			Assert.Equal(chosenX, chosen.stair.transform.position.x);
			Assert.Equal(chosenX, next.stair.transform.position.x, 4);
			Example.run(57);
			Assert.Equal(stairs, character.count);
			Assert.Same(next, character._chosenTile);
			Assert.False(next.canMove);
		}
		Assert.Equal(2, character.lives);
	}

	[Fact]
	public void withoutInputTheCharacterFallsRespawnsAndDiesAndTheScoreReachesTheLeaderboard ()
	{
		start();
		Example.press("GameServices.signIn", null);
		int lives = character.lives;
		bool tilted = false;
		for (int frame = 0; frame < 20000 && character.isAlive; frame++)
		{
			Example.run(1);
			// This records whether the character ever turned past 45 degrees about z while
			// falling.
			tilted |= character.transform.localEulerAngles.z > 45;
			// Each change in lives must be a drop of exactly one, with a respawn above y 10.
			if (character.lives != lives)
			{
				Assert.Equal(lives - 1, character.lives);
				Assert.True(character.respawned);
				Assert.True(character.transform.position.y > 10);
				lives = character.lives;
			}
		}
		Assert.False(character.isAlive);
		Assert.Equal(0, lives);
		Assert.True(tilted);

		// Once the character is dead, the first tile's height must not change over 10 more frames.
		float stopped = Object.FindObjectsOfType<Tile>()[0].transform.position.y;
		Example.run(10);
		Assert.Equal(stopped, Object.FindObjectsOfType<Tile>()[0].transform.position.y);
		Example.press("GameServices.showLeaderboard", null);
		// The newline right after the count means the board lists this one score and nothing more.
		Assert.Contains("leaderboard LeaderBoard: " + character.count + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void bothFactoriesPutTheCharacterOnTheFirstStairAndUpdateChangesIt ()
	{
		start();
		// At the start, the first stair is the only tile that cannot move.
		Tile first = Object.FindObjectsOfType<Tile>().Single(tile => !tile.canMove);
		Assert.Same(first, character._chosenTile);
		Assert.Equal(first.stair.transform.position.x, character.transform.position.x);

		Character made = Character.CreateCharacter(new Material(), 1.5f, new Vector3(0, 2, -0.5f));
		Assert.Same(first, made._chosenTile);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), made.transform.localScale);
		Example.run(1);
		// The count stays at tilesCount, so the second factory built no tiles of its own.
		Assert.Equal(6, Object.FindObjectsOfType<Tile>().Length);

		Material sheet = new Material();
		// For a 5 by 4 sheet with scale 2 and 4 lives, the expected texture scale is (1/5, 1/4)
		// and the local scale is (2, 2, 1).
		made.update(new CharacterObject(sheet, null, 0, "Big", new Vector2(5, 4), new Vector2[] { new Vector2(0, 5) }, 10, 0.5f, 2,
			new Vector3(0, 2, -0.5f), 6, 4));
		Assert.Equal(4, made.lives);
		Assert.Equal(new Vector3(2, 2, 1), made.transform.localScale);
		Assert.Same(sheet, made.GetComponent<MeshRenderer>().material);
		Assert.Equal(new Vector2(1f / 5, 1f / 4), sheet.mainTextureScale);
	}

	static Vector2 frame (int index)
	{
		// This gives the offset of a frame on the 7-column, 9-row sheet, with rows counted from
		// the top. For index 14, the column is 0 and the y is 1/9 × (8 − 2) = 6/9.
		return new Vector2(1f / 7 * (index % 7), 1f / 9 * (8 - index / 7));
	}

	[Fact]
	public void aSpriteSheetShowsOneFrameAndWalksTheCurrentAnimation ()
	{
		Host.clear();
		Material sheet = new Material();
		SpriteManager sprite = new GameObject("Sprite").AddComponent<SpriteManager>();
		sprite.Init(sheet, new Vector2(7, 9), new Vector2[] { new Vector2(13, 47), new Vector2(0, 14) }, 0, 10);
		Assert.Equal(new Vector2(1f / 7, 1f / 9), sheet.mainTextureScale);

		var shown = new System.Collections.Generic.List<Vector2> { sheet.mainTextureOffset };
		// Only changes of offset are kept. The loop stops after 36 offsets or 600 frames.
		for (int i = 0; i < 600 && shown.Count < 36; i++)
		{
			Host.runFrame();
			sprite.animate();
			if (!shown.Last().Equals(sheet.mainTextureOffset))
				shown.Add(sheet.mainTextureOffset);
		}
		Assert.Equal(Enumerable.Range(14, 33).Append(13).Append(14).Select(frame), shown.Skip(1));

		sprite.changeAnimationState(1);
		// With two animations given, asking for state 2 after state 1 leaves the state at 1.
		sprite.changeAnimationState(2);
		Assert.Equal(1, sprite.state);
		for (int i = 0; i < 6; i++)
		{
			Host.runFrame();
			sprite.animate();
		}
		Assert.Equal(frame(1), sheet.mainTextureOffset);

		sprite.randomize();
		// The offset must be one of the 63 frames of the 7 by 9 sheet.
		Assert.Contains(sheet.mainTextureOffset, Enumerable.Range(0, 63).Select(frame));
	}

	[Fact]
	public void eachTileRendererShowsOneFrameOfItsOwnCopyOfTheSheet ()
	{
		Game game = start();
		foreach (Tile tile in Object.FindObjectsOfType<Tile>())
		{
			Assert.Equal(new Vector2(1, 1f / 9), tile.bg.GetComponent<MeshRenderer>().material.mainTextureScale);
			Assert.Equal(new Vector2(1f / 5, 1), tile.stair.GetComponent<MeshRenderer>().material.mainTextureScale);
		}
		// The shared materials keep scale (1, 1), so each renderer changed its own copy.
		Assert.Equal(new Vector2(1, 1), game.background.mainTextureScale);
		Assert.Equal(new Vector2(1, 1), game.stair.mainTextureScale);
	}

	[Fact]
	public void volumeZeroMutesAndShowsTheSoundObjectAndOtherwiseHidesIt ()
	{
		Example.layOut(0);
		Example.run(1);
		Assert.Equal(0, AudioListener.volume);
		Assert.Single(Object.FindObjectsOfType<CameraSound>());
		Assert.Same(DontDestroy.instance, DontDestroy.instance);
		Assert.Single(Object.FindObjectsOfType<DontDestroy>());

		// A second layout at volume 1 clears the scene, and no active CameraSound is left.
		start();
		Assert.Equal(1, AudioListener.volume);
		Assert.Empty(Object.FindObjectsOfType<CameraSound>());
	}

	[Fact]
	public void visitsCountOncePerLaterDayAndTheThirdDaySetsTheFlag ()
	{
		start();
		Assert.Equal(1, PlayerPrefs.GetInt("consecutiveVisitsCounter"));
		Assert.Equal("false", PlayerPrefs.GetString("visitedThreeTimes"));

		// Setting the saved day to yesterday makes the next start count as a consecutive visit.
		PlayerPrefs.SetInt("day", DateTime.Now.Day - 1);
		start();
		Assert.Equal(2, PlayerPrefs.GetInt("consecutiveVisitsCounter"));
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("day"));
		// A second start on the same day must leave the counter at 2.
		start();
		Assert.Equal(2, PlayerPrefs.GetInt("consecutiveVisitsCounter"));
		Assert.Equal("false", PlayerPrefs.GetString("visitedThreeTimes"));

		PlayerPrefs.SetInt("day", DateTime.Now.Day - 1);
		start();
		Assert.Equal("true", PlayerPrefs.GetString("visitedThreeTimes"));
	}

	[Fact]
	public void sharingAfterARoundPostsItsStairsOnce ()
	{
		start();
		playUntilDead();
		Example.press("Game.share", null);
		Example.run(10);
		// The ten extra frames must not post the feed a second time.
		Assert.Single(Regex.Matches(output.ToString(), "feed: I Just Passed " + character.count + " Ladders"));
		Assert.Single(Regex.Matches(output.ToString(), "feed: "));
		Assert.Equal("true", PlayerPrefs.GetString("fbShare"));
		Assert.True(Settings.fbShare);
	}

	[Fact]
	public void likingThePageRequestsTheLikeAddress ()
	{
		start();
		Example.press("FacebookServices.likePage", null);
		Assert.Contains("WWW: http://www.facebook.com/plugins/like.php?href=https%3A%2F%2Fwww.facebook.com%2Fbrilenia", output.ToString());
	}

	[Fact]
	public void theLeaderboardTakesAndShowsScoresOnlyAfterSignIn ()
	{
		start();
		GameServices services = Object.FindObjectsOfType<GameServices>()[0];
		services.postScore(7);
		services.showLeaderboard();
		Assert.DoesNotContain("Report Score", output.ToString());
		Assert.DoesNotContain("leaderboard", output.ToString());

		services.signIn();
		services.postScore(7);
		services.postScore(3);
		services.showLeaderboard();
		Assert.Contains("leaderboard LeaderBoard: 7, 3", output.ToString());

		// After a reload the service is still signed in.
		start();
		services = Object.FindObjectsOfType<GameServices>()[0];
		services.signIn();
		services.postScore(5);
		services.showLeaderboard();
		Assert.Contains("leaderboard LeaderBoard: 5", output.ToString());
	}

	class PaidBilling : InAppPurchaseAPI
	{
		/// <summary>
		/// Every registered product reads as paid, so buys and restores go through.
		/// </summary>
		protected override bool paid (string inAppID)
		{
			return true;
		}
	}

	[Fact]
	public void buyAndRestoreStayUnpaidUnlessBillingAnswersPaid ()
	{
		start();
		Example.press("InAppPurchases.buyItem", null);
		Example.press("InAppPurchases.restoreItems", null);
		Assert.False(Settings.isInAppDone);

		// MainInAppAPI is static, so the finally block puts the unpaid billing back for the tests
		// that follow.
		InAppPurchaseManager.MainInAppAPI = new PaidBilling();
		try
		{
			Example.press("InAppPurchases.buyItem", null);
			Assert.True(Settings.isInAppDone);
			Settings.isInAppDone = false;
			Example.press("InAppPurchases.restoreItems", null);
			Assert.True(Settings.isInAppDone);
		}
		finally
		{
			InAppPurchaseManager.MainInAppAPI = new InAppPurchaseAPI();
		}
	}
}
