/*
 * Sets the global audio volume at start from the persistent DontDestroy camVolume. A zero mutes
 * all audio and keeps this object active; any other value sets full volume, stores 1 and hides the
 * object.
 */
using UnityEngine;

public class CameraSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AudioListener.volume = 1f;
        if (DontDestroy.instance.camVolume == 0)
        {
            AudioListener.volume = 0f;
            DontDestroy.instance.camVolume = 0f;
            gameObject.SetActive(true);
        }
        else
        { 
            AudioListener.volume = 1f;
            DontDestroy.instance.camVolume = 1f;
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
