using UnityEngine;

/// <summary>
/// Has no behaviour; the shaking seen in play comes from CameraFollow.
/// </summary>
public class ScreenShake : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
