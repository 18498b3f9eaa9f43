/*
 * Checks enemy spawning, chasing, toughness, how bullets of each shape affect an enemy, and the
 * chewing sound, all in scene 0 driven through the Game helper. Every test starts with Game.Load
 * and Game.Play, so Random is seeded with 3 and time is running. The exact spawn gaps and the
 * presence of a large enemy depend on that seed. Enemies are counted with Game.Active, which sees
 * only active objects, so an enemy waiting in a pool is not counted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void SpawnsAfterNineToTwelveSecondsThenSoonerFromPoolsOfFifteen()
    {
        Game.Load();
        Game.Play();
        List<float> spawns = new List<float>();
        // The loop steps one frame at a time and records the time before the frame in which the
        // active count rose. It stops at three spawns or 60 seconds, so a spawn is timed up to one
        // frame early.
        for (float t = 0; spawns.Count < 3 && t < 60; t += Game.Frame)
        {
            int before = Game.Active<EnemyScript>().Length;
            Game.Run(Game.Frame);
            if (Game.Active<EnemyScript>().Length > before)
                spawns.Add(t);
        }
        Assert.InRange(spawns[0], 9, 12);
        // Each later gap is shorter: 13.7 s, then 13.4 s. The 0.05 s tolerance is about three
        // frames of 1/60 s.
        Assert.Equal(13.7, spawns[1] - spawns[0], 0.05);
        Assert.Equal(13.4, spawns[2] - spawns[1], 0.05);

        // An empty pool skips the spawn; one that ends goes back to its own pool.
        EnemyScript first = Game.Active<EnemyScript>()[0];
        // Twenty requests for the same kind as first would exceed a pool of fifteen, so the extra
        // requests must spawn nothing. The kind is told apart by isBox.
        for (int i = 0; i < 20; i++)
            Game.Find<SpawnScript>().SpawnEnemy(first);
        EnemyScript[] kind = Game.Active<EnemyScript>().Where(e => e.isBox == first.isBox).ToArray();
        Assert.Equal(15, kind.Length);
        // The count returns to 15, not 14, after another request, so the enemy switched off here
        // was refilled from this kind's pool.
        kind[1].gameObject.SetActive(false);
        Game.Run(Game.Frame);
        Game.Find<SpawnScript>().SpawnEnemy(first);
        Assert.Equal(15, Game.Active<EnemyScript>().Count(e => e.isBox == first.isBox));
    }

    [Fact]
    public void EnemiesChaseWithAPulsingSpeedAndAboutOneInTenIsLargeSlowAndTough()
    {
        Game.Load();
        Game.Play();
        // FirstEnemy plays on until the spawner's first enemy appears, then one more frame.
        EnemyScript enemy = Game.FirstEnemy();
        float fastest = 0, slowest = 100;
        // This samples 120 frames, two seconds, of the enemy's physics speed. fastest starts at 0
        // and slowest at 100, so the first sample replaces both.
        for (int i = 0; i < 120; i++)
        {
            Game.Run(Game.Frame);
            float speed = enemy.GetComponent<Rigidbody2D>().velocity.magnitude;
            fastest = System.Math.Max(fastest, speed);
            slowest = System.Math.Min(slowest, speed);
        }
        // It set out from the spawner, 20 units away.
        Assert.True(enemy.transform.position.magnitude < 10);
        Assert.True(fastest > 12 && slowest < 6);

        // Fourteen more requests fill this kind up to its pool of fifteen, so kind holds every
        // enemy of that shape.
        for (int i = 0; i < 14; i++)
            Game.Find<SpawnScript>().SpawnEnemy(enemy);
        EnemyScript[] kind = Game.Active<EnemyScript>().Where(e => e.isBox == enemy.isBox).ToArray();
        foreach (EnemyScript e in kind)
        {
            // Speed 6 marks the large enemy. Its scale is exactly 2 for a box and 2.8 otherwise,
            // while normal ones are random within 1.5–1.75 or 1.75–2. A large enemy is therefore
            // always bigger than a normal one.
            if (e.speed == 6)
                Assert.Equal(e.isBox ? 2 : 2.8f, e.transform.localScale.x, 0.001f);
            else
                Assert.InRange(e.transform.localScale.x, e.isBox ? 1.5f : 1.75f, e.isBox ? 1.75f : 2);
        }
        // First throws if none of the fifteen is large. With about one in ten large and the fixed
        // seed, one is expected.
        EnemyScript large = kind.First(e => e.speed == 6);
        large.transform.position = new Vector3(0, -40);
        // Own-shape hits: the large enemy still shows its sprite after two and loses it on the
        // third. A normal enemy in the third test dies on the second.
        Game.Hit(large, large.isBox);
        Game.Hit(large, large.isBox);
        Assert.True(large.GetComponentInChildren<SpriteRenderer>().enabled);
        Game.Hit(large, large.isBox);
        Assert.False(large.GetComponentInChildren<SpriteRenderer>().enabled);

        // Repooled and sent again as a normal enemy, it has its normal speed back.
        Game.Run(2.1f);
        // After 2.1 s the dead large enemy is back in its pool. This request reuses it with normal
        // scale, below 2, and normal speed 12.
        Game.Find<SpawnScript>().SpawnEnemy(enemy);
        Assert.True(large.gameObject.activeSelf && large.transform.localScale.x < 2);
        Assert.Equal(12, large.speed);
    }

    [Fact]
    public void TheOtherShapeSplitsTheEnemyAndItsOwnShapeHurtsItTillDeadContactsAreIgnored()
    {
        Game.Load();
        Game.Play();
        EnemyScript enemy = Game.FirstEnemy();
        AudioSource[] audio = enemy.GetComponents<AudioSource>();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        SpriteRenderer sprite = enemy.GetComponentInChildren<SpriteRenderer>();

        // A bullet of the other shape is used up on contact. A second enemy of the same kind
        // appears at the hit enemy's exact position, audio[1] plays, and the enemy's x velocity
        // drops to about 5 at most.
        Assert.False(Game.Hit(enemy, !enemy.isBox).gameObject.activeSelf);
        // Single expects exactly one other enemy, so no spawn may fall in this frame.
        EnemyScript split = Game.Active<EnemyScript>().Single(e => e != enemy);
        Assert.Equal(enemy.isBox, split.isBox);
        Assert.Equal(enemy.transform.position, split.transform.position);
        Assert.True(audio[1].isPlaying);
        Assert.True(body.velocity.x <= 5.01f);
        // The split is switched off so that later counts see only enemy.
        split.gameObject.SetActive(false);

        // A first own-shape hit also uses up the bullet. It plays audio[0], sets the animator's
        // damage flag and pushes x velocity to at least 7, but the enemy lives.
        Assert.False(Game.Hit(enemy, enemy.isBox).gameObject.activeSelf);
        Assert.True(audio[0].isPlaying && sprite.GetComponent<Animator>().GetBool("damage"));
        Assert.True(body.velocity.x >= 7);
        Assert.True(sprite.enabled);
        // The second own-shape hit kills it: particles play, and both sprite and physics are off.
        Game.Hit(enemy, enemy.isBox);
        Assert.True(enemy.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(sprite.enabled || body.simulated);

        // A dead enemy ignores bullets: an other-shape bullet stays active and no split appears.
        Assert.True(Game.Hit(enemy, !enemy.isBox).gameObject.activeSelf);
        Assert.Single(Game.Active<EnemyScript>());
        // Within two seconds the dead enemy switches itself off, back into its pool.
        Game.Run(2);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void ChewingPlaysAboutHalfTheTimeWithinTenPercentPitch()
    {
        Game.Load();
        Game.Play();
        ChewAudioEvent chew = Game.FirstEnemy().GetComponentInChildren<ChewAudioEvent>();
        AudioSource sound = chew.GetComponent<AudioSource>();
        int played = 0;
        for (int i = 0; i < 200; i++)
        {
            // Stopping before each call makes isPlaying reflect this call alone.
            sound.Stop();
            chew.PlayAudio();
            if (!sound.isPlaying) continue;
            played++;
            Assert.InRange(sound.pitch, 0.9f, 1.1f);
        }
        // 70 to 130 plays out of 200 is about half.
        Assert.InRange(played, 70, 130);
    }
}
