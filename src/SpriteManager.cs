/*
 * Animates or randomly picks one tile of a sprite-sheet material by setting its texture scale to a
 * single tile and moving the texture offset. Init or update must run first, because they set the
 * material and the tile size that every later call reads. animate moves a frame index through the
 * current animation's range, and changeAnimationState switches that range. randomize jumps to any
 * tile of the sheet.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour {

    public Vector2 tileSize;
    /// <summary>
    /// Each entry is a frame range for one state: x is the first index and y is the exclusive end.
    /// </summary>
    public Vector2[] animations;

    public int state;
    public int animationSpeed = 10;

    
	Material _material;

	Vector2 _size;

	int _index;
	int _oldCount;

    public void Init(Material material, Vector2 tileSize, Vector2[] animations = null, int state = 0, int animationSpeed = 10){
        
        update(material, tileSize, animations, state, animationSpeed);

    }

    public void update(Material material, Vector2 tileSize, Vector2[] animations = null, int state = 0, int animationSpeed = 10)
    {
        this._material = material;
        this.tileSize = tileSize;
        this.animations = animations;
        this.state = state;
        this.animationSpeed = animationSpeed;

        if (animations != null)
        {
            // Starts at the first frame of the chosen state's range.
            _index = (int)animations[state].x;
        }

        // Scaling by 1/tileSize shows exactly one tile, e.g. 5x1 gives a scale of (0.2, 1).
        _size = new Vector2(1.0f / this.tileSize.x, 1.0f / this.tileSize.y);

        this._material.SetTextureScale("_MainTex", _size);
    }
	
	Vector2 getPositionByIndex() {
		int x = 0;
		int y = 1;
		
		// Walks the index row by row, left to right, wrapping when a row is full.
		for (int i=0; i<_index; i++) {
			x++;
			
			if (x >= tileSize.x) {
				x = 0;
				y++;
			}
		}	
		

		// Rows are counted from the top, but the texture offset starts at the bottom; for a 1x9
		// sheet, index 4 gives y=5, then 9-5=4.
		y = (int)tileSize.y - y;

		return new Vector2(x, y);
	}
	
	void updateMaterial() {
		Vector2 position = getPositionByIndex();

		Vector2 offset = new Vector2(_size.x * position.x, _size.y * position.y);

		_material.SetTextureOffset("_MainTex", offset);
	}

	public void animate() {
		if(animations != null) {		

			if(animationSpeed <= 0) {
				animationSpeed = 1;
			}

			// The step counter rises about animationSpeed times per second and wraps at the total
			// tile count, so frames change only when it changes.
			int count = ((int)(Time.timeSinceLevelLoad*animationSpeed) % ((int)tileSize.x * (int)tileSize.y));
			
			if (count != _oldCount) {
				// An index outside the state's range, such as one left by randomize, is not
				// advanced, but the material is still refreshed.
				if(((int)animations[state].x <= _index) && (_index < (int)animations[state].y)) {
					_index++;
					
					if(_index >= (int)animations[state].y) {
						_index = (int)animations[state].x;
					}
					
				}
				
				updateMaterial();
				
				_oldCount = count;
			}
		}

	}
	
	public void changeAnimationState (int value) {
		// Values not below the number of animations are ignored.
		if(value < animations.Length) {
			state = value;
			_index = (int)animations[state].x;
		}
	}
	

	public void randomize() {
		_index = Random.Range(0, (int)tileSize.x * (int)tileSize.y);
		updateMaterial();
	}


}
