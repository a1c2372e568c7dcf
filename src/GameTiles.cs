/*
 * Builds a vertical column of tiles and scrolls it upward with wraparound, giving an endless
 * backdrop. CreateTiles makes the GameObject, stores the tile height in ySize, and creates count
 * Tile children. resetTiles then lays them out from the top. Each moveTiles call shifts every tile
 * up by speed per second. Once a tile reaches 2*ySize, it is reset and moved below the others,
 * keeping its overshoot.
 */
using UnityEngine;

public class GameTiles : MonoBehaviour 
{
	private float ySize;
	private Tile[] tiles;

	public static GameTiles CreateTiles(int count, Material background, Material stair, Vector2 bgSize, Vector2 stairSize)
	{
		GameObject obj = new GameObject ("Tiles");
		GameTiles gameTiles = obj.AddComponent<GameTiles>();
		gameTiles.ySize = bgSize.y;
		gameTiles.createTiles (count, background, stair, bgSize, stairSize);
		return gameTiles;
	}

	private void createTiles (int count, Material background, Material stair, Vector2 bgSize, Vector2 stairSize)
	{
		tiles = new Tile[count];
		for (int i=0; i<count; i++)
		{
			tiles[i] = Tile.CreateTile(transform, background, stair, bgSize, stairSize);
		}
		resetTiles (true);
	}

	public void moveTiles (float speed)
	{
		for (int i=0; i<tiles.Length; i++)
		{
			tiles[i].transform.localPosition = new Vector3(0, tiles[i].transform.localPosition.y + Time.deltaTime*speed, 0);
			if (tiles[i].transform.localPosition.y >= this.ySize * 2)
			{
				float left = tiles[i].transform.localPosition.y - this.ySize*2;
				tiles[i].reset(false);
				// Example with 5 tiles and ySize 10: a tile at 21 has left 1 and lands at
				// -(3*10)+1 = -29.
				tiles[i].transform.localPosition = new Vector3(0 , -((tiles.Length-2)*this.ySize) + left , 0);
			}
		}
	}

	public void resetTiles (bool centerFirstStair = true)
	{
		for (int i=0; i<tiles.Length; i++)
		{
			// Tile 0 sits at +ySize and tile 1 at 0, with each later tile ySize lower.
			tiles[i].transform.localPosition = new Vector3(0, -((i-1)*this.ySize), 0);
			if (i == 0)
				tiles[i].reset(centerFirstStair);
			else
				tiles[i].reset(false);
		}
	}
}
