/*
 * Builds each scene on request through SceneManager.loadScene, sends the engine's life-cycle
 * messages, turns text commands into the calls the scenes' buttons make, and renders the current
 * scene as text. After loading index 0 or 1, exactly one of menu and game is set, and that choice
 * decides how Command reads input and what Screen prints. Command always ends with one Update
 * frame, so scripts that react in Update act on the command after the click.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scenes, sends the engine's messages, turns commands into the
/// clicks that the scenes' buttons send, and prints the screen as text.
/// </summary>
public class Host
{
    public const string Commands =
        "menu: options, credits, back, name1 TEXT, name2 TEXT, cpu, 2p, ad, quit\n" +
        "game: ROW COL (1 to 3 each), again, menu, quit";

    /// <summary>
    /// Every object that gets Update. Objects kept across loads stay ahead of the new scene's
    /// objects, which are appended in the scene's own order.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    public MenuScene menu;
    public GameScene game;

    public Host()
    {
        // Registered before the first Load so that any script loading a scene gets it rebuilt
        // here.
        SceneManager.loadScene = Load;
        Load(0);
    }

    /// <summary>Swaps the scene, keeping the live objects kept by DontDestroyOnLoad.</summary>
    public void Load(int index)
    {
        // Kept objects get no new Awake, OnEnable or Start, because the sends below go only to the
        // new scene's objects.
        objects.RemoveAll(gameObject => gameObject.isDestroyed || !gameObject.isKeptOnLoad);
        menu = index == 0 ? new MenuScene() : null;
        game = index == 1 ? new GameScene() : null;
        Scene scene = (Scene)menu ?? game;
        objects.AddRange(scene.objects);
        Send(scene.objects, "Awake", "OnEnable");
        // Start goes out only after every object in the scene has had Awake and OnEnable, so Start
        // can rely on the others being set up.
        Send(scene.objects, "Start");
    }

    public void Frame()
    {
        Send(objects, "Update");
    }

    private static void Send(List<GameObject> receivers, params string[] messages)
    {
        // Iterates a copy, so a scene load or a new object during a message leaves the loop
        // intact. The check runs before each message, so an object destroyed or hidden by its
        // Awake gets no OnEnable.
        foreach (GameObject gameObject in receivers.ToArray())
        {
            foreach (string message in messages)
            {
                if (!gameObject.isDestroyed && gameObject.activeSelf)
                {
                    gameObject.SendMessage(message);
                }
            }
        }
    }

    /// <summary>Runs one command, then one frame; false when the command is unknown.</summary>
    public bool Command(string line)
    {
        string command = line.Trim();
        string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string first = words.Length > 0 ? words[0] : "";
        // In the menu, the rest of the trimmed line after the first word is passed on with its
        // inner spaces: "name1  Ann Lee" gives "name1" and "Ann Lee". An empty line is unknown in
        // both scenes.
        bool known = menu != null ? MenuCommand(first, command.Substring(first.Length).Trim()) : GameCommand(words);
        Frame();
        return known;
    }

    private bool MenuCommand(string command, string text)
    {
        MainMenuController controller = menu.controller;
        switch (command)
        {
            case "options": controller.PlayButtonSound(); controller.OptionButtonPressed(); return true;
            case "credits": controller.PlayButtonSound(); controller.CreditButtonPressed(); return true;
            case "back": controller.PlayButtonSound(); controller.BackButton(); return true;
            case "name1":
                controller.PlayButtonSound();
                menu.player1Field.text = text;
                controller.SetPlayer1Name(menu.player1Field);
                return true;
            case "name2":
                controller.PlayButtonSound();
                menu.player2Field.text = text;
                controller.SetPlayer2Name(menu.player2Field);
                return true;
            case "cpu":
            case "2p":
                controller.PlayButtonSound();
                menu.loader.AssignIfCPU(command == "cpu");
                menu.loader.LoadByIndex(1);
                return true;
            case "ad": controller.PlayButtonSound(); menu.ad.ShowEncourageAd(); return true;
            default: return false;
        }
    }

    private bool GameCommand(string[] words)
    {
        if (words.Length == 1 && words[0] == "again")
        {
            game.board.ResetGame(true);
            return true;
        }
        if (words.Length == 1 && words[0] == "menu")
        {
            game.loader.LoadByIndex(0);
            return true;
        }
        // Rows and columns are 1-based: "2 3" picks cell (1, 2), while "0 1", "1 4", "a b" and "1
        // 2 3" are unknown.
        if (words.Length != 2 || !int.TryParse(words[0], out int row) || !int.TryParse(words[1], out int column)
            || row < 1 || row > 3 || column < 1 || column > 3)
        {
            return false;
        }
        Cell cell = game.board.GetCellAtPosition(row - 1, column - 1);
        // A click on a disabled cell is dropped but still counts as known, so Program prints no
        // help for it.
        if (cell.mButton.enabled)
        {
            cell.CellClicked();
        }
        return true;
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        if (menu != null)
        {
            MainMenuController controller = menu.controller;
            string panel = controller.OptionPanel.activeSelf ? "options" : controller.CreditPanel.activeSelf ? "credits" : "main";
            screen.AppendLine("[menu: " + panel + "]");
            screen.AppendLine("player 1: " + menu.player1Field.text + " | player 2: " + menu.player2Field.text);
            screen.AppendLine("vs CPU button: " + menu.cpuLabel.text);
            return screen.ToString();
        }
        Board board = game.board;
        screen.AppendLine("X: " + board.mPlayer1Text.text + " | O: " + board.mPlayer2Text.text
            + " | turn: " + (board.mPlayer1TurnImage.enabled ? "X" : "O"));
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Cell cell = board.GetCellAtPosition(i, j);
                // Each cell prints as its mark, or "." when empty, in brackets when the Image on
                // its parent is enabled: a highlighted row reads "[X][X][X]", a plain one " X  O
                // . ".
                string mark = cell.CellState == CellStateEnum.CELL_STATE_X ? "X" : cell.CellState == CellStateEnum.CELL_STATE_O ? "O" : ".";
                bool highlighted = cell.transform.parent.GetComponent<Image>().enabled;
                screen.Append(highlighted ? "[" + mark + "]" : " " + mark + " ");
            }
            screen.AppendLine();
        }
        if (board.mWinner.activeSelf)
        {
            screen.AppendLine(board.mWinnerLabel.text);
        }
        return screen.ToString();
    }
}
