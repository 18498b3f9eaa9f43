using UnityEngine;

public class ChewAudioEvent : MonoBehaviour {
    private AudioSource aud;
	// Use this for initialization
	void Start () {
        aud = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Plays only about half the time, with the pitch varied by up to ten percent.
    /// </summary>
    public void PlayAudio()
    {
        if (Random.Range(0f, 1f) < 0.5f) return;
        aud.pitch = 1f + Random.Range(-0.1f, 0.1f);
        aud.Play();
    }
}
