/*
 * Sets sprite sorting order from world y so lower objects draw in front; movable objects recompute
 * it every frame.
 */
using UnityEngine;

public class DepthSortByPosition : MonoBehaviour {
    public bool movable;
    public bool selfonly;
    public float offset;
    SpriteRenderer[] sprites;
	// Use this for initialization
	void Start () {
        sprites = GetComponentsInChildren<SpriteRenderer>();
        if (selfonly)
            sprites = GetComponents<SpriteRenderer>();
        // Order is -100 times (offset + y), rounded: y = 1.234 with offset 0 gives -123, so each
        // 0.01 units of height is one step.
        int depth = Mathf.RoundToInt((offset + transform.position.y) * -100); 
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingOrder = depth;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (movable)
        {
            int depth = Mathf.RoundToInt((offset + transform.position.y) * -100);
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].sortingOrder = depth;
            }
        }
	}
}
