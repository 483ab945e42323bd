/*
 * Builds the object graphs the game's scripts expect, wiring each field by hand. Add puts a new
 * object into objects, the list that Host sends messages to, in call order. Hidden and Part make
 * objects outside that list, so they get no messages, and Hidden ones start inactive. MenuScene
 * and GameScene keep the components that Host drives and reads in public fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the engine's scene files held: the game's objects, wired as the scenes wire them.</summary>
public abstract class Scene
{
    /// <summary>The objects that carry the game's scripts, in the order that they get their messages.</summary>
    public readonly List<GameObject> objects = new List<GameObject>();

    protected T Add<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject gameObject = new GameObject(name);
        objects.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    protected static GameObject Hidden(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    protected static T Part<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }
}

/// <summary>Scene 0: the main menu.</summary>
public class MenuScene : Scene
{
    public readonly MainMenuController controller;
    public readonly InputField player1Field, player2Field;
    public readonly Text cpuLabel;
    public readonly LoadSceneOnClick loader;
    public readonly GameAdvertisement ad;

    public MenuScene()
    {
        // Added first, so the language object gets Awake and OnEnable before every other object in
        // the menu.
        Add<Language>("Language");
        controller = Add<MainMenuController>("MainMenu");
        // Only the main panel starts active, so the menu opens on it and Screen reports "main".
        controller.MainMenuPanel = new GameObject("MainMenuPanel");
        controller.OptionPanel = Hidden("OptionPanel");
        controller.CreditPanel = Hidden("CreditPanel");
        controller.mButtonSound = controller.gameObject.AddComponent<AudioSource>();
        controller.mButtonSound.clip = new AudioClip { name = "button" };
        player1Field = NameField("player1");
        player2Field = NameField("player2");
        // The label's Text sits on the same object as its LocalizedText, which has the key "cpu".
        LocalizedText label = Add<LocalizedText>("CpuButtonLabel");
        label.key = "cpu";
        cpuLabel = label.gameObject.AddComponent<Text>();
        loader = Add<LoadSceneOnClick>("Loader");
        ad = Add<GameAdvertisement>("Ad");
    }

    /// <summary>
    /// Each name field's object carries a setter keyed "player1" or "player2", together with the
    /// InputField that Host writes typed names into.
    /// </summary>
    private InputField NameField(string key)
    {
        PlayerNameInputSetString setter = Add<PlayerNameInputSetString>(key + "Field");
        setter.key = key;
        return setter.gameObject.AddComponent<InputField>();
    }
}

/// <summary>Scene 1: the board.</summary>
public class GameScene : Scene
{
    public readonly Board board;
    public readonly LoadSceneOnClick loader;

    public GameScene()
    {
        board = Add<Board>("Board");
        board.iNbRow = 3;
        board.iNbColumn = 3;
        board.iNbGameBeforeAd = 3;
        board.mAd = new GameObject("AdPrefab");
        board.mAd.AddComponent<GameAdvertisement>();
        // The cell prefab holds an Image, a Cell and a Button. Instantiate repoints each copied
        // Cell's mButton at the copy's own Button.
        board.mCellPrefab = new GameObject("CellPrefab");
        board.mCellPrefab.AddComponent<Image>();
        Cell cell = board.mCellPrefab.AddComponent<Cell>();
        cell.mButton = board.mCellPrefab.AddComponent<Button>();
        cell.mXRes = new Sprite { name = "X" };
        cell.mORes = new Sprite { name = "O" };
        board.mWinnerBackHighlight = Part<Image>("HighlightPrefab");
        // The winner banner starts hidden, and Screen prints its label only once it is active.
        board.mWinner = Hidden("WinnerBanner");
        board.mWinnerLabel = board.mWinner.AddComponent<Text>();
        board.mPlayer1TurnImage = Part<Image>("Player1Turn");
        board.mPlayer2TurnImage = Part<Image>("Player2Turn");
        board.mPlayer1Text = Part<Text>("Player1Name");
        board.mPlayer2Text = Part<Text>("Player2Name");
        board.mWinAudioSource = board.gameObject.AddComponent<AudioSource>();
        board.mPlayerWinClip = new AudioClip { name = "player win" };
        board.mCPUWinClip = new AudioClip { name = "cpu win" };
        board.mDrawClip = new AudioClip { name = "draw" };
        loader = Add<LoadSceneOnClick>("Loader");
    }
}
