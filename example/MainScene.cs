/*
 * Makes the game's prefabs and its Main scene for the console host. Register builds eight players,
 * one enemy, seven bait, a saw and a bomb, files each in Resources by name, and gives Build to
 * SceneManager for Main. Each load of Main runs Build, which puts the new start menu, loading
 * screen and slider into the static fields that Program and the tests read, so Register must come
 * first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the editor's part: the prefabs the game loads from Resources, and the scene "Main".
/// </summary>
public static class MainScene
{
    // The menu, loading screen and slider of the scene built last.
    public static StartMenu startMenu;
    public static GameObject loadingScreen;
    public static Slider healthBar;

    /// <summary>
    /// Calling it again replaces each prefab and the scene builder, because both stores are keyed
    /// by name.
    /// </summary>
    public static void Register()
    {
        foreach (string name in new[] { "Player1P", "Player2P", "Player3P", "Player4P", "PlayerYellow", "PlayerOrange", "PlayerRed", "PlayerGreen" })
        {
            GameObject player = Prefab(name, "Player", 1);
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<Collider2D>();
            player.AddComponent<AudioSource>();
            player.AddComponent<PlayerMovement>();
            player.AddComponent<PlayerDivide>();
            player.AddComponent<PlayerCollision>();
        }
        GameObject enemy = Prefab("Enemy", "Enemy", 1);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<TextMesh>();
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<EnemyBehaviour>();
        for (int i = 1; i <= 7; i++)
        {
            // A scale of 0.2 gives bait a touch radius of 0.1 in the loop's circle physics.
            GameObject bait = Prefab("sugar" + i, "Bait", 0.2f);
            bait.AddComponent<SpriteRenderer>();
            bait.AddComponent<Collider2D>();
        }
        GameObject saw = Prefab("saw", "Untagged", 1);
        // As a trigger, the saw gets one OnTriggerEnter2D when a touch begins, not collision
        // messages.
        saw.AddComponent<Collider2D>().isTrigger = true;
        saw.AddComponent<SawScript>();
        Prefab("Bomb", "Untagged", 1).AddComponent<Collider2D>();
        SceneManager.AddScene("Main", Build);
    }

    static GameObject Prefab(string name, string tag, float scale)
    {
        GameObject prefab = new GameObject(name) { tag = tag };
        prefab.transform.localScale = new Vector3(scale, scale, 1);
        // Resources.Add takes the object out of the live list, so only its Instantiate copies get
        // callbacks and contacts.
        Resources.Add(name, prefab);
        return prefab;
    }

    static void Build()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        loadingScreen = new GameObject("LoadingScreen");
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<Generate>();
        startMenu = manager.AddComponent<StartMenu>();
        startMenu.loadingScreen = loadingScreen;
        healthBar = new GameObject("HealthBar").AddComponent<Slider>();
        healthBar.value = GlobalVariables.timeLeft;
        new GameObject("GameController").AddComponent<GameController>().healthBar = healthBar;
    }
}
