/*
 * Builds one tile out of a background quad and a stair quad, each with its own copied material and
 * SpriteManager. CreateTile attaches the tile to its parent, builds the background, then the stair
 * with Start and End markers, then calls reset. updatePosition drags the stair sideways with the
 * mouse while canMove is set. reset re-rolls both sprites and places the stair either at the
 * centre (locked) or at a random x (draggable).
 */
using UnityEngine;

public class Tile:MonoBehaviour{
    public GameObject start;
    public GameObject end;
    public GameObject bg;
    public GameObject stair;
    public bool canMove;

    private SpriteManager bgManager;
    private SpriteManager stairManager;

    /// <summary>
    /// Background width, kept for reset's random range.
    /// </summary>
    private float xSize;

    /// <summary>
    /// Horizontal gap between the stair and the cursor, recorded on press so the stair does not
    /// jump to the pointer.
    /// </summary>
    private float startPos;
    public bool moves;

    public static Tile CreateTile(Transform parent, Material background, Material stair, Vector2 bgSize, Vector2 stairSize){

        GameObject gameObj = new GameObject("Tile");
        Tile tileObj = gameObj.AddComponent<Tile>();

        tileObj.xSize = bgSize.x;

        gameObj.transform.parent = parent;

        createBG(tileObj, gameObj, background, bgSize);

        createStair(tileObj, gameObj, stair, stairSize, bgSize);

        tileObj.reset();
        
        return tileObj;
    }

    static void createBG(Tile tile, GameObject obj, Material background, Vector2 bgSize){
        tile.bg = GameObject.CreatePrimitive(PrimitiveType.Quad);
        tile.bg.name = "Background";
        tile.bg.transform.parent = obj.transform;
        tile.bg.transform.localScale = new Vector3(bgSize.x, bgSize.y, 1);
        // Copying the material lets each tile keep its own texture offset.
        tile.bg.GetComponent<MeshRenderer>().material = new Material(background);
        tile.bgManager = tile.bg.AddComponent<SpriteManager>();
        if(tile.bg.GetComponent<MeshCollider>() != null){
            // The quad primitive comes with a MeshCollider; removing it means the background does
            // not receive hits.
            Destroy(tile.bg.GetComponent<MeshCollider>());
        }
        // The background sheet is 1 column by 9 rows, so randomize picks one of 9 looks.
        tile.bgManager.Init(tile.bg.GetComponent<MeshRenderer>().material, new Vector2(1, 9));
        tile.bgManager.randomize();
    }

    static void createStair(Tile tile, GameObject obj, Material stair, Vector2 stairSize, Vector2 bgSize){
        tile.stair = GameObject.CreatePrimitive(PrimitiveType.Quad);
        tile.stair.name = "Stair";
        tile.stair.transform.parent = obj.transform;
        // Random x within ±bgSize.x/4.8; a width of 4.8 gives ±1.
        tile.stair.transform.localPosition = new Vector3(Random.Range(-bgSize.x/4.8f, bgSize.x/4.8f), 0, -0.5f);
        tile.stair.transform.localScale = new Vector3(stairSize.x, stairSize.y, 1);
        tile.stair.GetComponent<MeshRenderer>().material = new Material(stair);
        tile.stairManager = tile.stair.AddComponent<SpriteManager>();
        // The stair sheet is 5 columns by 1 row.
        tile.stairManager.Init(tile.stair.GetComponent<MeshRenderer>().material, new Vector2(5, 1));
        tile.stairManager.randomize();
        if(tile.stair.GetComponent<MeshCollider>() != null){
            Destroy(tile.stair.GetComponent<MeshCollider>());
        }
        BoxCollider collider = tile.stair.AddComponent<BoxCollider>();
        // This size is in the stair's local units, so the stair's scale applies on top of it.
        collider.size = new Vector3(bgSize.x*2, 1, 1);

        // Start and End sit half a unit above and below the stair centre, which are the top and
        // bottom edges of the unit quad.
        tile.start = new GameObject("Start");
        tile.start.transform.parent = tile.stair.transform;
        tile.start.transform.localPosition = new Vector3(0, 0.5f, 0);

        tile.end = new GameObject("End");
        tile.end.transform.parent = tile.stair.transform;
        tile.end.transform.localPosition = new Vector3(0, -0.5f, 0);
    }

    public void updatePosition(){
        if(canMove){
            // A depth of 10 sets how far from the camera the screen point is projected.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,10));
            if (Input.GetMouseButtonDown(0)){
                startPos = stair.transform.localPosition.x - mousePos.x;
                moves = true;
            }
            if(Input.GetMouseButtonUp(0)){
                startPos = 0;
                moves = false;

            }
            // GetMouseButton is also true on the press frame, so dragging starts at once.
            if (Input.GetMouseButton(0)){
                moves = true;
                stair.transform.localPosition = new Vector3(startPos + mousePos.x, stair.transform.localPosition.y, stair.transform.localPosition.z);
            }
        }
        
    }

    public void reset(bool centerStair = false){
        float pos = 0;
        canMove = false;
        // A centred stair is fixed; otherwise it moves to a random x within ±xSize/4 and becomes
        // draggable.
        if (!centerStair){
            canMove = true;
            pos = Random.Range(-xSize/4, xSize/4);
        }
        bgManager.randomize();
        stairManager.randomize();
        stair.transform.localPosition = new Vector3(pos, 0, -0.5f);
    }
}
