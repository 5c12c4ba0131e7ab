// Does Unity's part for the scripts: builds SampleScene, sends Start and clicks, runs game time
// and prints the board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Stands in for Unity: it holds the scene's scripts, sends them Start, clicks and presses through
/// SendMessage, and prints their state as text.
/// </summary>
public class Host
{
    public main_Controller mainController;
    private button_controller buttonController;

    public Host()
    {
        // This is set before the first load, so any SceneManager.LoadScene call from a script
        // rebuilds the scene through LoadScene here.
        SceneManager.sceneLoader = LoadScene;
        LoadScene("SampleScene");
    }

    /// <summary>
    /// Builds SampleScene as the scene wires it, dropping the old one, and sends Start to each script.
    /// </summary>
    private void LoadScene(string sceneName)
    {
        // Clearing the clock drops the old scene's pending Invokes and Destroys, so they cannot
        // fire during the new scene.
        Time.Clear();
        // The controller and the button script share this one Text, so a change made by either
        // shows up in Board.
        Text text = new Text { text = "Player's Turn" };
        mainController = new main_Controller { ani = new Animator(), btn = new Button { image = new Image() }, text = text };
        mainController.matches = new matches_controller[16];
        mainController.matchesObj = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            mainController.matchesObj[i] = new GameObject { name = "matchstick_" + i };
            // Each match starts with a disabled Animator, which Board reads as not burning.
            mainController.matches[i] = new matches_controller { gameObject = mainController.matchesObj[i], ani = new Animator { enabled = false }, mainController = mainController };
        }
        buttonController = new button_controller { mainController = mainController, text = text };
        // The main controller gets Start first, then each match in index order.
        mainController.SendMessage("Start");
        foreach (matches_controller match in mainController.matches)
            match.SendMessage("Start");
    }

    public void Click(int match)
    {
        // A destroyed match compares equal to null, so clicks on matches already taken are
        // ignored. The index must lie in 0 to 15, which Main checks.
        if (mainController.matchesObj[match] != null)
            mainController.matches[match].SendMessage("OnMouseDown");
    }
    public void Press()
    {
        buttonController.SendMessage("OnMouseDown");
    }

    /// <summary>
    /// The numbers of the matches still standing in row 1 to 4; row r holds (r-1)^2 to r^2 - 1.
    /// </summary>
    public IEnumerable<int> Standing(int row)
    {
        // Row 3, for example, starts at 2*2 = 4 and spans 5 numbers, 4 to 8, and row 4 covers 9 to
        // 15.
        return Enumerable.Range((row - 1) * (row - 1), 2 * row - 1).Where(i => mainController.matchesObj[i] != null);
    }
    public string Board()
    {
        string board = "";
        for (int row = 1; row <= 4; row++)
            board += $"row {row}:" + string.Concat(Standing(row).Select(i => $" {i}" + (mainController.matches[i].ani.enabled ? "*" : ""))) + "\n";
        // Before any sprite is set, the button shows as "-".
        return board + $"text: {mainController.text.text} | button: {mainController.btn.image.sprite?.name ?? "-"} | playBool: {(mainController.ani.GetBool("playBool") ? "on" : "off")}";
    }

    static void Main()
    {
        Host host = new Host();
        Console.WriteLine(host.Board());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (int.TryParse(line, out int match) && match >= 0 && match < 16)
                host.Click(match);
            else if (line == "b")
                host.Press();
            else
            {
                Console.WriteLine("type a match number 0 to 15 to click that match, or b to press the button");
                // Bad input skips both the board print and the clock.
                continue;
            }
            Console.WriteLine(host.Board());
            // The board is printed before settling, so it shows the moment right after the input.
            // Settle then runs every delayed step, and the next print shows their results.
            Time.Settle();
        }
    }
}
