/*
 * Runs pause, score and game over for the scene. While playing, score rises by one every tenth of
 * a second of scaled time, and pausing freezes time through timeScale. GameOver slows time, greys
 * the screen and zooms in; after four real seconds the game over panel shows and a better score is
 * saved to PlayerPrefs under highscore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class MenuScript : MonoBehaviour {
    public bool pause = true;
    public GameObject gameUI;
    public GameObject menuUI;
    public GameObject gameoverUI;
    public Text scoreText;
    public Text scoreTextGameover;
    public Text highscoreText;
    public Text highscoreTextGameover;
    public Texture2D cursorTex;
    public Camera cam;
    public Grayscale grayscale;
    AudioSource music;
    bool audio = true;

    int highscore = 0;
    int score = 0;
    float scoreTimer = 0;
    float fadeTimer = 0;
    bool gameOver = false;
	// Use this for initialization
	void Start () {
        // GetInt returns 0 when no highscore is stored, so 0 leaves the default labels.
        highscore = PlayerPrefs.GetInt("highscore");
        if (highscore != 0)
        {
            highscoreText.text = "Highscore: " + highscore;
            highscoreTextGameover.text = "Highscore: " + highscore;
        }
        scoreText.text = "" + score;
        music = GetComponent<AudioSource>();
        if (pause)
            Time.timeScale = 0;
        // The hotspot (72,72) is in cursor texture pixels.
        Cursor.SetCursor(cursorTex, new Vector2(72f,72f), CursorMode.Auto);
    }
	
	// Update is called once per frame
	void Update () {
		if(gameOver)
        {
            // At four seconds the ramp offset reaches -1/6 (4 / 4 / 6).
            grayscale.rampOffset = -fadeTimer / 4 / 6;
            // Unscaled time keeps the fade and zoom running at real speed while timeScale is 0.4.
            fadeTimer += Time.unscaledDeltaTime;
            cam.orthographicSize -= Time.unscaledDeltaTime;
            // Past four seconds this block runs every frame, showing the panel again and resetting
            // zoom and ramp; a saved score stops counting as new because highscore is updated.
            if (!pause && fadeTimer > 4)
            {
                gameUI.SetActive(false);
                menuUI.SetActive(false);
                gameoverUI.SetActive(true);
                cam.orthographicSize = 15;
                grayscale.rampOffset = 0;
                scoreTextGameover.text = "Score: " + score;
                if (score > highscore)
                {
                    PlayerPrefs.SetInt("highscore", score);
                    highscoreTextGameover.text = "New highscore!";
                    highscore = score;
                }
            }
            return;
        }
        if (pause) Time.timeScale = 0;
        else Time.timeScale = 1;
        if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape))
        {
            Toggle();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            ToggleAudio();
        }

        scoreTimer += Time.deltaTime;
        if(scoreTimer >= 0.1f)
        {
            // Subtracting 0.1 rather than resetting keeps leftover time, so a 0.25 s frame adds 1
            // point and carries 0.15.
            scoreTimer -= 0.1f;
            score++;
            scoreText.text = "" + score;
        }
	}

    public void Restart()
    {
        SceneManager.LoadScene(0);
    }

    public void Toggle()
    {
        // Pausing is disabled once the game is over.
        if (gameOver)
            return;
        pause = !pause;
        gameUI.SetActive(!pause);
        menuUI.SetActive(pause);
        if (pause)
            music.volume = 0.4f;
        else
            music.volume = 1f;
        if (!music.isPlaying) music.Play();
    }

    public void GameOver()
    {
        music.Stop();
        grayscale.enabled = true;
        gameOver = true;
        Time.timeScale = 0.4f;
    }

    public void ToggleAudio()
    {
        audio = !audio;
        if (!audio)
            AudioListener.volume = 0;
        else
            AudioListener.volume = 1;
    }
}
