using UnityEngine;

public class Footsteps : MonoBehaviour {
    AudioSource audio;
    public ParticleSystem parts;
    // Use this for initialization
    void Start () {
        audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The sound is delayed by up to 0.05 s and its pitch ranges from 0.8 to 1.2, so steps vary.
    /// </summary>
    public void Footstep()
    {
        Invoke("PlaySound",Random.Range(0f, 0.05f));
    }

    void PlaySound()
    {
        audio.pitch = 0.8f + Random.Range(0, 0.4f);
        audio.Play();
        parts.Play();
    }

    // Update is called once per frame
    void Update () {
		
	}
}
