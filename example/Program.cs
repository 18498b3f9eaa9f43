/*
 * Builds the game's scene in code by adding components to objects and wiring their references to
 * each other, then drives play from console lines. Each command either sets held input, presses a
 * key, or calls a menu button handler; only "key" and "wait" advance the engine, by fixed frames
 * of 1/60 second. Main registers BuildScene as scene 0 before loading it, and every load of scene
 * 0 runs BuildScene again, which reassigns the static menu, health and gun fields that Run and
 * Show read. Show prints one status line built from those objects.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The start: builds the game's scene in code, as the scene file would, and plays it at 60 frames
/// a second from commands typed one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Length of one frame in real seconds; wait turns its seconds into frames with it, e.g. "wait
    /// 2.5" gives RoundToInt(2.5 / frame) = 150 frames.
    /// </summary>
    const float frame = 1f / 60f;
    /// <summary>
    /// Real seconds stepped by this class. BuildScene never resets it, so it keeps counting across
    /// scene loads. Show prints it as t.
    /// </summary>
    static float played;
    /// <summary>
    /// These three fields are filled by BuildScene and replaced on each build, so commands always
    /// reach the objects of the current scene.
    /// </summary>
    static MenuScript menu;
    static PlayerHealth health;
    static GunScript gun;

    public static void Main()
    {
        // Makes float.TryParse and the F1 formats in Show use a dot for decimals whatever the
        // machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.AddScene(0, BuildScene);
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator; a blank or all-space line gives no words and
            // is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Any line Run rejects is echoed back, including a known command with missing or
            // unparsable arguments.
            if (!Run(words))
                Console.WriteLine("unknown command: " + line);
        }
    }

    static bool Run(string[] words)
    {
        // Empty when only the command word was typed; no branch accepts an empty argument, so such
        // a line is rejected.
        string arg = words.Length > 1 ? words[1] : "";
        float x, y;
        KeyCode key;
        // A key press runs exactly one frame. Input.NextFrame at the start of that frame makes
        // GetKeyDown true for it alone.
        if (words[0] == "key" && Enum.TryParse(arg, out key))
        {
            Input.PressKey(key);
            Step();
        }
        else if (words[0] == "axis" && words.Length == 3 && float.TryParse(words[2], out x))
            Input.SetAxis(arg, x);
        else if (words[0] == "mouse" && words.Length == 3 && float.TryParse(arg, out x) && float.TryParse(words[2], out y))
            Input.mousePosition = new Vector3(x, y, 0);
        else if (words[0] == "fire" && (arg == "0" || arg == "1"))
            Input.SetMouseButton(arg == "1");
        else if (words[0] == "click" && arg == "Toggle")
            menu.Toggle();
        else if (words[0] == "click" && arg == "ToggleAudio")
            menu.ToggleAudio();
        else if (words[0] == "click" && arg == "Restart")
            menu.Restart();
        else if (words[0] == "wait" && float.TryParse(arg, out x))
        {
            // Rounds to whole frames: "wait 1" gives 60 frames, and "wait 0.005" gives 0, so
            // nothing runs and nothing is shown.
            int frames = Mathf.RoundToInt(x / frame);
            for (int i = 1; i <= frames; i++)
            {
                Step();
                // One line per 60 frames and one at the end; e.g. 150 frames print after frames
                // 60, 120 and 150.
                if (i % 60 == 0 || i == frames)
                    Show();
            }
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// Advances real time by one frame. Played grows even when Time.timeScale is 0, because
    /// Engine.Frame only scales deltaTime.
    /// </summary>
    static void Step()
    {
        Engine.Frame(frame);
        played += frame;
    }

    // One line of what the screen shows, read from the game's own objects.
    static void Show()
    {
        // The game-over panel wins over the game panel; "menu" means neither is active. This reads
        // activeSelf only.
        string panel = menu.gameoverUI.activeSelf ? "gameover" : menu.gameUI.activeSelf ? "game" : "menu";
        int hearts = new[] { health.heart1, health.heart2, health.heart3 }.Count(h => h.enabled);
        Vector3 at = health.transform.position;
        // Counting only objects active in the hierarchy leaves out the inactive enemy and bullet
        // prefabs made by BuildScene.
        int enemies = Engine.objects.Count(o => o.activeInHierarchy && o.GetComponent<EnemyScript>() != null);
        int bullets = Engine.objects.Count(o => o.activeInHierarchy && o.GetComponent<BulletScript>() != null);
        Console.WriteLine($"t={played:F1} panel={panel} score={menu.scoreText.text} hearts={hearts} " +
            $"\"{menu.highscoreText.text}\" \"{menu.scoreTextGameover.text}\" player=({at.x:F1},{at.y:F1}) " +
            $"gun={gun.gunRenderer.sprite.name} enemies={enemies} bullets={bullets} sound={(AudioListener.volume > 0 ? "on" : "off")}");
    }

    /// <summary>
    /// Scene 0, as ../shared/SCENE.md lists it. Art is blank: named placeholders.
    /// </summary>
    public static void BuildScene()
    {
        // One sprite object each, shared by the gun, the bullet prefab and the gun fields. Only
        // their names show in Show's gun= output.
        Sprite square = new Sprite { name = "square" };
        Sprite triangle = new Sprite { name = "triangle" };

        // The MainCamera tag lets Camera.main and tag lookups find it. At z = -10 it sits in front
        // of the scene.
        GameObject mainCamera = Make("Main Camera", null, 0, 0);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        Camera cam = mainCamera.AddComponent<Camera>();
        // With this size, ScreenToWorldPoint maps the 360 pixels from screen centre to the top
        // edge onto 15 world units.
        cam.orthographicSize = 15;
        CameraFollow follow = mainCamera.AddComponent<CameraFollow>();
        Grayscale grayscale = mainCamera.AddComponent<Grayscale>();
        grayscale.enabled = false;
        mainCamera.AddComponent<ScreenShake>();

        GameObject player = Make("Player", null, 0, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<AudioSource>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        health = player.AddComponent<PlayerHealth>();
        player.AddComponent<DepthSortByPosition>().movable = true;
        follow.target = player.transform;
        Add<SpriteRenderer>("Shadow", player);
        GameObject body = Make("Body", player.transform, 0, 0);
        body.AddComponent<SpriteRenderer>();
        movement.anim = body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        // The Dust particles hang under the player, not under Body, so they belong to the player
        // object's tree.
        body.AddComponent<Footsteps>().parts = Add<ParticleSystem>("Dust", player);

        GameObject gunObject = Make("Gun", player.transform, 0, 0);
        gun = gunObject.AddComponent<GunScript>();
        // Three sound sources on one object; GetComponents returns them in the order they are
        // added.
        for (int i = 0; i < 3; i++)
            gunObject.AddComponent<AudioSource>();
        gun.gunRenderer = Add<SpriteRenderer>("Sprite", gunObject);
        gun.gunRenderer.sprite = square;
        gun.gunRenderer.gameObject.AddComponent<Animator>();
        gun.gunBackRenderer = Add<SpriteRenderer>("Back", gunObject);
        gun.gunBackRenderer.sprite = triangle;
        // The spawn point sits 1.5 units along the gun's local x axis, so it turns and moves with
        // the gun.
        gun.spawnPos = Make("SpawnPos", gunObject.transform, 1.5f, 0).transform;
        gun.player = movement;
        gun.sprBox = square;
        gun.sprTri = triangle;
        gun.camera = follow;
        movement.gunSprite = gun.gunRenderer;

        SpawnScript spawner = Make("Spawner", null, 20, 0).AddComponent<SpawnScript>();

        GameObject menuObject = Make("Menu", null, 0, 0);
        menu = menuObject.AddComponent<MenuScript>();
        menuObject.AddComponent<AudioSource>();
        menu.gameUI = Make("GameUI", menuObject.transform, 0, 0);
        // GameUI and GameOverUI start inactive while MenuUI stays active, so the first Show
        // reports panel=menu.
        menu.gameUI.SetActive(false);
        menu.scoreText = Add<Text>("Score", menu.gameUI);
        health.heart1 = Add<Image>("Heart1", menu.gameUI);
        health.heart2 = Add<Image>("Heart2", menu.gameUI);
        health.heart3 = Add<Image>("Heart3", menu.gameUI);
        health.gheart1 = Add<Image>("GreyHeart1", menu.gameUI);
        health.gheart2 = Add<Image>("GreyHeart2", menu.gameUI);
        health.gheart3 = Add<Image>("GreyHeart3", menu.gameUI);
        // Grey hearts start hidden, and all three red hearts start enabled, so Show first reports
        // hearts=3.
        health.gheart1.enabled = health.gheart2.enabled = health.gheart3.enabled = false;
        gun.tooltipAnim = Add<Animator>("Tooltip", menu.gameUI);
        menu.menuUI = Make("MenuUI", menuObject.transform, 0, 0);
        menu.highscoreText = Add<Text>("Highscore", menu.menuUI);
        menu.gameoverUI = Make("GameOverUI", menuObject.transform, 0, 0);
        menu.gameoverUI.SetActive(false);
        menu.scoreTextGameover = Add<Text>("Score", menu.gameoverUI);
        menu.highscoreTextGameover = Add<Text>("Highscore", menu.gameoverUI);
        menu.cursorTex = new Texture2D { name = "cursor" };
        menu.cam = cam;
        menu.grayscale = grayscale;
        health.camera = follow;
        health.menu = menu;

        // Two obstacles are placed at fixed world points; each has a collider but no Rigidbody2D,
        // so physics never moves them.
        foreach (Vector3 at in new[] { new Vector3(-8, 6), new Vector3(7, -7) })
        {
            GameObject obstacle = Make("Obstacle", null, at.x, at.y);
            obstacle.AddComponent<RandomLookObstacle>();
            obstacle.AddComponent<DepthSortByPosition>();
            obstacle.AddComponent<CircleCollider2D>();
            obstacle.AddComponent<AnimationOnEnter>();
            Add<SpriteRenderer>("Look", obstacle).gameObject.AddComponent<Animator>();
        }

        // Prefabs: inactive, so they take no part in play.
        GameObject bullet = Make("Bullet", null, 0, 0);
        // Deactivated before any component is added, so the prefab gets no Start or Update.
        // Instantiate copies activeSelf, so copies start inactive too.
        bullet.SetActive(false);
        BulletScript bulletScript = bullet.AddComponent<BulletScript>();
        bulletScript.sprSquare = square;
        bulletScript.sprTriangle = triangle;
        bullet.AddComponent<CircleCollider2D>().radius = 0.25f;
        Add<SpriteRenderer>("Sprite", bullet);
        gun.bullet = bullet;
        spawner.enemy = Enemy("Square enemy", true);
        spawner.enemyTriangle = Enemy("Triangle enemy", false);
    }

    /// <summary>
    /// Builds an inactive enemy prefab; isBox is the only difference between the square and
    /// triangle kinds.
    /// </summary>
    static GameObject Enemy(string name, bool isBox)
    {
        GameObject enemy = Make(name, null, 0, 0);
        enemy.SetActive(false);
        enemy.AddComponent<EnemyScript>().isBox = isBox;
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<CircleCollider2D>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<DepthSortByPosition>().movable = true;
        GameObject look = Make("Sprite", enemy.transform, 0, 0);
        look.AddComponent<SpriteRenderer>();
        look.AddComponent<Animator>();
        look.AddComponent<AudioSource>();
        look.AddComponent<ChewAudioEvent>();
        Add<ParticleSystem>("Burst", enemy);
        return enemy;
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent, or world
    /// coordinates when the parent is null. The new object joins Engine.objects as soon as it is
    /// constructed.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    /// <summary>
    /// Makes a named child at the parent's origin holding just one component T, and returns that
    /// component.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent.transform, 0, 0).AddComponent<T>();
    }
}
