/*
 * Drives the game from standard input: once Main is built, it reads one command a line until input
 * ends and reprints the command list for any line it cannot match. select and play go to the start
 * menu, pointer and space go to the stub Input, and run steps the loop and prints a status line
 * made from live objects and GlobalVariables.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the host: loads Main, then takes one command a line from standard input.
/// </summary>
public static class Program
{
    const string Commands = "commands: select N (character 1 to 4), play, pointer X Y (screen pixels), space, run S (seconds)";

    public static void Main()
    {
        // Invariant culture makes float parsing and the F2 output use a dot whatever the system
        // locale is.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        MainScene.Register();
        SceneManager.LoadScene("Main");
        // LoadScene only marks Main as pending, and this step builds it at its end, so startMenu
        // is set before the first command.
        PlayerLoop.Step();
        Console.WriteLine(Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "select" && words.Length == 2 && int.TryParse(words[1], out int n) && n >= 1 && n <= 4)
            {
                MainScene.startMenu.SelectCharacter(n - 1);
            }
            else if (command == "play" && words.Length == 1)
            {
                MainScene.startMenu.Play();
            }
            else if (command == "pointer" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
            {
                Input.mousePosition = new Vector3(x, y, 0);
            }
            else if (command == "space" && words.Length == 1)
            {
                // The key counts as down only in the next step, so it acts only when a later run
                // steps the loop.
                Input.Press(KeyCode.Space);
            }
            else if (command == "run" && words.Length == 2 && float.TryParse(words[1], out float seconds) && seconds >= 0)
            {
                // run 1 gives 50 steps of 0.02 s; run 0.01 gives 0.5, which rounds to even, so it
                // steps nothing but still prints the status.
                for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                {
                    PlayerLoop.Step();
                }
                Console.WriteLine(Status());
            }
            else
            {
                Console.WriteLine(Commands);
            }
        }
    }

    static string Status()
    {
        // Only live objects are found, so the prefabs held by Resources are never counted; bombs
        // are matched by the name Instantiate gives copies of the Bomb prefab.
        GameObject[] all = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        string pieces = string.Join(", ", all.Where(o => o.tag == "Player").Select(o =>
            $"{o.transform.localScale.x:F2} at ({o.transform.position.x:F2}, {o.transform.position.y:F2})"));
        string scores = string.Join(", ", GlobalVariables.allScores.Keys.Cast<string>().OrderBy(k => k).Select(k => k + " " + GlobalVariables.allScores[k]));
        return $"time {Time.time:F2} s | round {(GlobalVariables.isGameRunning ? "running" : "stopped")}"
            + $" | time left {GlobalVariables.timeLeft:F2}, slider {MainScene.healthBar.value:F2} | score {GlobalVariables.myScore}"
            + $" | pieces {pieces} | enemies {all.Count(o => o.tag == "Enemy")}, leaders {GlobalVariables.leaders.Count}"
            + $", saws {all.Count(o => o.GetComponent<SawScript>() != null)}, bombs {all.Count(o => o.name == "Bomb(Clone)")}"
            + $", bait {all.Count(o => o.tag == "Bait")} | loading screen {(MainScene.loadingScreen.activeSelf ? "shown" : "hidden")} | scores {scores}";
    }
}
