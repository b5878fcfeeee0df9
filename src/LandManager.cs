/*
 * Two land pieces scroll left while GameManager allows scrolling, and each one jumps 1295 units
 * past the other when it goes off screen, giving endless ground.
 */
using UnityEngine;

public class LandManager : MonoBehaviour
{
	public GameObject Land1;

	public GameObject Land2;

	public float scrollSpeed = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		if (!GameManager.Instance.IsScroll())
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		// Translate moves in local space by scrollSpeed units per second.
		this.Land1.transform.Translate(Vector3.left * this.scrollSpeed * deltaTime);
		this.Land2.transform.Translate(Vector3.left * this.scrollSpeed * deltaTime);
		if (this.Land1.transform.localPosition.x < -1295f)
		{
			Vector3 position1 = this.Land1.transform.localPosition;
			// Example: Land2 at -10 and Land1 at -1296 put Land1 at 1285. Land2's check below then
			// uses Land1's updated position.
			position1.x = this.Land2.transform.localPosition.x + 1295f;
			this.Land1.transform.localPosition = position1;
		}
		if (this.Land2.transform.localPosition.x < -1295f)
		{
			Vector3 position2 = this.Land2.transform.localPosition;
			position2.x = this.Land1.transform.localPosition.x + 1295f;
			this.Land2.transform.localPosition = position2;
		}
	}

	public float GetSpeed()
	{
		return this.scrollSpeed;
	}

	public void SetSpeed(float x)
	{
		this.scrollSpeed = x;
	}
}
