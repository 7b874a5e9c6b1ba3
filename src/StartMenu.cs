using UnityEngine;

/// <summary>
/// The start menu's buttons, on the same object as Generate: pick a character, then play a round.
/// Its loading screen is hidden by Generate once the arena is filled.
/// </summary>
public class StartMenu : MonoBehaviour
{
    public GameObject loadingScreen;
    // Seconds between two pairs of enemies.
    private float enemyCreationInterval = 3f;

    public void SelectCharacter(int index)
    {
        GlobalVariables.characterName = GlobalVariables.characters[index];
    }

    /// <summary>
    /// Starts a round: what outlives a round is cleared, the first player is created and enemies
    /// and obstacles are spawned by time.
    /// </summary>
    public void Play()
    {
        GlobalVariables.myPlayers.Clear();
        GlobalVariables.allPlayers.Clear();
        GlobalVariables.bombs.Clear();
        GlobalVariables.myScore = 0;
        GlobalVariables.Player = Generate.CreateFirstPlayer();
        GlobalVariables.isGameRunning = true;
        Generate generate = GetComponent<Generate>();
        generate.InvokeRepeating("CreateEnemyByTime", enemyCreationInterval, enemyCreationInterval);
        generate.InvokeRepeating("CreateObstacleByTime", 0, GlobalVariables.getSawCreationInterval());
    }
}
