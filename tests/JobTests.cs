/*
 * Drives Host through text commands and direct board calls, then checks the scripts' results on
 * the scenes' fields and in the printed output. The constructor resets the static state the
 * scripts share and captures the console, so sounds, ads and logged errors can be asserted as
 * text. NewGame and XOpens bring each board test to an empty board with X to move, Play feeds
 * moves that must all be known, and Count tallies marks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (Language.LMan, Players, PlayerPrefs), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Receives the "sound: …" and "ad: …" lines, while errors receives what Debug.LogError writes.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    private readonly StringWriter errors = new StringWriter();

    public JobTests()
    {
        // Cleared so each Host starts without the language, player mode or names of an earlier
        // test.
        Language.LMan = null;
        Players.IsPlayer2CPU = false;
        PlayerPrefs.SetString("player1", "");
        PlayerPrefs.SetString("player2", "");
        Console.SetOut(output);
        Console.SetError(errors);
    }

    /// <summary>Starts the program, picks the mode and lets X open.</summary>
    private static Host NewGame(string mode)
    {
        Host host = new Host();
        host.Command(mode);
        XOpens(host);
        return host;
    }

    /// <summary>Resets until X opens on an empty board.</summary>
    private static void XOpens(Host host)
    {
        while (host.game.board.mTurnCount > 0 || !host.game.board.mPlayer1TurnImage.enabled)
        {
            host.Command("again");
        }
    }

    private static void Play(Host host, params string[] moves)
    {
        foreach (string move in moves)
        {
            Assert.True(host.Command(move));
        }
    }

    private static int Count(Board board, CellStateEnum state)
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                count += board.GetCellAtPosition(i, j).CellState == state ? 1 : 0;
            }
        }
        return count;
    }

    [Fact]
    public void StringsFollowTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // German maps to SystemLanguage.Unknown, and the test expects English strings then. An
            // unknown key yields "" and an error naming the key.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Host host = new Host();
            Assert.Equal("CPU", host.menu.cpuLabel.text);
            Assert.Equal(" won!", Language.LMan.getString("won"));
            Assert.Equal("", Language.LMan.getString("unknown"));
            Assert.Contains("unknown", errors.ToString());

            // For a language with no resource file, the test expects its name to be logged and
            // "cpu" to read empty.
            Language.LMan.LoadLanguage("German");
            Assert.Contains("German", errors.ToString());
            Assert.Equal("", Language.LMan.getString("cpu"));

            Language.LMan = null;
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Ordinateur", new Host().menu.cpuLabel.text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void MenuShowsOptionsCreditsAndBack()
    {
        Host host = new Host();
        MainMenuController controller = host.menu.controller;
        host.Command("options");
        Assert.True(controller.OptionPanel.activeSelf);
        Assert.False(controller.MainMenuPanel.activeSelf);
        host.Command("back");
        host.Command("credits");
        Assert.True(controller.CreditPanel.activeSelf);
        Assert.False(controller.OptionPanel.activeSelf);
        host.Command("back");
        Assert.True(controller.MainMenuPanel.activeSelf);
        Assert.False(controller.CreditPanel.activeSelf);
        // Four button commands ran, and splitting on the sound line gives one more piece than
        // there are matches.
        Assert.Equal(4, output.ToString().Split("sound: button").Length - 1);
    }

    [Fact]
    public void TypedNamesReachTheBoardAndEmptyFieldsKeepTheLastName()
    {
        Host host = new Host();
        Assert.Equal("Player 2", PlayerPrefs.GetString("player2"));
        host.Command("name1 Alice");
        // The field is set to the empty string, yet the board is expected to keep the stored
        // "Player 2".
        host.Command("name2");
        host.Command("2p");
        Assert.Equal("Alice", host.game.board.mPlayer1Text.text);
        Assert.Equal("Player 2", host.game.board.mPlayer2Text.text);
        host.Command("menu");
        Assert.Equal("Alice", host.menu.player1Field.text);
    }

    [Fact]
    public void CpuModeNamesPlayer2AndTheMenuKeepsOneLanguage()
    {
        Host host = new Host();
        Language language = Language.LMan;
        host.Command("cpu");
        Assert.Equal("CPU", host.game.board.mPlayer2Text.text);
        host.Command("menu");
        Assert.NotNull(host.menu);
        Assert.Same(language, Language.LMan);
        // Exactly one live object with a Language survives the trip back to the menu.
        Assert.Single(host.objects, gameObject => !gameObject.isDestroyed && gameObject.GetComponent<Language>() != null);
        host.Command("2p");
        Assert.Equal("Player 2", host.game.board.mPlayer2Text.text);
    }

    [Fact]
    public void RowWonByXIsHighlightedAndEndsTheGame()
    {
        Host host = NewGame("2p");
        // The second click on a taken cell is not taken, so O still plays 2 1.
        Play(host, "1 1", "1 1", "2 1", "1 2", "2 2", "1 3");
        // Traced, the moves are X 1 1, the refused 1 1, O 2 1, X 1 2, O 2 2 and X 1 3. X fills the
        // top row, so all three of its cells are bracketed.
        Assert.Contains("[X][X][X]\n O  O  . \n .  .  . \nPlayer 1 won!", host.Screen());
        Assert.Contains("sound: player win", output.ToString());
        Board board = host.game.board;
        // After the win, all nine buttons are disabled; k / 3 gives the row and k % 3 the column.
        Assert.All(Enumerable.Range(0, 9), k => Assert.False(board.GetCellAtPosition(k / 3, k % 3).mButton.enabled));
    }

    [Fact]
    public void ColumnWonByONamesPlayer2()
    {
        Host host = NewGame("2p");
        Play(host, "1 1", "1 2", "2 1", "2 2", "3 3", "3 2");
        // The moves are X 1 1, O 1 2, X 2 1, O 2 2, X 3 3 and O 3 2, so O completes the middle
        // column first.
        Assert.Contains(" X [O] . \n X [O] . \n . [O] X \nPlayer 2 won!", host.Screen());
    }

    [Fact]
    public void BothDiagonalsWin()
    {
        Host host = NewGame("2p");
        Play(host, "1 1", "1 2", "2 2", "1 3", "3 3");
        Assert.Contains("[X] O  O \n . [X] . \n .  . [X]\n", host.Screen());
        XOpens(host);
        Play(host, "1 3", "1 1", "2 2", "1 2", "3 1");
        Assert.Contains(" O  O [X]\n . [X] . \n[X] .  . \n", host.Screen());
    }

    [Fact]
    public void FullBoardWithNoLineIsADraw()
    {
        Host host = NewGame("2p");
        // The nine moves leave X at 1 1, 1 3, 2 1, 3 2 and 3 3, and O at 1 2, 2 2, 2 3 and 3 1. No
        // line is full, so the last move ends in a draw.
        Play(host, "1 1", "1 2", "1 3", "2 2", "2 1", "2 3", "3 2", "3 1", "3 3");
        Assert.EndsWith(" X  O  X \n X  O  O \n O  X  X \nIt's a draw!\n", host.Screen());
        Assert.Contains("sound: draw", output.ToString());
    }

    [Fact]
    public void CpuAnswersOnTheNextFrameAndOpensAtOnceAfterAReset()
    {
        Host host = NewGame("cpu");
        Board board = host.game.board;
        // CellClicked runs without a host frame, so no O exists yet. The next frame is expected to
        // bring exactly one O and hand the turn back to X.
        board.GetCellAtPosition(1, 1).CellClicked();
        Assert.Equal(0, Count(board, CellStateEnum.CELL_STATE_O));
        host.Frame();
        Assert.Equal(1, Count(board, CellStateEnum.CELL_STATE_O));
        Assert.True(board.mPlayer1TurnImage.enabled);

        // Resets until the board is no longer at turn zero, and the test then expects exactly one
        // O and no X.
        do
        {
            board.ResetGame(true);
        }
        while (board.mTurnCount == 0);
        Assert.Equal(1, Count(board, CellStateEnum.CELL_STATE_O));
        Assert.Equal(0, Count(board, CellStateEnum.CELL_STATE_X));
    }

    [Fact]
    public void CpuTakesItsWinningCellAndBlocksXsLine()
    {
        Host host = NewGame("cpu");
        Board board = host.game.board;
        // The indices are row-major: X at (0,0), O at (1,0) and X at (0,1) threaten the top row,
        // so the CPU is expected to block at (0,2).
        foreach (int k in new[] { 0, 3, 1 })
        {
            board.OnCellClicked(board.GetCellAtPosition(k / 3, k % 3));
        }
        // Seed 0 draws the minimax move, not the one-in-four random one.
        UnityEngine.Random.InitState(0);
        host.Frame();
        Assert.Equal(CellStateEnum.CELL_STATE_O, board.GetCellAtPosition(0, 2).CellState);

        XOpens(host);
        // The moves are X (2,2), O (1,0), X (0,2), O (1,1) and X (2,0). O can win at (1,2) while X
        // threatens (2,1), and the screen expects the CPU's middle-row win.
        foreach (int k in new[] { 8, 3, 2, 4, 6 })
        {
            board.OnCellClicked(board.GetCellAtPosition(k / 3, k % 3));
        }
        UnityEngine.Random.InitState(0);
        host.Frame();
        Assert.Contains("[O][O][O]\n X  .  X \nCPU won!", host.Screen());
        Assert.Contains("sound: cpu win", output.ToString());
    }

    [Fact]
    public void GameAdShowsOnTheResetAfterEveryThirdFinishedGame()
    {
        Host host = new Host();
        // The menu's ad command shows the "video" placement.
        host.Command("ad");
        Assert.Contains("ad: video", output.ToString());
        host.Command("2p");
        for (int game = 1; game <= 3; game++)
        {
            // No gameplay ad appears before the reset that follows the third finished game.
            Assert.DoesNotContain("ad: gameplayad", output.ToString());
            // Whoever opens wins the first row.
            Play(host, "1 1", "2 1", "1 2", "2 2", "1 3");
            host.Command("again");
        }
        Assert.Contains("ad: gameplayad", output.ToString());
    }
}
