/*
 * Checks the gun: aiming at the mouse, fire rate and recoil, bullet speed, lifetime and pooling,
 * the timed swap between square and triangle shapes, and sorting order against the player. Mouse
 * positions are in screen pixels; Game.Load's (640, 360) is the screen centre, so x 40 is far left
 * and x 1280 the right edge. Input persists between Run calls until changed, so a held button
 * keeps firing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests
{
    [Fact]
    public void AimsAtTheMouseAndFiresEveryPointThreeSecondsWithRecoil()
    {
        Game.Load();
        Game.Play();
        GunScript gun = Game.Find<GunScript>();
        AudioSource shot = gun.GetComponents<AudioSource>()[0];
        // Aiming left turns the gun to 180° and sets localScale.y to -1 so the sprite is not
        // upside down.
        Input.mousePosition = new Vector3(40, 360);
        Game.Run(0.5f);
        Assert.Equal(180, gun.transform.rotation.eulerAngles.z, 0.01f);
        Assert.Equal(-1, gun.transform.localScale.y);

        // Holding the button fires on the next frame. The first bullet is square, its pitch varies
        // within 0.9–1.1, and it takes the gun's rotation.
        Input.SetMouseButton(true);
        Game.Run(Game.Frame);
        BulletScript bullet = Assert.Single(Game.Active<BulletScript>());
        Assert.Equal("BulletSquare", bullet.gameObject.tag);
        Assert.Equal(180, bullet.transform.rotation.eulerAngles.z, 0.01f);
        Assert.True(shot.isPlaying);
        Assert.InRange(shot.pitch, 0.9f, 1.1f);
        // One bullet after 0.25 s and two after 0.35 s puts the fire interval between them, at 0.3
        // s.
        Game.Run(0.25f);
        Assert.Single(Game.Active<BulletScript>());
        Game.Run(0.1f);
        Assert.Equal(2, Game.Active<BulletScript>().Length);
        // Recoil pushes the player opposite the aim: shooting left moves it right past x 1.
        Assert.True(gun.player.transform.position.x > 1);
    }

    [Fact]
    public void BulletsFlyThirtyUnitsASecondForASecondAndReturnToThePool()
    {
        Game.Load();
        Game.Play();
        Input.mousePosition = new Vector3(1280, 360);
        Game.Run(0.5f);
        Input.SetMouseButton(true);
        Game.Run(Game.Frame);
        Input.SetMouseButton(false);
        BulletScript bullet = Game.Active<BulletScript>()[0];
        float x = bullet.transform.position.x;
        Game.Run(0.5f);
        // 15 units in 0.5 s is 30 units a second.
        Assert.Equal(x + 15, bullet.transform.position.x, 0.01f);
        Game.Run(0.55f);
        // Gone by 1.05 s, so a bullet lives about a second.
        Assert.False(bullet.gameObject.activeSelf);

        // Twenty shots in six seconds come from the prefab's ten copies.
        Input.SetMouseButton(true);
        Game.Run(6);
        // A shot every 0.3 s with one-second lives leaves three or four alive at once.
        Assert.InRange(Game.Active<BulletScript>().Length, 3, 4);
        // Engine.objects includes inactive objects, so eleven bullet objects after twenty shots
        // shows no new ones were made.
        Assert.Equal(11, Engine.objects.Count(o => o.GetComponent<BulletScript>() != null));
    }

    [Fact]
    public void SwapsSquareAndTriangleAfterFiveSecondsThenEveryTwoAndAHalfToFive()
    {
        Game.Load();
        Game.Play();
        GunScript gun = Game.Find<GunScript>();
        AudioSource[] audio = gun.GetComponents<AudioSource>();
        // The first swap falls between 4.9 s and 5.1 s. Afterwards the back renderer shows the
        // shape not in use.
        Game.Run(4.9f);
        Assert.Same(gun.sprBox, gun.gunRenderer.sprite);
        Game.Run(0.2f);
        Assert.Same(gun.sprTri, gun.gunRenderer.sprite);
        Assert.Same(gun.sprBox, gun.gunBackRenderer.sprite);
        // Switching to triangle plays audio[1] and sets the tooltip's triangle flag and both
        // animators' switch flags.
        Assert.True(audio[1].isPlaying);
        Assert.True(gun.tooltipAnim.GetBool("triangle"));
        Assert.True(gun.gunRenderer.GetComponent<Animator>().GetBool("switch"));
        Assert.True(gun.player.anim.GetBool("switch"));

        // Triangle shots sound higher.
        Input.SetMouseButton(true);
        Game.Run(Game.Frame);
        Assert.Equal("BulletTriangle", Game.Active<BulletScript>()[0].gameObject.tag);
        // Triangle shots play at pitch 1.1–1.3, above the square's 0.9–1.1.
        Assert.InRange(audio[0].pitch, 1.1f, 1.3f);
        Input.SetMouseButton(false);

        // Still triangle about 2.3 s after the swap and square again by 4.9 s, so the next swap
        // came within that window.
        Game.Run(2.3f);
        Assert.Same(gun.sprTri, gun.gunRenderer.sprite);
        Game.Run(2.6f);
        Assert.Same(gun.sprBox, gun.gunRenderer.sprite);
        Assert.True(audio[2].isPlaying);
        Assert.True(gun.tooltipAnim.GetBool("square"));
    }

    [Fact]
    public void SortsJustBehindThePlayerOnlyWhileAimingUpward()
    {
        Game.Load();
        Game.Play();
        GunScript gun = Game.Find<GunScript>();
        Input.SetAxis("Vertical", -1);
        Game.Run(0.3f);
        Input.SetAxis("Vertical", 0);
        Game.Run(Game.Frame);
        // depth is the player's own order: round(-100 × y). Walking down makes y negative and
        // depth positive.
        int depth = Mathf.RoundToInt(gun.player.transform.position.y * -100);

        // Aiming up, the gun draws one below the player and its back two below.
        Input.mousePosition = new Vector3(640, 700);
        Game.Run(Game.Frame);
        Assert.Equal(depth - 1, gun.gunRenderer.sortingOrder);
        Assert.Equal(depth - 2, gun.gunBackRenderer.sortingOrder);
        // Aiming sideways or down, the gun draws one above the player.
        Input.mousePosition = new Vector3(1200, 360);
        Game.Run(Game.Frame);
        Assert.Equal(depth + 1, gun.gunRenderer.sortingOrder);
        Input.mousePosition = new Vector3(640, 20);
        Game.Run(Game.Frame);
        Assert.Equal(depth + 1, gun.gunRenderer.sortingOrder);
    }
}
