using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Tracks three hit points, swapping each lost heart icon for its grey version, and after each hit
/// blocks further damage for one second while the sprites flash red. Losing the last point stops
/// movement and the gun, disables the collider and calls GameOver on the menu.
/// </summary>
public class PlayerHealth : MonoBehaviour {
    public Image heart1;
    public Image heart2;
    public Image heart3;
    public Image gheart1;
    public Image gheart2;
    public Image gheart3;
    public CameraFollow camera;

    AudioSource audio;
    SpriteRenderer[] sprites;
    PlayerMovement player;
    GunScript gun;
    int hp = 3;
    public MenuScript menu;

    float damageTimer = 0f;

	// Use this for initialization
	void Start () {
        player = GetComponent<PlayerMovement>();
        audio = GetComponent<AudioSource>();
        gun = GetComponentInChildren<GunScript>();
        sprites = GetComponentsInChildren<SpriteRenderer>();
	}

    public void Damage()
    {
        // damageTimer gives one second of invulnerability; at hp 0 all further hits are ignored.
        if (damageTimer > 0|| hp == 0)
            return;
        camera.MakeThatScreenShakeBaby(0.3f, 20);
        hp--;
        // hp 2, 1 and 0 map to the third, second and first heart.
        if (hp == 2)
        {
            heart3.enabled = false;
            gheart3.enabled = true;
        }
        else if (hp == 1)
        {
            heart2.enabled = false;
            gheart2.enabled = true;
        }
        else if (hp == 0)
        {
            heart1.enabled = false;
            gheart1.enabled = true;
        }
        if (hp == 0)
        {
            player.anim.SetTrigger("death");
            player.rigidbody.velocity = Vector2.zero;
            player.rigidbody.simulated = false;
            player.enabled = false;
            gun.enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            menu.GameOver();
        }
        else
            camera.MakeThatScreenShakeBaby(0.3f, 20);
        damageTimer = 1;
        audio.Play();
    }

	
	// Update is called once per frame
	void Update () {
		if(damageTimer > 0)
        {
            // |cos(12t)| flashes between white and red about four times a second (period pi/12,
            // about 0.26 s).
            Color damageColor = Color.Lerp(Color.white, Color.red, Mathf.Abs(Mathf.Cos(damageTimer * 12)));
            for (int i = 0; i < sprites.Length; i++)
            {
                // Index 0, the first SpriteRenderer found in the hierarchy, is never tinted.
                if (i == 0) continue;
                sprites[i].color = damageColor;
            }

            damageTimer -= Time.deltaTime;
            if (damageTimer <= 0)
            {
                // Colors are reset to white when the timer ends.
                for (int i = 0; i < sprites.Length; i++)
                {
                    if (i == 0) continue;
                    sprites[i].color = Color.white;
                }
            }
            
        }
	}
}
