/*
 * Populates the level. On Start, a coroutine waits one frame, spawns the full bait count and then
 * hides the loading screen. The ByTime methods start coroutines that add two leader enemies, or
 * that top up saws and bombs. Every enemy, saw and bomb is placed at least camOrthSize away from
 * the first entry of myPlayers. The static Create methods load prefabs from Resources by name and
 * instantiate them, so those prefab names must exist as resources.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class Generate : MonoBehaviour {

    static string[] playerColors = { "Yellow", "Orange", "Red", "Green" };
    static string[] baitColors = { "Yellow", "Cyan", "Green", "Orange", "Pink", "Blue", "Red" };

    /// <summary>
    /// Random.Range(int, int) excludes its upper bound, so the index is drawn up to colors.Length.
    /// </summary>
    private Color[] colors = { Color.yellow, Color.cyan, Color.green, Color.magenta, Color.gray, Color.blue, Color.red};

    // Use this for initialization
    void Start () {
        StartCoroutine("InitialCreate");
   
    }

    IEnumerator InitialCreate()
    {
        // The baits are created on the frame after Start rather than inside it.
        yield return null;
        for (int i = 0; i < GlobalVariables.getMaxBaitCount(); i++)
        {
            CreateBait();
        }
        
        // Requires a StartMenu component on this same GameObject.
        gameObject.GetComponent<StartMenu>().loadingScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes no arguments, so it can be invoked by name; OnDestroy cancels pending invocations
    /// under this name.
    /// </summary>
    void CreateEnemyByTime() {
        StartCoroutine("CreateEnemy");
    }

    void CreateObstacleByTime() {
        StartCoroutine("CreateObstacle");
    }

    IEnumerator CreateEnemy()
    {
        yield return null;
        for (int i=0;i<2;i++)
        {
            GameObject player;
            // The first entry of myPlayers is the reference point for spawn distance, so the list
            // must not be empty here.
            player = (GameObject) GlobalVariables.myPlayers[0];
            Vector3 pos = SelectRandomPoint();
            float dist = Vector3.Distance(pos, player.transform.position);
            // Redraws until the point is at least camOrthSize from the player, so enemies never
            // appear right beside it.
            while (dist < GlobalVariables.camOrthSize)
            {
                pos = SelectRandomPoint();
                dist = Vector3.Distance(pos, player.transform.position);
            }
            float playerRadius = player.transform.localScale.x / 2;
            // size becomes the scale, which is a diameter: a player scale of 0.2 gives radius 0.1
            // and a size between 0.35 and 0.7.
            float size = Random.Range(playerRadius / 2, playerRadius * 4) + 0.3f;
            Vector3 scale = new Vector3(size, size, 1);
            GameObject e = CreateEnemy(pos);
            e.GetComponent<SpriteRenderer>().color = colors[Random.Range(0, colors.Length)];
            e.transform.localScale = scale;
            e.name = Names.names[Random.Range(0, Names.names.Length)];
            // Set before the enemy's Start runs, so it registers itself in
            // GlobalVariables.leaders; each spawned enemy starts its own group under a random
            // name.
            e.GetComponent<EnemyBehaviour>().IsLeader = true;


        }
    }

    IEnumerator CreateObstacle()
    {
        yield return null;
        GameObject player = (GameObject)GlobalVariables.myPlayers[0];
            // Each loop starts at the current count, so only the shortfall is added: 5 saws
            // against a maximum of 8 adds 3.
            if (GlobalVariables.saws.Count < GlobalVariables.getMaxSawCount())
            {
                // The list is refilled up to the maximum.
                for (int i = GlobalVariables.saws.Count; i < GlobalVariables.getMaxSawCount(); i++)
                {
                    Vector3 pos = SelectRandomPoint();
                    float dist = Vector3.Distance(pos, player.transform.position);
                    while (dist < GlobalVariables.camOrthSize)
                    {
                        pos = SelectRandomPoint();
                        dist = Vector3.Distance(pos, player.transform.position);
                    }
                    GlobalVariables.saws.Add(CreateSaw(pos));
                }
            }
            if (GlobalVariables.bombs.Count < GlobalVariables.MaxBombCount)
            {
                // Bombs are topped up the same way, to MaxBombCount.
                for (int i = GlobalVariables.bombs.Count; i < GlobalVariables.MaxBombCount; i++)
                {
                    Vector3 pos = SelectRandomPoint();
                    float dist = Vector3.Distance(pos, player.transform.position);
                    while (dist < GlobalVariables.camOrthSize)
                    {
                        pos = SelectRandomPoint();
                        dist = Vector3.Distance(pos, player.transform.position);
                    }
                    GlobalVariables.bombs.Add(CreateBomb(pos));
                }
            }
        
    }

    /*
     * Randomly select a point inside the boundaries
     */
    Vector3 SelectRandomPoint()
    {
        return new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                           2 * GlobalVariables.yMax * (Random.value - 0.5f),
                           0);

    }

    /// <summary>
    /// Records the drawn color in playerColor and spawns the chosen character's prefab, named
    /// characterName plus "P", at a random point.
    /// </summary>
    public static GameObject CreateFirstPlayer()
    {
        string c = playerColors[Random.Range(0, playerColors.Length)];
        Vector3 pos = new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                                   2 * GlobalVariables.yMax * (Random.value - 0.5f),
                                   0);
        GlobalVariables.playerColor = c;
        Debug.Log("player created :" + GlobalVariables.characterName);
        return (GameObject)Instantiate(Resources.Load(GlobalVariables.characterName + "P"), pos, Quaternion.identity);
    }

    public static GameObject CreatePlayer(string c, Vector3 pos, Vector3 scale)
    {
        // Loads the prefab named "Player" plus c, so c must match an existing prefab suffix.
        GameObject player = (GameObject)Instantiate(Resources.Load("Player" + c), pos, Quaternion.identity);
        player.transform.localScale = scale;
        return player;
    }

    public static void CreateBait()
    {
            string c = baitColors[Random.Range(0, 6)];
            Vector3 pos = new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                                       2 * GlobalVariables.yMax * (Random.value - 0.5f),
                                       0);

            // Random.Range(int, int) excludes 8, so the prefabs "sugar1" to "sugar7" are used.
            Instantiate(Resources.Load("sugar" + Random.Range(1, 8)), pos, Quaternion.identity);
    }

    public static GameObject CreateSaw()
    {
        // Unlike CreateSaw(pos), this overload places the saw at z -5.
        Vector3 pos = new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                                   2 * GlobalVariables.yMax * (Random.value - 0.5f),
                                   -5);

        return (GameObject) Instantiate(Resources.Load("saw"), pos, Quaternion.identity);

    }
    /**
     * Create saw at position
     */
    public static GameObject CreateSaw(Vector3 pos)
    {
        // Keeps the caller's z; CreateObstacle passes points at z 0.
        return (GameObject) Instantiate(Resources.Load("saw"), pos, Quaternion.identity);
    }

    public static GameObject CreateBomb()
    {
            Vector3 pos = new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                                       2 * GlobalVariables.yMax * (Random.value - 0.5f),
                                       0);
        return (GameObject) Instantiate(Resources.Load("Bomb"), pos, Quaternion.identity);
    }

    /**
     * Create bomb at position
     */
    public static GameObject CreateBomb(Vector3 pos)
    {
        return (GameObject) Instantiate(Resources.Load("Bomb"), pos, Quaternion.identity);
    }

    public static GameObject CreateEnemy(Vector3 pos)
    {
        // Returns the bare prefab; callers set its scale, color, name and EnemyBehaviour fields
        // before its Start runs.
        return (GameObject)Instantiate(Resources.Load("Enemy"), pos, Quaternion.identity);
    }
    void OnDestroy()
    {
        CancelInvoke("CreateEnemyByTime");
    }
}
