// The jobs of ../shared/jobs.md, each on the example's scene loaded afresh.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.TouchPhase;
using static Program;

public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from a reloaded scene after
    /// one 0.1 s frame has run every Start.
    /// </summary>
    public JobTests()
    {
        SceneManager.scenes[0] = Scene;
        SceneManager.LoadScene(0);
        Time.Frame(0.1f);
    }

    /// <summary>
    /// x 540 keeps the ray in the camera's y-z plane; y 960 aims straight ahead.
    /// </summary>
    static void Touch(TouchPhase phase, float y, float deltaTime = 0.1f) => Time.Frame(deltaTime, new Touch(0, phase, new(540, y)));

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual}");

    [Fact]
    public void GrabDragThrow()
    {
        // y 0 hits nothing, and y 1376 gives the direction (0, 416, 1663), which meets the basket
        // 5 up and 20 ahead (416/1663 ≈ 5/20), a collider with no Rigidbody.
        Touch(Began, 0);
        Touch(Began, 1376);
        Touch(Moved, 1920);
        Assert.Equal((false, 0f), (ball.useGravity, ball.velocity.magnitude));
        // At y 960 the ray hits the ball at distance 9.5: 10 to its centre minus the 0.5 radius.
        Touch(Began, 960);
        Assert.True(ball.useGravity);
        ball.velocity = new Vector3(0, 0, 2);
        Touch(Moved, 977.5f);
        Near(new Vector3(0, 1, 0), ball.velocity);
        Touch(Moved, 1920);
        Touch(Moved, 1920, 0);
        Assert.Equal(10, ball.velocity.magnitude, 0.01);
        ball.velocity = new Vector3(0, 2, 0);
        Touch(Ended, 960);
        Touch(Moved, 1920);
        // Speed 2, as set above, now split evenly between y and z.
        Near(new Vector3(0, 1.414f, 1.414f), ball.velocity);
    }

    [Fact]
    public void Slide()
    {
        // Expects the ball 2 along x and 3 back along z from its start.
        Time.Frame(0.5f, new Touch(0, Stationary, default, new(10, 20)), new Touch(1, Moved, default, new(30, 40)));
        Near(new Vector3(2.049f, 9.57f, 28.35f), ball.position);
    }

    [Fact]
    public void Score()
    {
        ball.SendMessage("OnTriggerEnter", basket);
        Time.Frame(0.1f);
        Assert.Equal(new[] { gm.scoreSound }, gm.GetComponent<AudioSource>().played);
        Assert.Equal("Score: 1", gm.scoreText.text);
    }

    [Fact]
    public void PutBack()
    {
        // Sets all four to (1, 0, 0) so that the assert can tell each one was reset.
        ball.transform.position = ball.velocity = ball.angularVelocity = restartPlacement.transform.eulerAngles = Vector3.right;
        ball.useGravity = true;
        ball.SendMessage("OnTriggerEnter", restartPlacement);
        Assert.Equal((new Vector3(0.049f, 9.57f, 31.35f), Vector3.zero, Vector3.zero, Vector3.zero, false),
            (ball.position, ball.velocity, ball.angularVelocity, restartPlacement.transform.eulerAngles, ball.useGravity));
    }

    [Fact]
    public void StartPlayTimeUp()
    {
        Time.Frame(1);
        Assert.Equal((true, false, "Time Remaining: 60", "Score: 0"),
            (gm.playScreen.activeSelf, gm.gameOverScreen.activeSelf, gm.timeRemain.text, gm.scoreText.text));
        gm.Play();
        Time.Frame(0.25f);
        Assert.Equal((false, 59.75f), (gm.playScreen.activeSelf, gm.timeLeft));
        // 61 one-second frames from 59.75 leave -0.25.
        for (int i = 0; i < 61; i++) {
            Time.Frame(1);
        }
        Assert.Equal((true, -0.25f), (gm.gameOverScreen.activeSelf, gm.timeLeft));
    }

    [Fact]
    public void Restart()
    {
        // Kept because gm follows GameManager.instance, which the assert expects to be a new
        // manager after Restart.
        GameManager old = gm;
        old.timeLeft = old.score = 5;
        old.Restart();
        Time.Frame(0.1f);
        ball.SendMessage("OnTriggerEnter", basket);
        Assert.Equal((1, 60f, true, 5), (gm.score, gm.timeLeft, gm.playScreen.activeSelf, old.score));
    }

    [Fact]
    public void Exit()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        gm.ExitGame();
        Assert.True(quit);
    }
}
