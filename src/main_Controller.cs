/*
 * Runs a misère Nim game on four rows of 1, 3, 5 and 7 matches, kept as counts in rowCount slots 1
 * to 4. Player clicks arrive through playerMove, which accepts only the rightmost match of a row
 * and only one row per turn. computerMove then replies with a move that leaves a losing position
 * where it can. Each move sets playerFreeze and toggles it back with a delayed Invoke. When the
 * board empties, the button changes to Retry.
 */
using UnityEngine;
using UnityEngine.UI;

public class main_Controller : MonoBehaviour
{
    public Animator ani;
    public matches_controller[] matches;
    public GameObject[] matchesObj;

    // buttons
    public Button btn;
    public Text text;

    /// <summary>
    /// Slot 0 is never filled, so row numbers 1 to 4 index the array directly.
    /// </summary>
    private int[] rowCount = new int[5];
    private bool firstTake = true;
    private bool buttonStatus = true;
    private string canPass = "Y+1";

    private int indexDef;
    private int rowDecision;
    private int InitialR;

    private bool playerFreeze = false;
    public bool firsClick = false;


    void Start()
    {
        rowCount[0] = 0;
        rowCount[1] = 1;
        rowCount[2] = 3;
        rowCount[3] = 5;
        rowCount[4] = 7;
    }

    /// <summary>
    /// Row r starts at index (r-1)²: index 0 is row 1, 1–3 row 2, 4–8 row 3 and 9–15 row 4.
    /// </summary>
    int getRow(int index)
    {
        if (index == 0)
            return 1;
        else if (index > 0 && index <= 3)
            return 2;
        else if (index > 3 && index <= 8)
            return 3;
        else
            return 4;
    }
    public bool getBtnStatus()
    {
        return this.buttonStatus;
    }
    public bool getPlayerFreeze()
    {
        return this.playerFreeze;
    }
    public void changePlayerFreeze()
    {
        this.playerFreeze = !(this.playerFreeze);
    }
    public void playerMove(int r)
    {
        // Keeps the match index, because r is reused for the row number.
        int index = r;
        if (rightMostDetect(index))
        {
            this.playerFreeze = true;
            r = getRow(r);
            
            if (countAllRow() != 0)
            {
                if (rowCount[r] != 0)
                {
                    // canPass is "Y+1" before any move and "Y" after the computer moves. Otherwise
                    // it holds the row the player started taking from, which limits the player to
                    // that row until the computer replies.
                    if (canPass.Equals("Y") || canPass.Equals("Y+1"))
                        canPass = r.ToString();
                }
                if (canPass.Equals(r.ToString()) && rowCount[r] != 0)
                {
                    BurnOne(index);
                }
                if (countAllRow() == 0)
                {
                    changeButton();
                    text.text = "LOSE";
                }
            }
            // Toggling after 1.3 s clears the freeze set above.
            Invoke("changePlayerFreeze", 1.3f);
        }
    }

    public void computerMove()
    {
        this.playerFreeze = true;
        if (countAllRow() != 0)
        {
            // The computer moves only at the start or after the player has taken at least one
            // match since its last move.
            if (canPass.Equals("Y") == false)
            {
                canPass = "Y";
                indexDef = 1;
                if (firstTake)
                {
                    // randomGenerate returns 0 to 4. Slot 0 is always empty, so the skip loops
                    // move 0 on to row 1.
                    indexDef = randomGenerate();
                    firstTake = false;
                }
                // Facing a losing position, the computer takes one match from the first non-empty
                // row from indexDef onward.
                if (IsLosingPosition())
                {
                    while (rowCount[indexDef] == 0)
                        indexDef = (indexDef % 4) + 1;
                    FirstMove(indexDef);
                }
                else
                {
                    do
                    {
                        // (indexDef % 4) + 1 cycles through rows 1, 2, 3, 4 and back to 1.
                        indexDef = (indexDef % 4) + 1;
                        while (rowCount[indexDef] == 0)
                            indexDef = (indexDef % 4) + 1;
                        rowDecision = rowCount[indexDef];
                        // Shrinks the chosen row until the position is losing for the player; if
                        // emptying it never does, the count is restored and the next row is tried.
                        while (!(IsLosingPosition()) && rowCount[indexDef] != 0)
                        {
                            rowCount[indexDef]--;
                        }
                        if (!(IsLosingPosition()))
                        {
                            rowCount[indexDef] = rowDecision;
                        }
                    } while (!(IsLosingPosition()));

                    // For example, rows 1, 3, 5, 6 have XOR 1. Row 2 drops from 3 to 2, giving
                    // 1^2^5^6 = 0, so one match burns.
                    XthMove(indexDef);
                }
            }
            if (countAllRow() == 0)
            {
                changeButton();
                text.text = "WIN";
            }
        }
        Invoke("changePlayerFreeze", 2f);
    }
    private int countAllRow()
    {
        return rowCount[1] + rowCount[2] + rowCount[3] + rowCount[4];
    }
    private void FirstMove(int row)
    {
        rowCount[row]--;
        // After the decrement, the count plus the row's start index (row-1)² is the index of the
        // rightmost remaining match.
        matches[(int)(rowCount[row] + System.Math.Pow((row - 1), 2))].burnThis();
    }
    private bool rightMostDetect(int index)
    {
        // A match is allowed if it ends its row (0, 3, 8, 15) or the match to its right is
        // destroyed, since destroyed Unity objects compare equal to null.
        if (this.checkIndex(index) || !(this.checkIndex(index)) && matchesObj[index + 1] == null)
        {
            return true;
        }
        ani.SetBool("playBool", true);
        Invoke("aniDisabled", 1.5f);
        return false;
    }
    private bool checkIndex(int index)
    {
        if (index == 0 || index == 3 || index == 8 || index == 15)
            return true;
        return false;
    }
    public void aniDisabled()
    {
        ani.SetBool("playBool", false);
    }
    private void BurnOne(int index)
    {
        matches[index].burnThis();
        rowCount[getRow(index)]--;
    }
    private void changeButton()
    {
        // With buttonStatus false, the next button click reloads the scene.
        Sprite image = Resources.Load<Sprite>("Retry");
        this.playerFreeze = true;
        this.btn.image.sprite = image;
        this.buttonStatus = false;
    }
    private void XthMove(int row)
    {
        // Burns matches leftward from the old rightmost one, counting rowDecision down to the new
        // row count.
        while (rowCount[row] < rowDecision)
        {
            matches[(int)(--rowDecision + System.Math.Pow((row - 1), 2))].burnThis();
        }
    }
    private int randomGenerate()
    {
        System.Random number = new System.Random();
        return number.Next(5);
    }
    private bool IsLosingPosition()
    {
        // True when the player to move is losing: the XOR of all rows is zero, or every row is 0
        // or 1, but not both.
        return (rowCount[1] ^ rowCount[2] ^ rowCount[3] ^ rowCount[4]) == 0 ^ (rowCount[1] | rowCount[2] | rowCount[3] | rowCount[4]) == 1;
    }

}
