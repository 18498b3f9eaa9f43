/*
 * Checks depth sorting and obstacles' random looks. Sorting order is round(-100 × y), so lower
 * sprites draw in front. Static obstacles are sorted once and movable sprites every frame.
 * Obstacles are randomly mirrored and scaled per seed, and an animation flag is set when the
 * player enters one.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void LowerSpritesDrawInFrontStaticOnesOnceMovableOnesEveryFrame()
    {
        Game.Load();
        RandomLookObstacle[] obstacles = Game.Active<RandomLookObstacle>();
        // selfonly is set before Play, so it applies from the first sort.
        obstacles[1].GetComponent<DepthSortByPosition>().selfonly = true;
        Game.Play();
        SpriteRenderer look = obstacles[0].GetComponentInChildren<SpriteRenderer>();
        // -600 is round(-100 × 6), so this obstacle sits at y 6. It keeps that order after being
        // moved, as it is sorted only once.
        Assert.Equal(-600, look.sortingOrder);
        obstacles[0].transform.position = new Vector3(-8, 0);
        Game.Run(Game.Frame);
        Assert.Equal(-600, look.sortingOrder);
        // selfonly: the obstacle has no renderer of its own, and its child's stays unsorted.
        Assert.Equal(0, obstacles[1].GetComponentInChildren<SpriteRenderer>().sortingOrder);

        PlayerMovement player = Game.Find<PlayerMovement>();
        Input.SetAxis("Vertical", -1);
        Game.Run(0.5f);
        // The moving player's order follows its current y.
        Assert.Equal(Mathf.RoundToInt(player.transform.position.y * -100), player.anim.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void ObstaclesAreMirroredHalfTheTimeScaledAndAnimateWhenEntered()
    {
        int mirrored = 0;
        // Ten seeds each give a new scene after one frame. Each scale is within 1 to 1.5, with x
        // equal to y up to sign.
        for (int seed = 0; seed < 10; seed++)
        {
            Game.Load(seed);
            Game.Run(Game.Frame);
            foreach (RandomLookObstacle obstacle in Game.Active<RandomLookObstacle>())
            {
                Vector3 scale = obstacle.transform.localScale;
                Assert.InRange(scale.y, 1, 1.5f);
                Assert.Equal(scale.y, System.Math.Abs(scale.x));
                if (scale.x < 0) mirrored++;
            }
        }
        // 5 to 15 mirrored across all obstacles of ten scenes is about half.
        Assert.InRange(mirrored, 5, 15);

        AnimationOnEnter entered = Game.Find<AnimationOnEnter>();
        // The last seed's scene stays loaded, and moving the PlayerHealth object onto the obstacle
        // sets its animator's play flag.
        Game.Find<PlayerHealth>().transform.position = entered.transform.position;
        Game.Run(Game.Frame);
        Assert.True(entered.GetComponentInChildren<Animator>().GetBool("play"));
    }
}
