/*
 * Each frame, stops the child system XP_8BTWaterfallA_1A_0000 and its children when this object's
 * x lies outside -1.94 to 1.94, and restarts it once x is back inside; the isPlaying and isStopped
 * checks call Stop or Play only on a change.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x > 1.94f || transform.position.x < -1.94f) {
			if(transform.Find("XP_8BTWaterfallA_1A_0000").GetComponent<ParticleSystem>().isPlaying) {
				transform.Find("XP_8BTWaterfallA_1A_0000").GetComponent<ParticleSystem>().Stop(true);
			}
		}
		else {
			if(transform.Find("XP_8BTWaterfallA_1A_0000").GetComponent<ParticleSystem>().isStopped) {
				transform.Find("XP_8BTWaterfallA_1A_0000").GetComponent<ParticleSystem>().Play(true);
			}
		}
	}
}
