/*
 * Moves a pooled fireball. When it touches a monster, it plays a hit effect and one of three hit
 * sounds, deals 5 damage and returns itself to the fireball pool.
 */
using UnityEngine;
using System.Collections;

public class FireballManager : MonoBehaviour 
{
	public enum FireballState
	{
		READY, MOVE
	}
	
	FireballState fireballState;
	float speed;
	Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
	}

	// Use this for initialization
	void Start ()
	{
		UpdateSpeed();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves at a fixed rate of 3 along the object's own left axis rather than using speed, and
		// is pooled once its local x exceeds 700.
		myTransform.Translate(Vector3.left * 3 * Time.deltaTime);
		if(myTransform.localPosition.x > 700)
		{
			DeactiveFireball();
		}
	}

	public void UpdateSpeed()
	{
		speed = 3.0f;
	}

	void DeactiveFireball()
	{
		StartCoroutine(PushGO(GameManager.Instance.fireballPool, this.gameObject, 0));
	}

	public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
	{
		yield return new WaitForSeconds(waitSecond);
		SetState(FireballState.READY);
		obj.SetActive(false);
		pool.push(obj);
	}
	
	public void SetState(FireballState temp)
	{
		fireballState = temp;
	}
	
	FireballState GetState()
	{
		return fireballState;
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Monster"))
		{
			GameObject effect = FxManager.Instance.Play_Fx("FX_Attack", transform.position);
			// The effect starts at the fireball's world position, then its local x is moved to the
			// monster's local x and its z set to -5.
			Vector3 pos = effect.transform.localPosition;
			pos.x = collider.gameObject.transform.localPosition.x;
			pos.z = -5;
			effect.transform.localPosition = pos;
			FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO("FX_Attack", effect, 0.6f));
			SoundManager.Instance.Play_Effect_Sound("sfx_se_normal_hit_0" + UnityEngine.Random.Range(1, 4));
			collider.gameObject.GetComponent<MonsterManager>().Hitted(5);
			DeactiveFireball();
		}
	}
}
