/*
 * At start, randomly mirrors the object half the time and scales it by a random 1 to 1.5 times
 * scaleAmount, on top of its editor scale.
 */
using UnityEngine;

public class RandomLookObstacle : MonoBehaviour {
    public float scaleAmount = 1f;
    // Use this for initialization
    void Start ()
    {
        bool flipped = Random.Range(0f, 1f) < 0.5;
        Vector3 scale = transform.localScale;
        if (flipped)
            scale.x = -scale.x;
        float scaleRandom = Random.Range(1f, 1.5f);
        scale.Scale(new Vector3(scaleRandom * scaleAmount, scaleRandom * scaleAmount, scaleRandom * scaleAmount));
        transform.localScale = scale;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
