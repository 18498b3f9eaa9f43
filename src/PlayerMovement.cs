using UnityEngine;

/// <summary>
/// Moves the player from raw input at a fixed speed plus a decaying knockback set by the gun, and
/// tracks whether the player faces up so the gun sprite can sort behind.
/// </summary>
public class PlayerMovement : MonoBehaviour {
    public bool faceUp;
    public float walkSpeed = 10;
    public SpriteRenderer gunSprite;
    public Animator anim;
    public Rigidbody2D rigidbody;
    Vector3 velocity;
    Vector3 knockback;
    float stillTimer = 0;
	// Use this for initialization
	void Start () {
        rigidbody = GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale == 0) return;
        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");
        velocity.x = x;
        velocity.y = y;
        // Normalizing keeps diagonal speed equal to walkSpeed.
        velocity = velocity.normalized * walkSpeed;

        rigidbody.velocity = velocity + knockback;

        if (y < 0)
        {
            faceUp = false;
        }
        else if (y > 0)
        {
            faceUp = true;
        }
        // Standing still while facing up for over 0.3 s turns the player back to face down.
        if(faceUp && velocity.magnitude == 0)
        {
            stillTimer += Time.deltaTime;
            if(stillTimer > 0.3f)
            {
                stillTimer = 0;
                faceUp = false;
            }
        }
        else
        {
            stillTimer = 0;
        }
        if(knockback.magnitude > 0)
        {
            // Knockback loses 10% per frame, so a push of 30 falls below 0.1 after about 55
            // frames.
            knockback.Scale(new Vector3(0.9f, 0.9f, 0.9f));
            if (knockback.magnitude <= 0.1f)
                knockback = Vector3.zero;
        }
        anim.SetBool("walking", velocity.magnitude != 0);
	}

    public void KnockBack(Vector3 k)
    {
        // Replaces any current knockback rather than adding to it.
        knockback = k;
    }

    void LateUpdate()
    {
        if (faceUp)
            gunSprite.sortingOrder = -1;
    }
}
