/*
 * Holds the game's shared static state, which the behaviours read and write directly. It covers
 * the world bounds, counters, tuning constants exposed through read-only getters, lists of live
 * objects and the score table. EnemyBehaviour maintains allPlayers and leaders in Start and
 * OnDestroy, allScores is keyed by group name, and Generate tops up saws and bombs. Because the
 * fields are static, one copy is shared by every object, and loading a scene does not reset them.
 */
using UnityEngine;
using System.Collections;

public class GlobalVariables
{
    //Boundaries
    public static float xMin = -25;
    /// <summary>
    /// Clamping uses both the min and max values, but random points use only xMax and yMax,
    /// spanning [-xMax, xMax] and [-yMax, yMax].
    /// </summary>
    public static float xMax = 25;
    public static float yMin = -16;
    public static float yMax = 16;

    //Player Behaviours variables
    public static string[] scoreList = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public static int myScore = 0;
    public static string playerColor;
    public static Vector3 playerLastDirection;
    public static Rect camRect;
    // Obstacles & playerand baits' count limits
    private static int maxPlayerCount = 16;
    /// <summary>
    /// Generate's InitialCreate spawns this many baits at startup.
    /// </summary>
    private static int maxBaitCount = 500;
    /// <summary>
    /// Obstacle refills go up to these counts.
    /// </summary>
    public static int maxSawCount = 8;
    public static int maxBlackholeCount = 5;
    public static int maxBombCount = 15;
    //Booleans
    public static bool isGameStarted = false;
    public static bool isFirstStart = false;
    public static bool isPlayGamesPlatformActive = false;
    public static bool isBannerLoaded = false;
    // Player count
    public static int playerCount = 0;
    //Count Lists
    public static ArrayList myPlayers = new ArrayList();
    /// <summary>
    /// Generate refills these lists to their maxima, so more spawn only after entries are removed
    /// from them.
    /// </summary>
    public static ArrayList saws = new ArrayList();
    public static ArrayList bombs = new ArrayList();
    public static ArrayList blackholes = new ArrayList();
    public static ArrayList jordans = new ArrayList();
    public static ArrayList tobbies = new ArrayList();

    /// <summary>
    /// Every enemy blob adds itself in Start and removes itself in OnDestroy; EnemyBehaviour scans
    /// this list for neighbours, followers and scores.
    /// </summary>
    public static ArrayList allPlayers = new ArrayList();
    /// <summary>
    /// Current group leaders; a group can have several after its leader is destroyed.
    /// </summary>
    public static ArrayList leaders = new ArrayList();
    /// <summary>
    /// Maps a group name to its score, which leaders rewrite in UpdateScore.
    /// </summary>
    public static Hashtable allScores = new Hashtable();
    //Selectable characters for menu
    public static string[] characters = { "Player1", "Player2", "Player3", "Player4" };

    /// <summary>
    /// GameController destroys this object when timeLeft drops below zero.
    /// </summary>
    public static GameObject Player = null;
    /// <summary>
    /// GameController counts this down each frame while isGameRunning is true and shows it on its
    /// slider.
    /// </summary>
    public static float timeLeft = 10; //seconds
    public static bool isGameRunning = false;
    /// <summary>
    /// CreateFirstPlayer loads the prefab with "P" appended, "Player1P" by default.
    /// </summary>
    public static string characterName = "Player1";
    //Enemy[0] attributes
    static float playerInitialSpeed = 4f;
    /// <summary>
    /// SawDivide divides by the square of this value to count shards, and shards below the cap get
    /// half this radius.
    /// </summary>
    static float playerInitialRadius = 0.05f; //more than 0
    static float playerDivScale = 0.5f;
    static float playerSawDivScale = 0.8f;//r0/r1
    /// <summary>
    /// Public and mutable: each EnemyBehaviour.Split shifts it by up to 0.5 either way, and
    /// ReuniteInterval returns the current value.
    /// </summary>
    public static float reuniteInterval = 20f;
    /// <summary>
    /// EnemyBehaviour.Split sets the boost timer to this value times the new scale, or to this
    /// value alone below scale 1.
    /// </summary>
    static float splitTimeInterval = 3f;
    /// <summary>
    /// Multiplied by the frame time once in each blob's Start to give the boost decay per step, so
    /// a higher value ends the boost sooner.
    /// </summary>
    static float splitTimeCoeffient = 7;
    //Baits
    static float baitCreationInterval = 0.001f;
    static float sawCreationInterval = 10;
    static float feedRadius = 0.015f;
    //Enemy[1] attributes
    static float feedStartSpeed = 3f;
    static float feedStopInterval = 2;
    static float feedTimerFactor = 5;
    static float feedPlayerAvoidInterval = 0.7f;
    //Enemy[2] attributes
    static float enemyEatThreshold = 0.005f;
    static float tobbieInitialSpeed = 2f;
    static float tobbieInitialRadius = 0.5f;
    static float tobbieSplitTimeInterval = 8;
    static float tobbieSplitTimeCoeffient = 10;
    //Enemy[3] attributes
    static float jordanInitialSpeed = 3f;
    static float jordanInitialRadius = 0.3f;
    static float jordanSplitTimeInterval = 8;
    static float jordanSplitTimeCoeffient = 10;
    //Camera
    public static float camOrthSize = 3f;
    static float cameraInitialSize = 3f;

    public static float JordanSplitTimeCoeffient
    {
        get { return jordanSplitTimeCoeffient; }
    }

    public static float JordanSplitTimeInterval
    {
        get { return jordanSplitTimeInterval; }
    }

    public static float JordanInitialSpeed
    {
        get { return jordanInitialSpeed; }
    }

    public static float TobbieSplitTimeCoeffient
    {
        get { return tobbieSplitTimeCoeffient; }
    }

    public static float TobbieSplitTimeInterval
    {
        get { return tobbieSplitTimeInterval; }
    }

    public static float JordanInitialRadius
    {
        get { return jordanInitialRadius; }
    }

    public static float TobbieInitialRadius
    {
        get { return tobbieInitialRadius; }
    }

    public static float TobbieInitialSpeed
    {
        get { return tobbieInitialSpeed; }
    }

    public static int MaxBombCount
    {
        get { return maxBombCount; }
    }

    public static int MaxBlackholeCount
    {
        get { return maxBlackholeCount; }
    }

    public static int MaxPlayerCount
    {
        get { return maxPlayerCount; }
    }

    public static float SplitTimeInterval
    {
        get { return splitTimeInterval; }
    }

    public static float SplitTimeCoeffient
    {
        get { return splitTimeCoeffient; }
    }

    public static string[] ScoreList
    {
        get { return scoreList; }
    }

    public static float EnemyEatThreshold
    {
        get { return enemyEatThreshold; }
    }

    /*
    * MaxCount of the baits
    */
    public static int getMaxBaitCount()
    {
        return maxBaitCount;
    }
    /// <summary>
    /// Returns the public maxSawCount field, so a runtime change to that field changes how far saws
    /// are refilled.
    /// </summary>
    public static int getMaxSawCount()
    {
        return maxSawCount;
    }
    public static int PlayerCount
    {
        get { return playerCount; }
    }

    public static float getPlayerDivScale()
    {
        return playerDivScale;
    }

    public static float ReuniteInterval
    {
        get { return reuniteInterval; }
    }

    //GETTERS
    public static float PlayerInitialSpeed
    {
        // CalcSpeed gives this speed at diameter 0.1 and half of it at diameter 0.4.
        get
        {
            return playerInitialSpeed;
        }
    }

    public static float CameraInitialSize
    {
        get
        {
            return cameraInitialSize;
        }
    }

    public static float PlayerInitialRadius
    {
        get
        {
            return playerInitialRadius;
        }
    }

    public static float PlayerSawDivScale
    {
        get
        {
            return playerSawDivScale;
        }
    }
    public static float FeedPlayerAvoidInterval
    {
        get
        {
            return feedPlayerAvoidInterval;
        }
    }
    public static float FeedStartSpeed
    {
        get
        {
            return feedStartSpeed;
        }
    }

    public static float FeedStopInterval
    {
        get
        {
            return feedStopInterval;
        }
    }

    public static float FeedTimerFactor
    {
        get
        {
            return feedTimerFactor;
        }
    }

    public static float getFeedRadius()
    {
        return feedRadius;
    }

    public static float getBaitCreationInterval()
    {
        return baitCreationInterval;
    }

    public static float getSawCreationInterval()
    {
        return sawCreationInterval;
    }
}
