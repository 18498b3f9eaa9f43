/*
 * Eases the camera toward a point weighted 80% toward the target and 20% toward the mouse in world
 * space, and adds a random shake offset while a shake timer runs.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public Transform target;
    private Vector3 targetpos;

    Vector2 screenShake;
    float shakeTime;
    float shakeIntensity;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update () {
        // E.g. target at (0,0) and mouse at (10,5) give (2,1).
        targetpos = (target.position * 8f +  Camera.main.ScreenToWorldPoint(Input.mousePosition) * 2f) / 10f;
        targetpos.z = transform.position.z;
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            screenShake = (Random.insideUnitCircle * shakeIntensity) / 32f;
            if (shakeTime < 0)
            {
                screenShake = Vector3.zero;
                shakeTime = 0;
            }
        }
        transform.position = Vector3.Lerp(transform.position, targetpos, Time.deltaTime * 2.5f) + (Vector3)screenShake;
    }

    public void MakeThatScreenShakeBaby(float time, float intensity)
    {
        // A weaker shake never cuts short a stronger one that is still running.
        if (shakeTime > 0 && intensity < shakeIntensity)
            return;
        shakeTime = time;
        shakeIntensity = intensity;
    }
}
