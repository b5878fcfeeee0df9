/*
 * Plays the artifact animation at half speed and lets callers tell GameManager to disable the
 * artifact.
 */
using UnityEngine;

public class ArtifactManager : MonoBehaviour {
	// Use this for initialization
	void Start (){
		GetComponent<Animation>()["artifact"].speed = 0.5f;	
	}
	
	// Update is called once per frame
	void Update (){
	
	}

	public void StopArtifact(){
		
		GameManager.Instance.DisableArtifact();
		
	}
}
