/*
 * Runs a dropped food item: it scrolls with the ground and falls under physics until it reaches a
 * ground height that depends on its scale. It then becomes collectible, starts blinking after 4
 * seconds and returns to the food pool after 5, unless the character collects it first for
 * foodScore points.
 */
using UnityEngine;
using System.Collections;

public class FoodManager : MonoBehaviour 
{
	public enum FoodState
	{
		READY, MOVE
	}
	
	float speed;
	int foodScore;
	FoodState foodState = FoodState.MOVE;

	// Use this for initialization
	void Start ()
	{
		UpdateSpeed();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(GameManager.Instance.IsScroll())
		{
			transform.Translate(Vector3.right * speed * Time.deltaTime);
			if(transform.localPosition.x < -700)
			{
				DeactiveFood();
			}
		}
		// Items with x scale 256 land at y -155 and others at -170. Clamping to exactly that
		// height makes this check false on later frames, so the timers start once per landing.
		if(transform.localScale.x == 256 && transform.localPosition.y < -155 || transform.localScale.x != 256 && transform.localPosition.y < -170)
		{
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Vector3 pos = transform.localPosition;
			if(transform.localScale.x == 256)
			{
				pos.y = -155;
			}
			else
			{
				pos.y = -170;
			}
			transform.localPosition = pos;
			foodState = FoodState.READY;
			DeactiveFood(5.0f);
			StartCoroutine(BlinkEffectRun());
		}
	}

	public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
	{
		yield return new WaitForSeconds(waitSecond);
		obj.SetActive(false);
		pool.push(obj);
	}
	
	public void DeactiveFood(float delay=0)
	{
		StartCoroutine(PushGO(GameManager.Instance.foodPool, this.gameObject, delay));
	}
	
	public void UpdateSpeed()
	{
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	public void SetScore(int score)
	{
		foodScore = score;
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only a collider named Character collects the food, and only after it has landed.
		if(collider.name == "Character")
		{
			if(foodState == FoodState.READY)
			{
				Hitted();
			}
		}
	}

	public void Hitted()
	{
		DeactiveFood();
		GameManager.Instance.AddScore(foodScore, transform.localPosition);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_get_food_01");
	}

	public void SetState(FoodState state)
	{
		foodState = state;
	}

	IEnumerator BlinkEffectRun()
	{
		yield return new WaitForSeconds(4);
		if(gameObject.activeSelf)
		{
			StartCoroutine(GameManager.Instance.BlinkEffect(gameObject, 1.0f, 0.25f));
		}
	}
}
