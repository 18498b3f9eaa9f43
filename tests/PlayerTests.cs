/*
 * Checks the player: walking speed and diagonals, facing up, losing hearts to enemy contact with a
 * second of flashing that blocks further hits, footstep sound and dust, and the camera's follow
 * and shake. Each test loads the seeded scene and starts play first.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalksAtWalkSpeedNoFasterOnDiagonalsAndFacingUpReverts()
    {
        Game.Load();
        Game.Play();
        PlayerMovement player = Game.Find<PlayerMovement>();
        Input.SetAxis("Horizontal", 1);
        // 4.7 to 5.1 units in 0.5 s is about 10 units a second.
        Game.Run(0.5f);
        Assert.InRange(player.transform.position.x, 4.7f, 5.1f);
        Assert.True(player.anim.GetBool("walking"));

        // With both axes at 1 the speed is still 10, so diagonal input is normalised.
        Input.SetAxis("Vertical", 1);
        Game.Run(Game.Frame);
        Assert.Equal(10, player.rigidbody.velocity.magnitude, 0.001);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        // After up input stops, faceUp stays true past 0.25 s and reverts by 0.35 s.
        Game.Run(0.25f);
        Assert.False(player.anim.GetBool("walking"));
        Assert.True(player.faceUp);
        Game.Run(0.1f);
        Assert.False(player.faceUp);
    }

    [Fact]
    public void AnEnemyTouchCostsAHeartThenASecondOfRedFlashingBlocksHits()
    {
        Game.Load();
        Game.Play();
        PlayerHealth health = Game.Find<PlayerHealth>();
        SpriteRenderer[] sprites = health.GetComponentsInChildren<SpriteRenderer>();
        // This waits up to 30 s for an enemy to reach the player. heart3 is hidden and its grey
        // counterpart gheart3 is shown.
        for (int i = 0; i < 60 * 30 && health.heart3.enabled; i++)
            Game.Run(Game.Frame);
        Assert.True(!health.heart3.enabled && health.gheart3.enabled);
        Assert.True(health.GetComponent<AudioSource>().isPlaying);

        // During the flash sprites[1] is tinted while sprites[0] stays white, and Damage is
        // ignored.
        Game.Run(0.1f);
        Assert.NotEqual(Color.white, sprites[1].color);
        Assert.Equal(Color.white, sprites[0].color);
        health.Damage();
        Assert.True(health.heart2.enabled);
        // After a total of 1.1 s the tint is gone and Damage takes heart2.
        Game.Run(1);
        Assert.Equal(Color.white, sprites[1].color);
        health.Damage();
        Assert.False(health.heart2.enabled);
    }

    [Fact]
    public void AFootstepPlaysTheStepSoundWithAVariedPitchAndAPuffOfDust()
    {
        Game.Load();
        Game.Play();
        Footsteps steps = Game.Find<Footsteps>();
        // Footstep is called directly. Within 0.07 s the sound and the dust particles play, at
        // pitch 0.8 to 1.2.
        steps.Footstep();
        Game.Run(0.07f);
        AudioSource sound = steps.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && steps.parts.isPlaying);
        Assert.InRange(sound.pitch, 0.8f, 1.2f);
    }

    [Fact]
    public void TheCameraFollowsPlayerAndMouseAndAWeakerShakeKeepsTheStrongerOne()
    {
        Game.Load();
        Game.Play();
        CameraFollow follow = Game.Find<CameraFollow>();
        Input.mousePosition = new Vector3(1280, 360);
        // Six seconds let the camera settle on its follow point.
        Game.Run(6);
        // The mouse is 640 pixels, 26.7 units, right of the camera: x = 0.2 * (x + 26.7).
        Assert.Equal(6.67f, follow.transform.position.x, 0.01f);

        // The weaker second shake must not cut the first short. Even 0.1 s later, a single-frame
        // move over 0.2 units with the camera otherwise settled shows the strong shake still
        // running.
        follow.MakeThatScreenShakeBaby(0.5f, 20);
        follow.MakeThatScreenShakeBaby(0.03f, 3);
        Game.Run(0.1f);
        float jump = 0;
        for (int i = 0; i < 10; i++)
        {
            Vector3 last = follow.transform.position;
            Game.Run(Game.Frame);
            jump = System.Math.Max(jump, (follow.transform.position - last).magnitude);
        }
        Assert.True(jump > 0.2f);
    }
}
