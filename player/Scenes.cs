/*
 * Builds each scene's objects when SceneManager asks for them. Register maps a scene name to a
 * builder. FinishFrame clears the object list, runs the builder and only then sends Awake and
 * Start, so the scripts find every named object with their private fields already filled. Each new
 * GameObject joins the loaded scene in its constructor. Wire attaches the actions that
 * Program.Command invokes, and Serialize writes fields by reflection, so every object and field
 * name must match what the scripts look up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene files: builds the Menu, Game, WinGame and GameOver scenes with the
/// objects that the scripts look up, the fields that a scene sets and the pointer wiring.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sprites are added suit by suit, so index = suit × 13 + rank and index % 13 gives the rank.
    /// For example, 12 is the king of clubs and 13 is the ace of diamonds.
    /// </summary>
    private static readonly string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    private static readonly string[] suits = { "clubs", "diamonds", "hearts", "spades" };

    public static void Register()
    {
        SceneManager.Register("Menu", BuildMenu);
        SceneManager.Register("Game", BuildGame);
        SceneManager.Register("WinGame", BuildWinGame);
        SceneManager.Register("GameOver", () => new GameObject("GameOver").AddComponent<GameOverControler>());
    }

    private static void BuildMenu()
    {
        MenuControler menu = new GameObject("MenuControler").AddComponent<MenuControler>();
        // The buttons sit 100 apart. The tests expect the tooltip 50 below the hovered button, for
        // example at -200 under BtnExit.
        Wire(NewButton("BtnPlay", 150), menu.PlayGame, menu.PlayGame_MouseOn, menu.PlayGame_MouseOff);
        Wire(NewButton("BtnReset", 50), menu.ResetGame, menu.ResetGame_MouseOn, menu.ResetGame_MouseOff);
        Wire(NewButton("BtnSound", -50), menu.SoundManager, menu.SoundManager_MouseOn, menu.SoundManager_MouseOff);
        Wire(NewButton("BtnExit", -150), menu.ExitGame, menu.ExitGame_MouseOn, menu.ExitGame_MouseOff);
        Text tooltip = NewText("TextToolTip", "");
        // GameObject.Find, PrintScene and the script search all skip inactive objects, so the
        // tooltip cannot be pointed at until a script shows it.
        tooltip.gameObject.SetActive(false);
        NewText("TextAppVersion", "");
        // The link text takes pointer actions but has no Button, so it can never be locked.
        Wire(NewText("TextAppUrl", "www.cardstudio.example").gameObject, menu.OpenUrl, menu.OpenUrl_MouseOn, menu.OpenUrl_MouseOff);
        NewText("TextHighScore", "");
        new GameObject("Music").AddComponent<AudioSource>();
        new GameObject("SoundControler").AddComponent<SoundControler>();
        Serialize(menu, "spSoundOff", new Sprite { name = "sound off" });
        Serialize(menu, "spSoundOn", new Sprite { name = "sound on" });
        Serialize(menu, "textToolTip", tooltip);
    }

    private static void BuildGame()
    {
        GameObject board = new GameObject("GameControler");
        CardsControler cardsControler = board.AddComponent<CardsControler>();
        ProgressBarControler progressBarControler = board.AddComponent<ProgressBarControler>();
        board.AddComponent<AudioSource>();
        Transform progressBar = NewImage("ProgressBar").transform;
        // SetParent only adds to the parent's child list, so Transform.Find can walk from
        // ProgressBar to ProgressBarColor to ProgressBarText. Positions are not inherited.
        progressBar.SetParent(board.transform);
        Transform progressBarColor = NewImage("ProgressBarColor").transform;
        progressBarColor.SetParent(progressBar);
        NewText("ProgressBarText", "").transform.SetParent(progressBarColor);
        NewImage("ImgDonne");
        for (int column = 0; column < 5; column++)
        {
            // A for loop shares one variable across its iterations, so without this copy every
            // lambda would see column as 5 when clicked.
            int numberColonne = column;
            Wire(NewButton("Button" + column, 0), () => cardsControler.BtnClick(numberColonne));
            for (int row = 0; row < 5; row++)
            {
                NewImage("ImgCards_" + column + "_" + row);
            }
            NewText("TextPoint" + column, "0");
        }
        for (int level = 0; level < 9; level++)
        {
            // The labels run from TextLevel0 at 105 down to TextLevel8 at 97.
            NewText("TextLevel" + level, (105 - level).ToString());
        }
        Wire(NewButton("ButtonPass", 0), cardsControler.BtnPass);
        Wire(NewButton("ButtonPoint", 0), cardsControler.BtnPoint);
        new GameObject("SoundControler").AddComponent<SoundControler>();

        List<Sprite> cards = new List<Sprite>();
        foreach (string suit in suits)
        {
            foreach (string rank in ranks)
            {
                cards.Add(new Sprite { name = rank + " of " + suit });
            }
        }
        Serialize(cardsControler, "cards", cards);
        // Clip names are what AudioSource.PlayOneShot prints after [sound], and the tests count
        // those lines.
        Serialize(cardsControler, "sndPass", new AudioClip { name = "pass" });
        Serialize(cardsControler, "sndPlace", new AudioClip { name = "place" });
        Serialize(progressBarControler, "sndWarning", new AudioClip { name = "warning" });
    }

    private static void BuildWinGame()
    {
        NewText("TextHighScore", "");
        new GameObject("Trophy").AddComponent<YouWonGameControler>();
    }

    private static Text NewText(string name, string text)
    {
        Text component = new GameObject(name).AddComponent<Text>();
        component.text = text;
        return component;
    }

    private static Image NewImage(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    private static GameObject NewButton(string name, float y)
    {
        GameObject button = NewImage(name).gameObject;
        button.AddComponent<Button>();
        button.transform.position = new Vector3(0, y, 0);
        return button;
    }

    private static void Wire(GameObject target, Action click, Action hover = null, Action leave = null)
    {
        // Command takes the first PointerHandlers on an object, so each object is wired once. A
        // null hover or leave does nothing when invoked.
        PointerHandlers handlers = target.AddComponent<PointerHandlers>();
        handlers.click = click;
        handlers.hover = hover;
        handlers.leave = leave;
    }

    /// <summary>
    /// Sets a [SerializeField] private field as the scene file would.
    /// </summary>
    private static void Serialize(object target, string field, object value)
    {
        // Only non-public instance fields are searched, and private ones only on the target's own
        // type. A misspelt name makes GetField return null, so SetValue throws
        // NullReferenceException; a value of the wrong type makes SetValue throw as well.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
