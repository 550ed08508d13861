/*
 * Checks the game end to end through the example's Host on the stub engine. Each test starts from
 * a reset engine, cleared script statics, a ready ad, an empty temporary save folder and console
 * output captured in log. It then issues commands and runs frames, and asserts on the log, the
 * printed screen and object positions. Play, Die and Hit set up common states, and Find looks
 * objects up by name. Tests run one at a time because the engine, the scripts' statics and Console
 * are shared.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, then the rules they rest on; each starts the example's host afresh.
public class GameTests : IDisposable
{
    readonly StringWriter log = new();

    public GameTests()
    {
        // Engine.Reset clears objects, timers and tweens but not the scripts' static instances,
        // which are cleared by hand next.
        Engine.Reset();
        (GameManager.instance, SoundManager.play, AdManager.instance, Spawner.ins, MyCamera.ins) = (null, null, null, null, null);
        Advertisement.loaded = true;
        // Each test saves into its own new temporary folder, which Dispose deletes with its
        // contents.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // From here every Console write, including Debug and AudioSource output, lands in log,
        // which Shows searches together with the current screen.
        Console.SetOut(log);
    }

    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    /// <summary>
    /// The last match is the newest object, so a clone made later wins over an older one of the
    /// same name.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.LastOrDefault(o => o.name == name);
    static Vector3 At(string name) => Find(name).transform.position;
    static bool Resumable() => Find("ResumeButton").GetComponent<Button>().interactable;
    void Shows(string text) => Assert.Contains(text, log + Host.Screen());

    static void Play(int score = 0)
    {
        Host.Start();
        Host.Command("play");
        if (score > 0) GameManager.instance.IncreaseScore(score, "");
    }

    /// <summary>
    /// Taps and lets a second of frames run; the Death test expects this to end in the game-over
    /// panel with the ball and shape removed.
    /// </summary>
    static void Die() { Host.Command("tap"); Engine.Run(1); }

    // Holds the swinging shape still at x, then taps: the ball meets it on the way up.
    static void Hit(float x)
    {
        Play();
        // After 1.1 s a Square clone exists; DOKill stops its tweens so the position set next
        // holds.
        Engine.Run(1.1f);
        Find("Square(Clone)").transform.DOKill(false);
        Find("Square(Clone)").transform.position = new Vector3(x, 0, 0);
        // The engine counts a touch when both boxes are within 0.5 on x and y, so any x from -0.5
        // to 0.5 can meet the rising ball.
        Host.Command("tap");
        Engine.Run(0.2f);
    }

    [Fact]
    public void SaveData()
    {
        Host.Start();
        var data = DataManager.LoadData();
        Assert.Equal((0, true, false), (data.bestScore, data.soundValue, data.isFirstTime));
        // The file stops after its first field, so it is not complete JSON and reading it fails,
        // as the logged error expects.
        File.WriteAllText(Application.persistentDataPath + "/data.rxr", "{\"bestScore\":5,");
        data = DataManager.LoadData();
        Assert.Equal((0, true, true, false), (data.bestScore, data.isFirstTime, data.soundValue, data.noAds));
        Shows("Error: File does not exist");
        Shows("Error: File could not be read");
    }

    [Fact]
    public void MainMenu()
    {
        DataManager.SaveData(new PlayerData(12, false, true, false));
        Host.Start();
        Shows("\"Best Score: 12\"");
    }

    [Fact]
    public void PlayGame()
    {
        Play();
        Shows("plays button\n== Game");
    }

    [Fact]
    public void SoundOff()
    {
        Host.Start();
        Host.Command("sound");
        Shows("sprite: soundOff");
        Assert.False(DataManager.LoadData().soundValue);
        Host.Command("play");
        Assert.DoesNotContain("plays", log.ToString());
    }

    [Fact]
    public void Sounds()
    {
        DataManager.SaveData(new PlayerData(0, false, false, false));
        Host.Start();
        Host.Command("sound");
        SoundManager.play.ButtonClip();
        SoundManager.play.HitSquareClip();
        SoundManager.play.DieClip();
        SoundManager.play.HighScoreClip();
        Shows("plays button\nplays hit\nplays die\nplays best");
    }

    [Fact]
    public void Spawning()
    {
        Play();
        // Right after play the first Square sits at the spawner's start x of -6 and the ball at
        // (0, -3).
        Shows("Square(Clone) (-6, 0)\nBall(Clone) (0, -3)");
        Engine.Run(1);
        var square = Find("Square(Clone)").GetComponent<Square>();
        Assert.Equal((-2, true), (Math.Round(At("Square(Clone)").x, 1), square.enabled));
        Assert.InRange(square.timeToTravel, 0.6f, 1.5f);
    }

    [Fact]
    public void MovingShapes()
    {
        Play();
        Engine.Run(1.1f);
        GameManager.instance.IncreaseScore(36, "");
        Spawner.ins.Spawn(new Vector3(-2, 0, 0));
        Engine.Run(1.1f);
        // Steps 200 frames one at a time and records the triangle's x, which is expected to swing
        // between -2 and 2.
        var xs = Enumerable.Range(0, 200).Select(_ => { Engine.Step(); return At("Triangle(Clone)").x; }).ToList();
        Assert.Equal((-2, 2), (Math.Round(xs.Min(), 1), Math.Round(xs.Max(), 1)));
        Assert.True(Find("Triangle(Clone)").transform.eulerAngles.z > 179);
    }

    [Fact]
    public void Bounce()
    {
        Play();
        Find("Spikes").SetActive(false);
        Host.Command("tap");
        // With the spikes inactive no collider stops the ball, which is expected at y 7 after 0.85
        // s.
        Engine.Run(0.85f);
        Shows("Ball(Clone) (0, 7)");
    }

    [Fact]
    public void AHit()
    {
        Hit(0);
        Shows("plays hit");
        Shows("\"5\"\nDialog (0, 3.5) \"Highest Score\"\nScoreUpdater (1, 2.5) \"+5\"\nDialogUpdater (1, 2) \"Bull's Eye\"");
        Engine.Run(0.5f);
        Shows("Highest Score\"\nSpikes (0, 7)\nSpawner (0, 0)\nBall(Clone) (0, -3)\nExplosion(Clone)");
        Engine.Run(0.5f);
        Assert.Null(Find("Explosion(Clone)"));
        Assert.Equal(-2, At("Square(Clone)").x, 0.1);
    }

    [Fact]
    public void Death()
    {
        Play(7);
        Die();
        Shows("plays die");
        Shows("\"7\"\nHighScore (0, 0) \"7\"\nResumeButton (0, -1) interactable: True\nSpikes (0, 7)\nSpawner (0, 0)\nExplosion");
        Assert.Null(Find("Ball(Clone)") ?? Find("Square(Clone)"));
        Assert.Equal(7, DataManager.LoadData().bestScore);
    }

    [Fact]
    public void ResumeOnceAGame()
    {
        Play(7);
        Die();
        Host.Command("resume");
        Shows("The ad was successfully shown.");
        Shows("Score (0, 4) \"7\"\nDialog");
        Die();
        Assert.False(Resumable());
    }

    [Fact]
    public void Restart()
    {
        Play(7);
        Die();
        Host.Command("restart");
        Shows("Score (0, 4) \"0\"");
        // A restart is expected to give back the one resume a game allows.
        Die();
        Assert.True(Resumable());
    }

    [Fact]
    public void Back()
    {
        Play(7);
        Die();
        Host.Command("back");
        Shows("AdManager (0, 0)\nMainMenuUI (0, 0)\nBestScore (0, 2) \"Best Score: 7\"");
    }

    [Fact]
    public void BannerAd()
    {
        Host.Start();
        Assert.True(AdManager.instance.ShowAd());
        Advertisement.loaded = false;
        Assert.False(AdManager.instance.ShowAd());
        Shows("ad: banner\nWarning: Not Ready");
    }

    [Fact]
    public void CameraShake()
    {
        Play();
        Host.Command("shake");
        // The shake command runs two frames, enough to move the camera off x 0; after shakeTime it
        // is expected back at the origin.
        Assert.NotEqual(0, At("Main Camera").x);
        Engine.Run(MyCamera.ins.shakeTime);
        Shows("Main Camera (0, 0)");
    }

    [Fact]
    public void TweenDemos()
    {
        Host.Start();
        Host.Command("demo");
        var target = Find("Target").transform;
        Engine.Run(1);
        Shows("CubeA (-3.97, 1.97)\nCubeB (0.03, 1.97)\nTarget (0.03, 2)");
        Assert.Equal(135, target.eulerAngles.y);
        Engine.Run(1);
        Assert.Equal((2, 0.2), (Math.Round(target.position.x), Math.Round(target.localScale.y, 1)));
        Engine.Run(6);
        Assert.Equal((-2f, -2f, 0f, 1f), (target.position.x, target.position.y, target.eulerAngles.y, target.localScale.y));
        Engine.Run(0.5f);
        Assert.Equal(-3, At("CubeA").x, 0.1);
    }

    [Fact]
    public void IconPreview()
    {
        Host.Start();
        Host.Command("demo");
        Shows("IconPreview (0, -4)\nicon0 (0, 0) sprite: star\nicon1 (0, 0) sprite: heart\nicon2 (0, 0) sprite: coin");
    }

    [Theory]
    [InlineData(9, "Square")]
    [InlineData(10, "Circle")]
    [InlineData(35, "Circle")]
    [InlineData(36, "Triangle")]
    public void ShapeByScore(int score, string kind)
    {
        Play(score);
        Spawner.ins.Spawn(new Vector3(-2, 0, 0));
        // Every shape prefab carries a Square component, so the newest object with one is the
        // shape just spawned, and its name shows the kind chosen for the score.
        Assert.Equal(kind + "(Clone)", Engine.objects.Last(o => o.GetComponent<Square>() != null).name);
    }

    [Theory]
    [InlineData(0.1f, "5 Bull's Eye True")]
    [InlineData(-0.25f, "3 Perfect Hit False")]
    [InlineData(0.3f, "1  False")]
    public void ScoreByDistance(float x, string expected)
    {
        // A best of 5 is saved before the hit; the expected string joins the score, the dialog
        // text and whether "Highest Score" is on screen, so an empty dialog gives two spaces.
        DataManager.SaveData(new PlayerData(5, false, true, false));
        Hit(x);
        Assert.Equal(expected, $"{Find("Score").GetComponent<TextMesh>().text} {Find("DialogUpdater").GetComponent<TextMesh>().text} {Host.Screen().Contains("Highest Score")}");
    }

    [Fact]
    public void NoResumeWithoutAnAd()
    {
        Play();
        // The ad flag goes false before the death, so the panel is expected to offer no resume.
        Advertisement.loaded = false;
        Die();
        Assert.False(Resumable());
    }
}
