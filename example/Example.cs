// The engine's and the scene's part of a run: lays out the scene's objects with their inspector values,
// runs frames, and turns typed commands into mouse drags and button presses. One command a line:
//   frames N                       runs N frames
//   drag D                         presses the mouse, moves it by D, releases it (a frame each)
//   press Component.method [n]     calls that public method of the scene script, as a button would
// Start it with an optional camVolume (1 by default): dotnet run --project example [-- 0]
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Example
{
	static GameObject sound;
	static float mouseX;

	public static Game layOut (float camVolume)
	{
		Host.clear();
		mouseX = 0;
		new GameObject("Main Camera").AddComponent<Camera>();
		DontDestroy.instance.camVolume = camVolume;
		sound = new GameObject("Sound");
		sound.AddComponent<CameraSound>();

		GameObject scene = new GameObject("Game");
		Game game = scene.AddComponent<Game>();
		scene.AddComponent<GameServices>();
		scene.AddComponent<FacebookServices>();
		scene.AddComponent<InAppPurchases>();
		scene.AddComponent<ConsecutiveVisits>();
		scene.AddComponent<BuyChoose>();
		scene.AddComponent<QualityChecker>();
		game.background = new Material();
		game.stair = new Material();
		game.bgSize = new Vector2(4, 2);
		game.stairSize = new Vector2(1, 2);
		game.tilesCount = 6;
		game.speed = 2;
		game.characters = new CharacterObject[] {
			new CharacterObject(new Material(), null, 0, "Character", new Vector2(7, 9),
				new Vector2[] { new Vector2(13, 47), new Vector2(0, 14) }, 20, 0.5f, 1, new Vector3(0, 2, -0.5f), 6, 2)
		};
		return game;
	}

	public static void run (int frames)
	{
		for (int i = 0; i < frames; i++)
			Host.runFrame();
	}

	public static void drag (float distance)
	{
		Host.setMouse(new Vector3(mouseX, 0, 0), true);
		Host.runFrame();
		mouseX += distance;
		Host.setMouse(new Vector3(mouseX, 0, 0), true);
		Host.runFrame();
		Host.setMouse(new Vector3(mouseX, 0, 0), false);
		Host.runFrame();
	}

	public static void press (string button, string argument)
	{
		string[] names = button.Split('.');
		Type type = typeof(Game).Assembly.GetType(names[0]);
		MethodInfo method = type.GetMethod(names[names.Length - 1]);
		object[] arguments = argument == null ? null : new object[] { int.Parse(argument) };
		method.Invoke(Object.FindObjectsOfType(type)[0], arguments);
		Host.runFrame();
	}

	static void status ()
	{
		Character character = Object.FindObjectsOfType<Character>()[0];
		string[] stairs = Object.FindObjectsOfType<Tile>().OrderByDescending(tile => tile.transform.position.y)
			.Select(tile => tile.stair.transform.position.x.ToString("0.00")).ToArray();
		Console.WriteLine("frame " + Time.frameCount + ": stairs " + character.count + ", lives " + character.lives
			+ ", alive " + character.isAlive + ", character x " + character.transform.position.x.ToString("0.00")
			+ ", stairs x " + string.Join(" ", stairs));
	}

	public static void Main (string[] args)
	{
		layOut(args.Length > 0 ? float.Parse(args[0]) : 1);
		Host.runFrame();
		Console.WriteLine("sound: volume " + AudioListener.volume + ", sound object " + (sound.activeSelf ? "shown" : "hidden"));
		status();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words.Length == 2 && words[0] == "frames")
					run(int.Parse(words[1]));
				else if (words.Length == 2 && words[0] == "drag")
					drag(float.Parse(words[1]));
				else if (words.Length >= 2 && words[0] == "press")
					press(words[1], words.Length > 2 ? words[2] : null);
				else
					throw new FormatException();
			}
			catch (Exception exception) when (exception is FormatException || exception is NullReferenceException || exception is IndexOutOfRangeException)
			{
				Console.WriteLine("commands: frames N | drag D | press Component.method [n]");
				continue;
			}
			status();
		}
	}
}
