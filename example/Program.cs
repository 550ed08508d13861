// The start: a console host doing Unity's part. It builds each scene's objects, runs frames on the
// stand-in engine of stubs/, and turns typed commands into taps and button presses, printing the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game scripts from a console in place of Unity. Start gives the engine the scene names
// and Build, asks for MainMenu and runs two frames; after that, each input line goes to Command
// and the screen is printed again. Command maps the first word to a script call, a tap or a wait,
// takes each only in the scene or state where it applies, and then runs two frames. Build makes a
// scene's objects whenever the engine applies a load, and keeps the menu, the sound button and the
// game UI in static fields that Command uses. Prefabs stay inactive, so frames never wake, update
// or collide them.
Host.Start();
Console.Write(Host.Screen());
// ReadLine gives null at the end of input, which ends the loop; an empty line still runs and
// prints "not here: ".
for (string line; (line = Console.ReadLine()) != null;)
{
    Host.Command(line.Trim());
    Console.Write(Host.Screen());
}

public static class Host
{
    /// <summary>
    /// Build fills these in and a scene change does not clear them, so they may point at removed
    /// objects; Command reads them only after checking Engine.scene, and ui is null until Game is
    /// first built.
    /// </summary>
    static MainMenuUIManager menu;
    static Image soundButton;
    static GameUIManager ui;

    public static void Start()
    {
        Engine.scenes = new[] { "MainMenu", "Game", "Demo" };
        Engine.build = Build;
        SceneManager.LoadScene("MainMenu");
        // LoadScene only records the name: the first frame builds MainMenu at its end, and the
        // second gives the new objects Awake, Start and a first Update.
        Engine.Run(2 * Engine.frame);
    }

    // Runs the command, then two frames, so that a scene it loads is built and started.
    public static void Command(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The && keeps ui from being read outside Game; resume, restart and back need the
        // game-over panel to be showing.
        bool panel = Engine.scene == "Game" && ui.gameOverPanel.activeSelf;
        switch (word.FirstOrDefault())
        {
            case "play" when Engine.scene == "MainMenu": menu.PlayGame("Game"); break;
            case "sound" when Engine.scene == "MainMenu": menu.ToggleSound(soundButton); break;
            // Step clears pressed at its end, so GetMouseButtonDown(0) reports the press in
            // exactly this one frame, and no extra frames follow.
            case "tap": Engine.pressed = true; Engine.Step(); return;
            // wait 1.5 runs Math.Round(1.5 / (1/60)) = 90 frames; without a number the line falls
            // to default.
            case "wait" when word.Length > 1 && float.TryParse(word[1], out float seconds): Engine.Run(seconds); return;
            case "resume" when panel && ui.resumeButton.interactable: ui.ResumeGame(); break;
            case "restart" when panel: ui.RestartGame(); break;
            case "back" when panel: ui.BackButton(); break;
            case "demo": SceneManager.LoadScene("Demo"); break;
            case "ad": Console.WriteLine("banner shown: " + AdManager.instance.ShowAd()); break;
            case "shake" when Engine.scene == "Game": MyCamera.ins.shake = true; break;
            default: Console.WriteLine("not here: " + line); return;
        }
        Engine.Run(2 * Engine.frame);
    }

    // The scene's name, then each active object: name, x, y and what it shows.
    public static string Screen() =>
        $"== {Engine.scene}\n" + string.Concat(Engine.objects.Where(o => o.activeInHierarchy).Select(o =>
            $"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##}){Shows(o)}\n"));

    /// <summary>
    /// Only the first match in this order is shown, e.g. " interactable: True" for a Button; an
    /// Image without a sprite shows " sprite: " and nothing after it.
    /// </summary>
    static string Shows(GameObject o) =>
        o.GetComponent<Text>() is Text t ? $" \"{t.text}\""
        : o.GetComponent<TextMesh>() is TextMesh m ? $" \"{m.text}\""
        : o.GetComponent<Button>() is Button b ? " interactable: " + b.interactable
        : o.GetComponent<Image>() is Image i ? " sprite: " + i.sprite?.name
        : "";

    /// <summary>
    /// The engine calls this at the end of the frame that applies a load, after removing every
    /// object not kept, so each case builds only what that scene owns and wires the fields the
    /// scripts read.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            Make<GameManager>("GameManager");
            var sound = Make<SoundManager>("SoundManager");
            (sound.buttonClick, sound.hitSquare, sound.dieClip, sound.bestScoreClip) = (new() { name = "button" }, new() { name = "hit" }, new() { name = "die" }, new() { name = "best" });
            Make<AdManager>("AdManager");
            menu = Make<MainMenuUIManager>("MainMenuUI");
            menu.highScoreText = Make<Text>("BestScore", 0, 2);
            (menu.soundOn, menu.soundOff) = (new() { name = "soundOn" }, new() { name = "soundOff" });
            soundButton = Make<Image>("SoundButton", 0, -2);
            soundButton.sprite = menu.soundOn;
        }
        else if (scene == "Game")
        {
            Make<MyCamera>("Main Camera");
            ui = Make<GameUIManager>("UIManager");
            ui.gameObject.tag = "UIManager";
            ui.scoreText = Make<TextMesh>("Score", 0, 4);
            ui.dialogText = Make<TextMesh>("Dialog", 0, 3.5f);
            ui.scoreUpdaterText = Make<TextMesh>("ScoreUpdater", 1, 2.5f);
            ui.scoreUpdaterText.gameObject.SetActive(false);
            ui.dialogUpdaterText = Make<TextMesh>("DialogUpdater", 1, 2);
            ui.dialogUpdaterText.gameObject.SetActive(false);
            ui.gameOverPanel = new GameObject("GameOverPanel");
            ui.currentScoreText = Make<Text>("CurrentScore", 0, 1, ui.gameOverPanel);
            ui.highScoreText = Make<Text>("HighScore", 0, 0, ui.gameOverPanel);
            ui.resumeButton = Make<Button>("ResumeButton", 0, -1, ui.gameOverPanel);
            // Hiding the panel also hides its three children, whose own activeSelf stays true,
            // because activeInHierarchy checks the parent chain.
            ui.gameOverPanel.SetActive(false);
            Make<Collider2D>("Spikes", 0, 7).gameObject.tag = "Spikes";
            var spawner = Make<Spawner>("Spawner");
            spawner.startPos = new Vector3(-6, 0, 0);
            var explosion = Prefab("Explosion").AddComponent<ParticleSystem>();
            spawner.squarePrefab = Prefab("Square", explosion);
            spawner.circlePrefab = Prefab("Circle", explosion);
            spawner.trianglePrefab = Prefab("Triangle", explosion);
            spawner.trianglePrefab.tag = "Triangle";
            spawner.player = Prefab("Ball");
            spawner.player.tag = "Ball";
            spawner.player.AddComponent<Ball>();
            spawner.player.AddComponent<Collider2D>();
        }
        else if (scene == "Demo")
        {
            var basics = Make<Basics>("CubeA", -2, 0);
            (basics.cubeA, basics.cubeB) = (basics.transform, Make<Transform>("CubeB", 2, 0));
            var sequences = Make<Sequences>("Target", -2, -2);
            sequences.target = sequences.transform;
            Make<IconPreview>("IconPreview", 0, -4).icons = new[] { "star", "heart", "coin" }.Select(n => new Sprite { name = n }).ToArray();
        }
    }

    // A new object with the component (or its own Transform), where the scene puts it.
    static T Make<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.transform.SetParent(parent?.transform);
        // GetComponent comes first so that Make<Transform> returns the Transform the constructor
        // already added instead of a second one.
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    // An inactive object, as a prefab: a shape carries a Collider2D and a disabled Square.
    static GameObject Prefab(string name, ParticleSystem explosion = null)
    {
        var o = new GameObject(name);
        o.SetActive(false);
        if (explosion == null) return o;
        o.AddComponent<Collider2D>();
        var square = o.AddComponent<Square>();
        // Instantiate copies components with MemberwiseClone, so clones start disabled too; Awake
        // still reaches a disabled behaviour, but Start and Update wait until something enables
        // it.
        square.enabled = false;
        square.ps = explosion;
        return o;
    }
}
