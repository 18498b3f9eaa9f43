/*
 * Moves a pooled bullet straight along its facing for about one second, then deactivates it so the
 * gun can reclaim it; Init sets the tag, pose and sprite on each reuse.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
    public Sprite sprSquare;
    public Sprite sprTriangle;
    public float hp = 1;
    private float speed = 30;
    // Use this for initialization
    public void Init(bool square, Vector3 pos, Quaternion rot)
    {
        if (square) gameObject.tag = "BulletSquare";
        else gameObject.tag = "BulletTriangle";
        transform.position = pos;
        transform.rotation = rot;

        if (square)
            GetComponentInChildren<SpriteRenderer>().sprite = sprSquare;
        else
            GetComponentInChildren<SpriteRenderer>().sprite = sprTriangle;
    }

    // Update is called once per frame
    void Update () {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
        // hp counts down seconds of life; setting it to 0 elsewhere ends the bullet on its next
        // Update, and it is reset to 1 for reuse.
        hp -= Time.deltaTime;
        if (hp <= 0)
        {
            hp = 1;
            gameObject.SetActive(false);
        }
	}
}
