/*
 * Builds a quad-based player that hops along Tile objects and falls when no tile is in reach. A
 * factory creates the GameObject with a SpriteManager and settings, then reset places it on the
 * first stationary tile. Each frame, move eases it toward the current tile; at that tile's end it
 * looks for a moving tile whose start is within jump distance and locks that tile as the new
 * current one. A missed jump clears the current tile, so updatePosition drops and spins the quad,
 * then either respawns it above a recorded high tile while lives remain or marks it dead.
 */
using UnityEngine;

public class Character : MonoBehaviour 
{
	private bool _isAlive;
	/// <summary>
	/// Set to 1 for the first stair in reset and raised by one per successful jump; exposed through
	/// count.
	/// </summary>
	private int _stairsCount;
	private int _jumpTime;
    private int _lives;
    /// <summary>
    /// Lives left in this run; refilled from _lives on reset and decremented after each respawn.
    /// </summary>
    public int _livesCount;
	/// <summary>
	/// Y target the falling character eases toward; getting within 0.5 of it ends the fall.
	/// </summary>
	private int _dropPos = -7;
	private float _jumpDistance;
	private Vector3 _position;
	private Vector3 _size;
    /// <summary>
    /// Set by respawn and cleared as soon as detectNextStair meets any moving tile.
    /// </summary>
    private bool _hasRespawned;
	public Tile _chosenTile;
    /// <summary>
    /// Respawn landing tile: the most recent moving tile at y 2 or above met during a
    /// detectNextStair scan.
    /// </summary>
    public Tile _nextTile;

	public GameObject character;
    public SpriteManager characterAnimator;

    //when first stair is reached first time
    //computation of correct jump required

    //at the end only last stair has to be calculated.
    //when next is null, means that we have reached the last stair.

	private static Game game;

    /// <summary>
    /// creates a character
    /// </summary>
    /// <param name="charMaterial"> material for char</param>
    /// <param name="size"> size of character</param>
    /// <param name="position"> position of character</param>
    /// <param name="jumpDistance"> jump distance</param>
    /// <param name="jumpTime"> jump time</param>
    /// <returns></returns>
	public static Character CreateCharacter(Material charMaterial, float size, Vector3 position, float jumpDistance=0.65f, int jumpTime=6)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);

        SpriteManager characterAnimator = go.AddComponent<SpriteManager>();

		Character character = go.AddComponent<Character>();
		// The Game component goes on the same object and is kept in the shared static field, which
		// each call overwrites.
		game = go.AddComponent<Game>();

		go.name = "Character";

		go.GetComponent<MeshRenderer>().material = charMaterial;

        // Tile detection here works on distances between transforms, so the quad's default
        // collider is removed.
        if (go.GetComponent<MeshCollider>() != null)
            GameObject.Destroy(go.GetComponent<MeshCollider>());

        characterAnimator.Init(charMaterial,
            new Vector2(7, 9),
            new Vector2[] { new Vector2(13, 47), new Vector2(0, 14) }, 0, 10);

		character.character = go;
        character.characterAnimator = characterAnimator;
		character._position = position;
		character._jumpDistance = jumpDistance;
		character._jumpTime = jumpTime;
		character._size = new Vector3(size, size, size);

		// _lives is not set on this path, so reset leaves zero lives and the first fall ends the
		// run.
		character.reset();

		return character;
	}

    /// <summary>
    /// amount of char extra lives
    /// </summary>
    public int lives
    {
        get
        {
            return _livesCount;
        }
    }
    /// <summary>
    /// if has respawned after falling
    /// </summary>
    public bool respawned
    {
        get
        {
            return _hasRespawned;
        }
    }
    /// <summary>
    /// creation of character with params
    /// </summary>
    /// <param name="param"> character object
    /// </param>
    /// <returns></returns>
    public static Character CreateCharacterWithParams(CharacterObject param)
    {
        // Same construction as CreateCharacter but without a Game component; material, motion
        // settings and lives all come from update.
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
        SpriteManager characterAnimator = go.AddComponent<SpriteManager>();
        Character character = go.AddComponent<Character>();

        go.name = param.name;

        if (go.GetComponent<MeshCollider>() != null)
            GameObject.Destroy(go.GetComponent<MeshCollider>());

        character.character = go;
        character.characterAnimator = characterAnimator;

        characterAnimator.Init(param.charMaterial, param.size, param.animations, 0, (int)param.speed);

        character.update(param);

        return character;
    }

    /// <summary>
    /// update character with params
    /// </summary>
    /// <param name="param"> Character Object</param>
    public void update(CharacterObject param)
    {
        // Reconfigures an existing character in place; it ends in reset, which also moves the
        // character back to the first stationary tile.
        characterAnimator.update(param.charMaterial, param.size, param.animations, 0, (int)param.speed);
        gameObject.GetComponent<MeshRenderer>().material = param.charMaterial;
        _position = param.pos;
        _jumpDistance = param.jumpDistance;
        // Truncated to int, e.g. 2.9 becomes 2; it scales the per-frame lerp in updatePosition.
        _jumpTime = (int)param.jumpTime;
        _lives = param.lives;
        _livesCount = _lives;
        // Width and height come from separate fields; depth stays 1 for the flat quad.
        _size = new Vector3(param.charSizeH, param.charSizeV, 1);

        reset();
    }

    /// <summary>
    /// total reset of all parameters
    /// </summary>
	public void reset()
	{
        // Run state is restored first; detectFirstStair must come last because it overrides the x
        // position set below.
        _hasRespawned = false;
		_isAlive = true;
		_stairsCount = 1;
		_livesCount = _lives;

		character.transform.localScale = _size;
		character.transform.localPosition = _position;
		character.transform.localEulerAngles = Vector3.zero;
		detectFirstStair();
	}

	public void detectFirstStair()
	{
		// Takes the first stationary tile in FindObjectsOfType order as the start; if no tile is
		// stationary, _chosenTile keeps its previous value.
		Tile[] tiles = GameObject.FindObjectsOfType<Tile>();

		if(tiles != null)
		{
			foreach(Tile t in tiles)
			{
				if(!t.canMove)
				{
					_chosenTile = t;
					// Only x follows the tile; y and z stay at the configured start position.
					character.transform.localPosition = new Vector3(t.transform.position.x, _position.y, _position.z);
					break;
				}
			}
		}
	}

    public bool detectNextStair()
    {
        // Only moving tiles are candidates; a tile becomes the next stair when the gap from the
        // current tile's end to its start is at most _jumpDistance, e.g. with 0.65 a gap of 0.6 is
        // taken and 0.7 is missed.
        Tile[] tiles = GameObject.FindObjectsOfType<Tile>();

        if (tiles != null)
        {
            foreach (Tile t in tiles)
            {

                if (t.canMove)
                {
                    _hasRespawned = false;
                    //end of game, only last stair is calculated
                    if (t.transform.position.y >= 2)
                    {
                        // Recorded before the reach check, so one tile can be both the respawn
                        // target and the tile jumped to.
                        _nextTile = t;
                    }
                    //first stair is jumped the first time with this if
                    if (_chosenTile && Vector3.Distance(_chosenTile.end.transform.position, t.start.transform.position) <= _jumpDistance)
                    {
                        _chosenTile = t;
                        // Locking the tile keeps it out of later scans for moving candidates.
                        _chosenTile.canMove = false;
                        _stairsCount++;
                        return true;
                    }
                }
            }
        }

        // Also returned when _chosenTile is null, because the reach check needs a current tile.
        return false;
    }

    /// <summary>
    /// updating distance
    /// </summary>
	public void updateDistance()
	{
		// Acts only within 0.5 of the current tile's end; a failed jump clears _chosenTile, which
		// makes the next updatePosition start the fall.
		if (Vector3.Distance(character.transform.position, _chosenTile.end.transform.position) <= .5f)
        {
            if (detectNextStair())
            {
                // State 1 holds until updatePosition finds the character within 0.2 of the new
                // stair's x.
                characterAnimator.changeAnimationState(1);
            }
            else
            {
                _chosenTile = null;
            }
		}
	}
    /// <summary>
    /// updating position, changing animation state
    /// and deciding when character is dying
    /// </summary>
    public void updatePosition()
    {

        if (_isAlive)
        {

            if (_chosenTile != null)
            {
                // The lerp factor deltaTime * _jumpTime is the fraction of the remaining gap
                // covered per frame, e.g. jumpTime 6 at 60 fps closes 10% each frame, so the
                // character eases in and never lands exactly.
                float chosenStairPos = _chosenTile.stair.transform.position.x;

                character.transform.localPosition = Vector3.Lerp(character.transform.localPosition,
                    new Vector3(chosenStairPos, _position.y, _position.z), Time.deltaTime * _jumpTime);

                if (characterAnimator.state == 1)
                {
                    // Only x is compared, since y and z are pinned to _position.
                    if (Vector3.Distance(new Vector3(character.transform.localPosition.x, 0, 0), new Vector3(chosenStairPos, 0, 0)) < 0.2f)
                    {
                        characterAnimator.changeAnimationState(0);
                    }
                }
            }
            else
            {
                // Falling: rotate toward 270 degrees on z and sink toward _dropPos, both eased by
                // deltaTime.
                character.transform.localEulerAngles = Vector3.Lerp(character.transform.localEulerAngles, new Vector3(0, 0, 270), Time.deltaTime);
                character.transform.localPosition = Vector3.Lerp(character.transform.localPosition, new Vector3(character.transform.localPosition.x, _dropPos, character.transform.localPosition.z), Time.deltaTime);

                // A threshold is needed because the lerp approaches _dropPos without ever reaching
                // it.
                if (Vector3.Distance(character.transform.position, new Vector3(character.transform.localPosition.x, _dropPos, character.transform.localPosition.z)) < 0.5f)
                {
                    // Lives are checked before the decrement, so with 2 lives the character
                    // respawns twice and dies on the third fall.
                    if (_livesCount <= 0)
                    {
                        _isAlive = false;
                    }
                    else
                    {
                        respawn();
                        _livesCount--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// respawn method
    /// </summary>
    public void respawn()
    {
        //check if nextTile is Null
        if (_nextTile == null)
        {
            // Fills _nextTile from a fresh scan; the scan may also advance _chosenTile, which is
            // overwritten just below.
            detectNextStair();
        }

        _hasRespawned = true;
        _chosenTile = _nextTile;
        _chosenTile.canMove = false;
        _nextTile = null;
        character.transform.localEulerAngles = Vector3.zero;
        // Placed 20 units above the tile at its start x, so updatePosition then eases it down onto
        // the stair.
        character.transform.localPosition = new Vector3(_chosenTile.start.transform.position.x, _chosenTile.transform.localPosition.y + 20f, _position.z);
   }
    /// <summary>
    /// Move method
    /// updates the position and, while the character stands on a tile,
    /// checks the distance to the next tile and animates the character.
    /// </summary>
	public void move()
	{
		// Position runs first, so a tile cleared by updateDistance turns into a fall on the next
		// frame.
		updatePosition();

        if (_chosenTile != null && _isAlive)
        {
            updateDistance();
            characterAnimator.animate();
            // Game.allow is cleared on every frame the character stands on a tile.
            Game.allow = false;
        }
	}

	public bool isAlive
	{
		get
		{
			return _isAlive;
		}
	}

	public int count
	{
		get
		{
			return _stairsCount;
		}
	}
}

/// <summary>
/// Serializable settings bundle read by CreateCharacterWithParams and update; apart from name,
/// which becomes the GameObject name, price and img are not read by Character.
/// </summary>
[System.Serializable]
public class CharacterObject
{
    public Vector3 pos;
    public Material charMaterial;
    public Texture2D img;
    public float price;
    public string name;

    public Vector2 size;
    public Vector2[] animations;
    public float speed;
    public float jumpDistance;
    public float jumpTime;
    public float charSizeH;
    public float charSizeV;
    public int lives;

    public CharacterObject(Material material=null, Texture2D charImg=null, float price=0, string name="",
        Vector2 siz=new Vector2(), Vector2[] anims=null, float speed=20, float jumpDistance=1, float charSize=1, Vector3 pos=new Vector3(),
        float jumpTime=1, int lives=0)
    {
        charMaterial = material;
        img = charImg;
        this.price = price;
        this.name = name;
        size = siz;
        animations = anims;
        this.speed = speed;
        this.jumpDistance = jumpDistance;
        // A single charSize sets both width and height; lives defaults to 0, which means no
        // respawns.
        charSizeH = charSize;
        charSizeV = charSize;
        this.pos = pos;
        this.jumpTime = jumpTime;
        this.lives = lives;
    }
}
