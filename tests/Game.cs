using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays scene 0 as the start builds it, through the stand-in's input and frame loop.
/// </summary>
static class Game
{
    public const float Frame = 1f / 60f;

    // Scene 0 afresh, with the input released and Random fixed; no frame has run yet.
    public static void Load(int seed = 3)
    {
        Random.InitState(seed);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.SetMouseButton(false);
        Input.mousePosition = new Vector3(640, 360);
        SceneManager.AddScene(0, Program.BuildScene);
        SceneManager.LoadScene(0);
    }

    // Leaves the menu with P, until time runs.
    public static void Play()
    {
        Run(Frame);
        Press(KeyCode.P);
        Run(2 * Frame);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++)
            Engine.Frame(Frame);
    }

    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Run(Frame);
    }

    public static T Find<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    public static T[] Active<T>() where T : Component
    {
        return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    // Plays on until the spawner sends its first enemy.
    public static EnemyScript FirstEnemy()
    {
        for (int i = 0; i < 60 * 20 && Active<EnemyScript>().Length == 0; i++)
            Run(Frame);
        Run(Frame);
        return Active<EnemyScript>()[0];
    }

    // A bullet of that shape from the gun's prefab, laid on the enemy for one frame.
    public static BulletScript Hit(EnemyScript enemy, bool square)
    {
        GameObject obj = Object.Instantiate(Find<GunScript>().bullet);
        obj.SetActive(true);
        BulletScript bullet = obj.GetComponent<BulletScript>();
        bullet.Init(square, enemy.transform.position, Quaternion.Euler(Vector3.zero));
        Run(Frame);
        return bullet;
    }

    // Three hits, each after the last one's second of flashing.
    public static void Die()
    {
        PlayerHealth health = Find<PlayerHealth>();
        health.Damage();
        Run(1.1f);
        health.Damage();
        Run(1.1f);
        health.Damage();
    }
}
