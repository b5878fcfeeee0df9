/*
 * Empty behaviour with no startup or per-frame logic.
 */
using UnityEngine;

public class CharTabManager : MonoBehaviour {
	
	void Start () {

	}
	
	void Update () {

	}
}
