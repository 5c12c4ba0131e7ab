/*
 * Represents one clickable match that forwards clicks as player moves and animates before
 * destroying itself.
 */
using UnityEngine;

public class matches_controller : MonoBehaviour
{
    public Animator ani;
    public main_Controller mainController;
    private int number;
    void Start()
    {
        string name = this.gameObject.name;
        // The match index is parsed from the object name after its first 11 characters.
        number = int.Parse(name.Substring(11));
    }
    private void OnMouseDown()
    {
        if (mainController.getPlayerFreeze() == false && mainController.firsClick)
        {
            mainController.playerMove(number);
        }
    }
    public void burnThis()
    {
        ani.enabled = true;
        Destroy(this.gameObject, 1.2f);
    }

}
