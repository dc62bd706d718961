/*
 * Spawns and recycles collectable objects around the player as it moves, and advances levels. A
 * persistent singleton survives scene reloads; a later copy in a reloaded scene hands its scene
 * references to the singleton, lets it spawn a fresh block, and destroys itself. After start, a
 * coroutine runs every frame to move a spawn block ahead of the player. Once the block has drifted
 * far from the last spawn, it is filled with objects taken from a pool of deactivated ones or
 * instantiated from prefabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManger : MonoBehaviour {

	private static GameManger _instance = null;
	/// <summary>
	/// If no manager is set yet, finds one in the scene and marks it persistent, so callers that
	/// arrive before Awake still get an object.
	/// </summary>
	public static GameManger instance
    {
		get {
			if(_instance == null)
            {
				_instance = FindObjectOfType<GameManger>();
				DontDestroyOnLoad(_instance.gameObject);
			}
            
			return GameManger._instance;
		}
	}

    /// <summary>
    /// Pool of deactivated spawned objects, searched by type in getEnemy.
    /// </summary>
    private List<EnemyID> availableEnemies = new List<EnemyID>();
    private bool          destroyMe = false;

    // Levels
    public  bool areControlsActive = true;
    public  List<GameObject> enemyPrefabs;
    public  Vector2 worldSize                           = new Vector2(100,100);
    public  int enemiesPerBlock                         = 100;
    public  Vector2 collectablesScaleFactorMinMax       = new Vector2(0.2f, 1.3f);
    private Vector2 lastSpawnPosition;

	public  Transform   block;
    public  Movement    player;
    public  GUICanvas   guiCanvas;
    public  static int  levelsPassed = 0;
    public  Text        text;

    #region IMPLEMENTATION

    void Awake()
    {
        // A count of one or less means this is the first manager; otherwise this object is a copy
        // from a reloaded scene and defers to the existing singleton.
        int managers = FindObjectsOfType<GameManger>().Length;
        if (managers <= 1)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
            {
                _instance.CopySceneRefsFromDuplicate(this);
                destroyMe = true;
            }
        }
    }

    // Copies references in duplicate's objects to singleton's components (since singleton isnt attached to any scene objects)
    private void CopySceneRefsFromDuplicate(GameManger duplicate)
    {
        _instance.block = duplicate.block;
        _instance.player = duplicate.player;
        _instance.guiCanvas = duplicate.guiCanvas;
    }



	void Start()
    {
        // The copy lets the singleton spawn around the origin for the new scene before it destroys
        // itself.
        if (destroyMe)
        {
            _instance.PlaceObjects(Vector2.zero);
            Destroy(gameObject);
            return;
        }


        PlaceObjects(Vector2.zero);
        // Waits 0.1 seconds, then finds the player and starts the per-frame spawner check.
        Invoke("StartBlockChecker", 0.1f);
    }

    void StartBlockChecker()
    {
        player = FindObjectOfType<Movement>();
        StartCoroutine(blockChecker());
    }

    private IEnumerator blockChecker()
    {
        while (true)
        {
            updateSpawnerPosition();
            yield return null;
        }
    }



    // Moves the enemy spawner to calculatedPosition:
    // 1)calculates the direction of player's movement    
    // 2)based on this direction and worldSize sets new position
    // 3)if the position in world is more than 3*worldSize's X from previous 'lastSpawnPosition' calls PlaceObjects()
    void updateSpawnerPosition()
    {
        // Casting truncates toward zero, so only full axis input of 1 or -1 counts; 0.8 becomes 0
        // and leaves the block where it is.
        int ix = (int)player.getHorizontal();
        int iy = (int)player.getVertical();
        if (ix != 0 || iy != 0)
        {
            // Places the block one worldSize.x ahead of the player in each pressed direction; a
            // player at (10,0) moving right with width 100 gives (110,0).
            Vector2 pos = ((Vector2)player.transform.position) + new Vector2(ix, iy) * worldSize.x;
            block.transform.position = pos;

            // A fresh batch spawns only when the block is more than three widths from the last
            // spawn, so beyond 300 units with the defaults.
            if (Mathf.Abs(Vector2.Distance(block.transform.position, lastSpawnPosition)) > worldSize.x * 3f)
                PlaceObjects(block.transform.position);
        }
    }

    void setEnemyTransform(EnemyType ty, Vector2 blockPos, GameObject collObj)
    {
        collObj.transform.position = blockPos + new Vector2(Random.Range(-worldSize.x, worldSize.x), Random.Range(-worldSize.y, worldSize.y));

        if(ty != EnemyType.Hole)
        {
            collObj.transform.localScale = Vector2.one * Random.Range(collectablesScaleFactorMinMax.x, collectablesScaleFactorMinMax.y);
        }
        else
        {
            collObj.transform.localScale = Vector2.one;
        }
        collObj.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
    }

    /// <summary>
    /// Kept on the persistent singleton, so once a hole has been rolled the flag stays set across
    /// reloads.
    /// </summary>
    private bool holeInstantiated = false;
    void PlaceObjects(Vector2 blockPos)
    {
        for (int i = 0; i < enemiesPerBlock; i++)
        {
            EnemyType ty;
            if (holeInstantiated)
            {
                // Int Random.Range excludes its upper bound, so after a hole this leaves out index
                // Count - 1. The type doubles as the prefab index, which matches Hole only when
                // the list holds one prefab per EnemyType in enum order.
                ty = (EnemyType)Random.Range(0, enemyPrefabs.Count - 1);
            }
            else
            {
                ty = (EnemyType)Random.Range(0, enemyPrefabs.Count);
                if (ty == EnemyType.Hole)
                    holeInstantiated = true;
            }
            GameObject collObj = getEnemy(ty);
            lastSpawnPosition = blockPos;
            setEnemyTransform(ty, blockPos, collObj);
        }
    }

    /// <summary>
    /// Reuses the first pooled object of the requested type, reactivating it and removing it from
    /// the pool; only when none is pooled does it instantiate the prefab at the type's index.
    /// </summary>
    GameObject getEnemy(EnemyType type)
    {
        for(int i = 0; i < availableEnemies.Count; i++)
        {
            if(availableEnemies[i].enemyType == type)
            {
                EnemyID id = availableEnemies[i];
                availableEnemies[i].gameObject.SetActive(true);
                availableEnemies.Remove(availableEnemies[i]);
                return id.gameObject;
            }
        }

        return Instantiate(enemyPrefabs[(int)type]) as GameObject;
    }

    /// <summary>
    /// Deactivates the object and adds it to the pool for getEnemy; the list does not reject an
    /// object that is already in it.
    /// </summary>
    public void makeAvailable(EnemyID id)
    {
        id.gameObject.SetActive(false);
        availableEnemies.Add(id);
    }

    /// <summary>
    /// levelsPassed is static, so it keeps counting across reloads. The label is updated before
    /// scene 0 reloads, and a Text found in the scene is used if none is assigned.
    /// </summary>
    public void passLevel()
    {
        levelsPassed++;
        if (text == null)
            text = FindObjectOfType<Text>();
        text.text = levelsPassed.ToString();
        SceneManager.LoadScene(0);
    }
    #endregion
}
