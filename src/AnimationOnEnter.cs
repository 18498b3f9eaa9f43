using UnityEngine;

public class AnimationOnEnter : MonoBehaviour {

    Animator anim;
	void Start () {
        anim = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Fires the child animator's play trigger on any 2D trigger contact, whatever the collider.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        anim.SetTrigger("play");
    }
}
