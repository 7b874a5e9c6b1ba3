/*
 * On each frame while the game is running, counts timeLeft down, shows it on healthBar, and
 * destroys the shared Player once it drops below zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public Slider healthBar;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GlobalVariables.isGameRunning)
        {
            GlobalVariables.timeLeft -= Time.deltaTime;
            healthBar.value = GlobalVariables.timeLeft;
            if (GlobalVariables.timeLeft < 0)
            {
                Destroy(GlobalVariables.Player);
            }
        }
        
    }
}
