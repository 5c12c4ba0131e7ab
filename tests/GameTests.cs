/*
 * Drives a Host through presses, clicks and the game clock and checks the board against the game's
 * rules. A press starts play with one computer move, a turn takes only from one row, a press with
 * no take does nothing, and the game ends in WIN or LOSE, after which Retry restores 1, 3, 5, 7.
 * The helpers count rows and rate positions by misère Nim, so the test player can steer toward
 * either ending.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Game time is one global clock, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// A started scene after the first press and the computer's opening.
    /// </summary>
    static Host Opened()
    {
        Host host = new Host();
        host.Press();
        Time.Settle();
        return host;
    }
    static int[] Rows(Host host)
    {
        return Enumerable.Range(1, 4).Select(row => host.Standing(row).Count()).ToArray();
    }
    static bool Burning(Host host, int match)
    {
        return host.mainController.matches[match].ani.enabled;
    }
    /// <summary>
    /// Misère: the player to move loses when the rows XOR to 0 while one holds 2 or more, or when
    /// all hold 0 or 1 and an odd number of single matches is left.
    /// </summary>
    static bool Losing(int[] rows)
    {
        // {1,3,5,7}: 1^3^5^7 = 0 with a row of 7, so the mover loses. {0,1,1,0}: all rows hold 1
        // or less and the sum is 2, so the mover wins.
        return rows.Max() >= 2 ? rows.Aggregate((a, b) => a ^ b) == 0 : rows.Sum() % 2 == 1;
    }

    [Fact]
    public void ButtonStartsTheGameWithTheComputersOpening()
    {
        Host host = new Host();
        Assert.Equal(new[] { 1, 3, 5, 7 }, Rows(host));
        host.Click(15);
        // Before the first press, a click burns nothing.
        Assert.False(Burning(host, 15));

        host.Press();
        // Exactly one match burns after the press, which is the computer's opening take.
        Assert.Single(Enumerable.Range(0, 16), match => Burning(host, match));
        Assert.Equal("Computer's Turn", host.mainController.text.text);
        Time.Advance(2f);
        Assert.Equal("Player's Turn", host.mainController.text.text);
    }

    [Fact]
    public void PlayerTakesTwoFromOneRowInATurn()
    {
        Host host = Opened();
        int[] before = Rows(host);
        host.Click(host.Standing(4).Last());
        Time.Advance(1.3f);
        host.Click(host.Standing(4).Last());
        Time.Settle();
        Assert.Equal(before[3] - 2, Rows(host)[3]);
    }

    [Fact]
    public void PlayerTakesOnlyTheRightmostOfOneRowWhileNotFrozen()
    {
        Host host = Opened();
        host.Click(9);
        Assert.False(Burning(host, 9));
        // The click on 9 burns nothing and sets playBool instead, which is off again 1.5 s later.
        Assert.True(host.mainController.ani.GetBool("playBool"));
        Time.Advance(1.5f);
        Assert.False(host.mainController.ani.GetBool("playBool"));

        int first = host.Standing(4).Last(), other = host.Standing(3).Last();
        host.Click(first);
        Assert.True(Burning(host, first));
        host.Click(9);
        // While a match burns, a click on 9 does not set playBool.
        Assert.False(host.mainController.ani.GetBool("playBool"));
        Time.Settle();
        host.Click(other);
        // Once the turn has taken from row 4, a match in row 3 will not burn.
        Assert.False(Burning(host, other));
    }

    [Theory]
    [InlineData(false, "LOSE")]
    [InlineData(true, "WIN")]
    public void GameEndsAndRetryStartsAFreshOne(bool playerWins, string end)
    {
        Host host = Opened();
        // The loop stops when getBtnStatus turns false, and 16 turns bound it.
        for (int turn = 0; turn < 16 && host.mainController.getBtnStatus(); turn++)
        {
            // The test's player takes the first move that leaves the computer losing, or not, as asked.
            int[] rows = Rows(host);
            var move = Enumerable.Range(0, 4).SelectMany(row => Enumerable.Range(0, rows[row]).Select(left => (row, left)))
                .First(m => Losing(rows.Select((n, row) => row == m.row ? m.left : n).ToArray()) == playerWins);
            // The rightmost matches go first, and the clock settles after each click.
            foreach (int match in host.Standing(move.row + 1).Reverse().Take(rows[move.row] - move.left).ToList())
            {
                host.Click(match);
                Time.Settle();
            }
            bool computerLoses = Losing(Rows(host));
            if (host.mainController.getBtnStatus())
            {
                host.Press();
                Time.Settle();
                // After its move, the computer either was already losing or has left the player in
                // a losing position.
                Assert.True(computerLoses || Losing(Rows(host)));
            }
        }
        Assert.Equal(end, host.mainController.text.text);
        Assert.Equal("Retry", host.mainController.btn.image.sprite.name);

        host.Press();
        Assert.Equal(new[] { 1, 3, 5, 7 }, Rows(host));
        Assert.True(host.mainController.getBtnStatus());
    }

    [Fact]
    public void PressWithNoTakeMakesNoMove()
    {
        Host host = Opened();
        int[] before = Rows(host);
        host.Press();
        Time.Settle();
        Assert.Equal(before, Rows(host));
    }
}
