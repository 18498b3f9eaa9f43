using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Aims the gun at the mouse, fires pooled bullets while the left button is held, and switches
/// between square and triangle ammo on a timer that speeds up over time. Each shot pushes the
/// player away from the mouse and shakes the camera; sprite order is kept beside the player's depth
/// in LateUpdate. Bullets that deactivate themselves are moved from the active list back to the
/// pool at the start of each Update.
/// </summary>
public class GunScript : MonoBehaviour {
    public GameObject bullet;
    public float knockBack = 30f;
    public Transform spawnPos;
    public PlayerMovement player;
    public Sprite sprBox;
    public Sprite sprTri;
    public SpriteRenderer gunRenderer;
    public SpriteRenderer gunBackRenderer;
    public Animator tooltipAnim;
    public CameraFollow camera;

    Animator anim;
    AudioSource[] audio;
    SpriteRenderer sprRender;

    Vector3 mouse;
    float angle;
    Vector3 flip = Vector3.one;
    List<GameObject> activeBullets;
    List<GameObject> bulletPool;
    bool boxGun = true;
    float changeWeaponTimer = 5;
    float changeWeaponSpeedup = 1;
    float fireRate = 0.3f;
    float shootTimer;
	// Use this for initialization
	void Start () {
        flip.y = -1;
        anim = GetComponentInChildren<Animator>();
        audio = GetComponents<AudioSource>();
        sprRender = GetComponentInChildren<SpriteRenderer>();
        bulletPool = new List<GameObject>();
        activeBullets = new List<GameObject>();
        // Ten bullets are created up front; AddBullet takes from this pool.
        for (int i = 0; i < 10; i++)
        {
            GameObject obj = Instantiate(bullet);
            obj.SetActive(false);
            bulletPool.Add(obj);
        }
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < activeBullets.Count; i++)
        {
            if (!activeBullets[i].activeSelf)
            {
                bulletPool.Add(activeBullets[i]);
                activeBullets.RemoveAt(i);
            }
        }
        // When paused, nothing aims or fires.
        if (Time.timeScale == 0) return;
        mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 direct = mouse;
        // Flipping y when the mouse is left keeps the sprite upright while rotated past 90
        // degrees.
        if (mouse.x < transform.position.x)
            transform.localScale = flip;
        else
            transform.localScale = Vector3.one;
        // Atan2 of the offset to the mouse gives the angle; a mouse up-left of the gun by (-1,1)
        // gives 135 degrees.
        angle = Mathf.Atan2(direct.y - transform.position.y, direct.x - transform.position.x);
        direct.z = Mathf.Rad2Deg * angle;
        direct.x = direct.y = 0;
        transform.rotation = Quaternion.Euler(direct);
        if (Input.GetMouseButton(0))
        {
            Shoot();
        }
        else
            shootTimer += Time.deltaTime;
        WeaponTimer();
	}

    public void LateUpdate()
    {
        // Uses the player's sort depth so the gun draws behind the player when aimed roughly
        // upward (20 to 160 degrees) and in front otherwise.
        int depth = Mathf.RoundToInt(player.transform.position.y * -100);
        //this is awful but it works so its okay
        if(transform.rotation.eulerAngles.z > 20 && transform.rotation.eulerAngles.z < 160)
            sprRender.sortingOrder = depth - 1;
        else
            sprRender.sortingOrder = depth + 1;

        gunBackRenderer.sortingOrder = depth - 2;
    }

    private void WeaponTimer()
    {
        changeWeaponTimer -= Time.deltaTime;
        if (changeWeaponTimer <= 0)
        {
            // The next switch comes after 2.5 to 5 seconds divided by speedup, which rises by 0.01
            // per switch up to about 1.5, so later gaps shrink to about 1.7 to 3.3 seconds.
            changeWeaponTimer = Random.Range(2.5f, 5f) / changeWeaponSpeedup;
            if (changeWeaponSpeedup < 1.5f)
                changeWeaponSpeedup += 0.01f;
            boxGun = !boxGun;
            if (boxGun)
            {
                gunRenderer.sprite = sprBox;
                gunBackRenderer.sprite = sprTri;
                audio[2].Play();
            }
            else
            {
                gunRenderer.sprite = sprTri;
                gunBackRenderer.sprite = sprBox;
                audio[1].Play();
            }
            if (boxGun)
                tooltipAnim.SetTrigger("square");
            else
                tooltipAnim.SetTrigger("triangle");
            anim.SetTrigger("switch");
            player.anim.SetTrigger("switch");
        }
    }

    private void Shoot()
    {
        shootTimer += Time.deltaTime;
        // With fireRate 0.3, holding the button fires about three shots per second.
        if (shootTimer >= fireRate)
        {
            shootTimer = 0;

            // The push points from the mouse to the gun, scaled to knockBack.
            Vector3 kb = transform.position - mouse;
            // The mouse's world z is the camera's depth, so only x and y give the direction.
            kb.z = 0;
            kb.Normalize();
            kb *= knockBack;
            player.KnockBack(kb);
            anim.SetTrigger("shoot");
            AddBullet(boxGun);
            if (boxGun)
            {
                audio[0].pitch = 1f + Random.Range(-0.1f, 0.1f);
                audio[0].Play();
            }
            else
            {
                audio[0].pitch = 1.2f + Random.Range(-0.1f, 0.1f);
                audio[0].Play();
            }

        }
        // Camera shake is requested every frame the button is held, not just on shots.
        camera.MakeThatScreenShakeBaby(0.03f, 3);
    }

    private void AddBullet(bool square)
    {
        GameObject b = bulletPool[0];
        b.SetActive(true);
        b.GetComponent<BulletScript>().Init(square, spawnPos.position, transform.rotation);
        bulletPool.Remove(b);
        activeBullets.Add(b);
    }
}
