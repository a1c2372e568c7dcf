using UnityEngine;

/// <summary>
/// The start of a round: builds the tiles and the chosen character, then moves them every frame
/// until the character dies.
/// </summary>
public class Game : MonoBehaviour 
{
	public static bool allow;

	public Material background;
	public Material stair;
	public Vector2 bgSize;
	public Vector2 stairSize;
	public int tilesCount;
	public float speed;
	public CharacterObject[] characters;

	private GameTiles tiles;
	private Character character;

	void Start ()
	{
		// The Game that Character.CreateCharacter adds has no scene values and starts nothing.
		if (characters == null)
			return;

		tiles = GameTiles.CreateTiles(tilesCount, background, stair, bgSize, stairSize);
		character = Character.CreateCharacterWithParams(characters[Settings.choosenChar]);
		GetComponent<ConsecutiveVisits>().checkVisits();
	}

	void Update ()
	{
		if (character == null || !character.isAlive)
			return;

		tiles.moveTiles(speed);
		foreach (Tile tile in FindObjectsOfType<Tile>())
			tile.updatePosition();
		character.move();

		if (!character.isAlive)
			GetComponent<GameServices>().postScore(character.count);
	}

	public void share ()
	{
		GetComponent<FacebookServices>().initFb(character.count);
	}
}
