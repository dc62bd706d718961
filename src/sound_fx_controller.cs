/*
 * Holds an audio source and a clip list set in the inspector.
 */
using UnityEngine;

public class sound_fx_controller : MonoBehaviour {

    public AudioSource fxSource;
	public AudioClip[] fxSources;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
