using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private bool gameStarted;
    public GameObject playScreen, gameOverScreen;
    public static GameManager instance;
    
    public Text scoreText;
    public int score = 0;
    public Text timeRemain;
    public float timeLeft = 60f;
    private BallController bc;
    public AudioClip scoreSound;
    AudioSource source;
    
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    

    // Start is called before the first frame update
    
    void Start()
    {
        // The first manager to start becomes the shared instance used by the ball; a later one is
        // ignored.
        if (instance == null)
            instance = this;

        playScreen.SetActive(true);
        gameOverScreen.SetActive(false);
        gameStarted = false;
    }



    // Update is called once per frame
    void Update()
    {
        // Labels are redrawn every frame, so any text set elsewhere is overwritten on the next
        // frame.
        timeRemain.text = "Time Remaining: " + timeLeft;
        scoreText.text = "Score: " + score;
        //Create a time limit for how long the player's game should last
        if(gameStarted){
            timeLeft -= Time.deltaTime;
        }
        // Keeps calling GameOver every frame once time runs out.
        if(timeLeft < 0){
            GameOver();
        }
            
        
    }

    public void MadeBasket(){
        score += 1;
        source.PlayOneShot(scoreSound);
        scoreText.text = score + "";

        

    }
    public void GameOver()
    {
        gameOverScreen.SetActive(true);
        gameStarted = false;
        
    }
    public void Play()
    {
        playScreen.SetActive(false);
        gameStarted = true;
        
    }
    public void ExitGame(){
       Application.Quit();
        
    }

    public void Restart(){
        // Reloads the scene at build index 0, resetting score and timer to their defaults.
        SceneManager.LoadScene(0);
    }

}
