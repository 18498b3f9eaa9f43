using UnityEngine;

/// <summary>
/// Drives a pooled enemy that pulses toward its target, takes hits only from bullets of its own
/// shape, and asks the spawner for a copy of itself when hit by the other shape. Init must run on
/// each reuse since it resets hp, scale, speed and physics. On death the sprites hide, particles
/// play, and the object deactivates two seconds later so the spawner can pool it again. Touching
/// the player calls Damage on it.
/// </summary>
public class EnemyScript : MonoBehaviour {
    Vector3 velocity;
    Transform target;
    AudioSource[] audio;
    new Rigidbody2D rigidbody;
    Animator anim;
    public float speed = 12;
    float normalSpeed;
    private int hp = 2;
    Vector3 knockback;
    public bool isBox = true;
    ParticleSystem parts;
    float destroyTimer = 0;
    SpawnScript spawn;
    float cosTimer;
    float cosSpeed = 1;

    public void Init(SpawnScript sc, Transform pos, Transform t)
    {
        spawn = sc;
        transform.position = pos.position;
        target = t;
        hp = 2;
        parts = GetComponentInChildren<ParticleSystem>();
        rigidbody = GetComponent<Rigidbody2D>();
        rigidbody.simulated = true;

        audio = GetComponents<AudioSource>();
        anim = GetComponentInChildren<Animator>();

        cosSpeed = Random.Range(1f, 2.5f);

        // A reused enemy may have been large, so it starts again from the speed it was made with.
        if (normalSpeed == 0)
            normalSpeed = speed;
        speed = normalSpeed;

        // About one spawn in ten (integer rolls 0 to 9 out of 0 to 99) becomes a large, slow enemy
        // with 3 hp; triangles are scaled a further 1.4 times, to 2.8.
        float rng = Random.Range(0, 100);
        if (rng < 10)
        {
            speed = 6f;
            Vector3 scale = new Vector3(2f, 2f, 2f);
            if (!isBox)
                scale.Scale(new Vector3(1.4f, 1.4f, 1.4f));
            transform.localScale = scale;
            hp = 3;
        }
        else if (isBox)
        {
            float rand = Random.Range(1.5f, 1.75f);
            Vector3 scale = new Vector3(rand, rand, rand);
            transform.localScale = scale;
        }
        else
        {
            float rand = Random.Range(1.75f, 2f);
            Vector3 scale = new Vector3(rand, rand, rand);
            transform.localScale = scale;
        }


        // Sprites were hidden on death, so they are shown again on reuse.
        foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>())
            rend.enabled = true;
    }

    void Update()
    {
        if (destroyTimer > 0)
        {
            destroyTimer -= Time.deltaTime;
            if (destroyTimer <= 0)
            {
                destroyTimer = 0;
                gameObject.SetActive(false);
            }
        }
        cosTimer += Time.deltaTime * cosSpeed;

        velocity = target.position - transform.position;
        velocity.Normalize();
        velocity *= speed;
        // The factor |cos| * 1.5 makes speed surge and stall, between 0 and 1.5 times speed, at a
        // rate set per enemy by cosSpeed.
        velocity *= Mathf.Abs(Mathf.Cos(cosTimer)) * 1.5f;

        // Dead enemies keep the zero velocity set on death.
        if (hp > 0)
            rigidbody.velocity = knockback + velocity;

        if (knockback.magnitude > 0)
        {
            // Knockback shrinks 3% per frame and snaps to zero below 0.1.
            knockback.Scale(new Vector3(0.97f, 0.97f, 0.97f));
            if (knockback.magnitude <= 0.1f)
                knockback = Vector3.zero;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (hp <= 0) return;

        string tag = col.gameObject.tag;

        if ((isBox && tag == "BulletSquare") || (!isBox && tag == "BulletTriangle"))
        {
            // The bullet's z rotation gives the push direction, 25 units for a matching hit.
            float angle = col.gameObject.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            knockback.x = Mathf.Cos(angle);
            knockback.y = Mathf.Sin(angle);
            knockback *= 25;

            // Zeroing the bullet's hp makes it deactivate on its next Update.
            col.gameObject.GetComponent<BulletScript>().hp = 0;
            anim.SetTrigger("damage");
            audio[0].Play();
            hp -= 1;
            if (hp <= 0)
            {
                parts.Play();
                foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>())
                    rend.enabled = false;
                destroyTimer = 2;
                rigidbody.simulated = false;
                rigidbody.velocity = Vector3.zero;
            }
        }
        else if ((!isBox && tag == "BulletSquare") || (isBox && tag == "BulletTriangle") && hp > 0)
        {
            // A hit from the other shape spawns another enemy of this shape at this position, with
            // a weaker push of 5, and plays the second sound.
            spawn.SpawnEnemy(this);

            col.gameObject.GetComponent<BulletScript>().hp = 0;
            float angle = col.gameObject.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            knockback.x = Mathf.Cos(angle);
            knockback.y = Mathf.Sin(angle);
            knockback *= 5;
            audio[1].Play();
        }
        else if (col.gameObject.tag == "Player" && hp > 0)
        {
            col.gameObject.GetComponent<PlayerHealth>().Damage();
        }
    }
}
