/*
 * Moves a dropped coin to the gold counter: it falls under physics until it passes y -200, then
 * glides toward a point just left of GoldLabel, adds its amount to gold and returns itself to the
 * coin pool.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{
	bool bToGold = false;
	float speed;
	int coinAmount;
	Vector3 targetPos;
	Transform myTransform;

	void Start()
	{
		targetPos = GameObject.Find("GoldLabel").transform.localPosition;
		targetPos.x -= 30;
		myTransform = transform;
	}

	void Update()
	{
		if(bToGold)
		{
			// Lerping by 8 times deltaTime closes a fixed fraction of the remaining gap each
			// frame, so the coin never lands exactly and arrival is a 5-unit distance test.
			myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, 8.0f * Time.deltaTime);
			if(Vector3.Distance(myTransform.localPosition, targetPos) < 5.0f)
			{
				GameManager.Instance.AddGold(coinAmount);
				StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.coinPool, gameObject, 0));
				bToGold = false;
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_gold_01");
			}
		}
		else
		{
			if(myTransform.localPosition.y <= -200)
			{
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().useGravity = false;
				bToGold = true;
			}
		}
	}

	public void DeactiveCoin()
	{
		StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.coinPool, gameObject, 0));
	}
	
	public void SetCoinAmount(int amount)
	{
		coinAmount = amount;
	}
}
