/*
 * Handles clicks on the turn button: while the game runs it hands the turn to the computer and
 * shows whose turn it is, and after the game ends it reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class button_controller : MonoBehaviour
{
    public main_Controller mainController;
    public Text text;

    private bool clickAble = true;
    private void OnMouseDown()
    {
        // Matches ignore clicks until this has been set by the first button press.
        mainController.firsClick = true;
        if (mainController.getBtnStatus())
        {
            if (clickAble&&mainController.getPlayerFreeze() == false)
            {
                clickAble = false;
                text.text = "Computer's Turn";
                mainController.computerMove();
                // After two seconds the label returns to the player's turn, unless the computer
                // has won in the meantime.
                Invoke("TextHumanTurn", 2f);

            }
        }
        else 
        {
            SceneManager.LoadScene("SampleScene");
        }
    }
    private void TextHumanTurn()
    {
        if (text.text.Equals("WIN") == false)
        {
            clickAble = true;
            text.text = "Player's Turn";
        }
    }
}
