/*
 * Checks the menu: it opens paused, P, Escape and Toggle switch between menu and game, the score
 * counts ten a second, and mute is global. It also checks the death sequence, game over with its
 * stored highscore, and restart. PlayerPrefs keeps values across tests, so the highscore tests set
 * it before loading.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OpensPausedAndTheKeysOrPlayButtonToggleTheGame()
    {
        Game.Load();
        // Without Play, a second of frames leaves time stopped and the score at "0".
        Game.Run(1);
        MenuScript menu = Game.Find<MenuScript>();
        AudioSource music = menu.GetComponent<AudioSource>();
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.menuUI.activeSelf);
        Assert.Equal("0", menu.scoreText.text);

        // Starting play plays the music at full volume.
        Game.Press(KeyCode.P);
        Assert.True(menu.gameUI.activeSelf && !menu.menuUI.activeSelf);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume);
        Game.Run(1);

        // Escape brings the menu back and lowers music to 0.4.
        Game.Press(KeyCode.Escape);
        Assert.True(menu.menuUI.activeSelf);
        Assert.Equal(0.4f, music.volume);
        string score = menu.scoreText.text;
        // While paused, a held Horizontal axis neither moves the player nor changes the score.
        Input.SetAxis("Horizontal", 1);
        Game.Run(1);
        Assert.Equal(score, menu.scoreText.text);
        Assert.Equal(0, Game.Find<PlayerMovement>().transform.position.x);

        // Toggle, the method behind the play button, resumes as P does.
        menu.Toggle();
        Assert.True(menu.gameUI.activeSelf);
    }

    [Fact]
    public void ScoresTenPointsASecondOfPlay()
    {
        Game.Load();
        Game.Play();
        Game.Run(3);
        // 29 to 31 after three seconds allows for the frames spent inside Play.
        Assert.InRange(int.Parse(Game.Find<MenuScript>().scoreText.text), 29, 31);
    }

    [Fact]
    public void MuteSilencesEverySoundAndAgainBringsItBack()
    {
        Game.Load();
        // Mute works from the menu and sets the global AudioListener.volume. ToggleAudio restores
        // it.
        Game.Press(KeyCode.M);
        Assert.Equal(0, AudioListener.volume);
        Game.Find<MenuScript>().ToggleAudio();
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void DeathFreezesAndFadesThenGameOverSavesTheNewHighscoreAndIgnoresPause()
    {
        // A zero highscore makes any score a new one.
        PlayerPrefs.SetInt("highscore", 0);
        Game.Load();
        Game.Play();
        MenuScript menu = Game.Find<MenuScript>();
        PlayerMovement player = Game.Find<PlayerMovement>();
        Game.Die();
        string score = menu.scoreText.text;
        // Death disables the player's movement, gun and physics, slows time to 0.4 and turns on
        // grayscale.
        Assert.False(player.enabled || player.GetComponentInChildren<GunScript>().enabled || player.rigidbody.simulated);
        Assert.Equal(0.4f, Time.timeScale);
        Assert.True(menu.grayscale.enabled);

        // By 2 s the grayscale ramp has gone negative and the camera has zoomed in below size 15.
        // Game over appears only between 2 s and 4.1 s.
        Game.Run(2);
        Assert.True(menu.grayscale.rampOffset < 0 && menu.cam.orthographicSize < 15);
        Assert.False(menu.gameoverUI.activeSelf);
        Game.Run(2.1f);
        Assert.True(menu.gameoverUI.activeSelf && !menu.gameUI.activeSelf);
        // The score captured just after death matches the game-over score, so scoring stopped at
        // death.
        Assert.Equal("Score: " + score, menu.scoreTextGameover.text);
        Assert.Equal("New highscore!", menu.highscoreTextGameover.text);
        Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("highscore"));

        // At game over, neither P nor Toggle hides the game-over screen or opens the menu.
        Game.Press(KeyCode.P);
        menu.Toggle();
        Assert.True(menu.gameoverUI.activeSelf && !menu.menuUI.activeSelf);
    }

    [Fact]
    public void RestartLoadsTheSceneAfreshAndAnUnbeatenHighscoreStays()
    {
        PlayerPrefs.SetInt("highscore", 5000);
        Game.Load();
        Game.Play();
        Game.Die();
        Game.Run(4.1f);
        MenuScript menu = Game.Find<MenuScript>();
        Assert.Equal("Highscore: 5000", menu.highscoreTextGameover.text);
        Assert.Equal(5000, PlayerPrefs.GetInt("highscore"));

        // Restart reloads the scene. The menu is found again because the earlier reference belongs
        // to the old scene, and the fresh scene opens on the menu showing the stored 5000.
        menu.Restart();
        Game.Run(Game.Frame);
        menu = Game.Find<MenuScript>();
        Assert.True(menu.menuUI.activeSelf);
        Assert.Equal("Highscore: 5000", menu.highscoreText.text);
    }
}
