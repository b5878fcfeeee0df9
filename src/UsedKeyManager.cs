/*
 * MonoBehaviour whose constructor and Unity callbacks all have empty bodies.
 */
using UnityEngine;

public class UsedKeyManager : MonoBehaviour {

	public UsedKeyManager() {}

	void Start () {}

	void Update () {}
}
