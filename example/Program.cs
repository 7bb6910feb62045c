// The example run: it does the Unity player's part and prints what the game shows after each step.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.TouchPhase;

public static class Program
{
    public static Rigidbody ball;
    public static Collider basket, restartPlacement;
    /// <summary>
    /// Read from GameManager.instance on every use, not stored, so after a scene reload it gives
    /// whatever manager is registered at that moment.
    /// </summary>
    public static GameManager gm => GameManager.instance;

    // Build index 0; plain objects stand for the screens, labels and sound.
    public static void Scene()
    {
        Add<Camera>("MainCamera").transform.position = new(0.049f, 9.57f, 21.35f);
        ball = Add<Rigidbody>("Player");
        // The camera and the ball share x and y, and the ball is 10 ahead along +Z, so a touch at
        // the screen centre (540, 960) casts the ray (0, 0, 1) straight at it.
        ball.transform.position = new(0.049f, 9.57f, 31.35f);
        ball.useGravity = false;
        ball.gameObject.AddComponent<Collider>();
        ball.gameObject.AddComponent<BallController>();
        // The manager shares its object with the AudioSource, which is how Step finds the list of
        // played sounds.
        GameManager manager = Add<AudioSource>().gameObject.AddComponent<GameManager>();
        manager.playScreen = new GameObject();
        manager.gameOverScreen = new GameObject();
        manager.scoreText = Add<Text>();
        manager.timeRemain = Add<Text>();
        manager.scoreSound = new AudioClip();
        basket = Add<Collider>("Basket");
        basket.transform.position = new(0.049f, 14.57f, 41.35f);
        restartPlacement = Add<Collider>("RestartPlacement");
    }

    static T Add<T>(string tag = null) where T : Component, new() => new GameObject { tag = tag }.AddComponent<T>();

    static void Main()
    {
        // LoadScene marks the old objects destroyed and then calls this method, so every load of
        // index 0 rebuilds the same scene.
        SceneManager.scenes[0] = Scene;
        // Application.Quit only raises quitting, so this handler is what ends the process.
        Application.quitting += () => Environment.Exit(0);
        SceneManager.LoadScene(0);
        Step("start");
        gm.Play();
        Step("play");
        Step("grab", new Touch(0, Began, new(540, 960)));
        Step("drag", new Touch(0, Moved, new(540, 1000), new(0, 40)));
        Step("throw", new Touch(0, Ended, new(540, 1000)));
        Step("slide", new Touch(0, Moved, new(500, 900), new(10, 20)), new Touch(1, Moved, new(600, 900), new(30, 40)));
        // No physics runs, so trigger contacts are sent by name to every component on the ball.
        ball.SendMessage("OnTriggerEnter", basket);
        Step("basket");
        ball.SendMessage("OnTriggerEnter", restartPlacement);
        Step("put back");
        // Runs one-second frames until the game-over screen is active.
        while (!gm.gameOverScreen.activeSelf) {
            Time.Frame(1);
        }
        Step("time up");
        gm.Restart();
        Step("restart");
        gm.ExitGame();
    }

    static void Step(string name, params Touch[] touches)
    {
        Time.Frame(0.1f, touches);
        Console.WriteLine($"{name}: {gm.timeRemain.text}, {gm.scoreText.text}, sounds {gm.GetComponent<AudioSource>().played.Count}, "
            + $"screens {gm.playScreen.activeSelf} {gm.gameOverScreen.activeSelf}, ball {ball.position} {ball.velocity} {ball.useGravity}");
    }
}
