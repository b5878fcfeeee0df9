/*
 * A dropped key falls under physics until it passes y = -200, then flies to the "Key" object, adds
 * one key, plays a sound and goes back to keyPool.
 */
using UnityEngine;

public class KeyManager : MonoBehaviour
{
	private bool bToKey;

	private Vector3 targetPos;

	private void Start()
	{
		// The target position is read once, so an object named "Key" must exist when Start runs.
		this.targetPos = GameObject.Find("Key").transform.localPosition;
	}

	private void Update()
	{
		if (this.bToKey)
		{
			// Lerp covers 8 × deltaTime of the remaining gap each frame, about 13% at 60 fps, so
			// the key slows near the target and is caught within 5 units.
			base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, this.targetPos, 8f * Time.deltaTime);
			if (Vector3.Distance(base.transform.localPosition, this.targetPos) < 5f)
			{
				CharacterManager.Instance.AddKey(1);
				base.StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.keyPool, base.gameObject, 0f));
				// Clearing the flag stops the key being counted again on later frames.
				this.bToKey = false;
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_chest_key_01", false);
			}
		}
		else if (base.transform.localPosition.y <= -200f)
		{
			base.GetComponent<Rigidbody>().velocity = Vector3.zero;
			base.GetComponent<Rigidbody>().useGravity = false;
			this.bToKey = true;
		}
	}

	public void DeactiveKey()
	{
		base.StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.keyPool, base.gameObject, 0f));
	}
}
