/*
 * Runs a breakable decoration that scrolls with the ground and breaks on tap, press or contact
 * with the character. Breaking gets a combo multiplier from GameManager, shows the popup, effect
 * and coins, returns the deco to the pool and adds score. The bEnter flag lets a tap count only
 * once until DisableEnter clears it.
 */
using UnityEngine;
using System.Collections;

public class DecoManager : MonoBehaviour
{
	public enum DecoState
	{
		READY, MOVE
	}

	DecoState decoState;
	bool bEnter = false;
	float speed;
	int decoType;
	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	// Use this for initialization
	void Start()
	{
		UpdateSpeed();
	}

	// Update is called once per frame
	void Update()
	{
		if(GameManager.Instance.IsScroll())
		{
			myTransform.Translate(Vector3.right * speed * Time.deltaTime);
			// Past x -700 the deco returns to the pool. While tutorialTipDeco is 0, passing x 500
			// triggers the deco tutorial tip.
			if(myTransform.localPosition.x < -700)
			{
				DeactiveDeco();
			}
			if(GameManager.Instance.tutorialTipDeco == 0)
			{
				if(myTransform.localPosition.x < 500)
				{
					GameManager.Instance.ActiveTutorialTipDeco();
				}
			}
		}
	}

	public void SetState(DecoState temp)
	{
		decoState = temp;
	}

	DecoState GetState()
	{
		return decoState;
	}
	
	public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
	{
		yield return new WaitForSeconds(waitSecond);
		SetState(DecoState.READY);
		obj.SetActive(false);
		pool.push(obj);
	}
	
	public void DeactiveDeco()
	{
		StartCoroutine(PushGO(GameManager.Instance.decoPool, this.gameObject, 0));
	}
	
	public void UpdateSpeed()
	{
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	void OnTouchEnter(Touch touch)
	{
		if(GameManager.Instance.GetState() == GameManager.GameState.SHOP)
			return;
		if(GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
			return;
		// Stops repeated touches from breaking the same deco twice; the flag stays set until
		// DisableEnter resets it.
		if(!bEnter)
		{
			DropCoin(1);
			bEnter = true;
		}
	}

	void OnPress(bool isDown)
	{
		if(GameManager.Instance.GetState() == GameManager.GameState.SHOP)
			return;
		if(GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
			return;
		if(isDown)
		{
				if(!bEnter)
				{
					DropCoin(1);
					bEnter = true;
				}
		}
	}

	/// <summary>
	/// type 1 marks a player tap; the default 0 comes from character contact, and PlayDestroyEffect
	/// treats the two differently for the destroy counter.
	/// </summary>
	public void DropCoin(int type=0)
	{
		if(CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD)
			return;
		int combo = GameManager.Instance.GetDecoDropRate();
		DisplayCombo(combo);
		PlayDestroyEffect(type);
		int level = GameManager.Instance.GetMonsterLevel();
		// The minimum is a tenth of the current level's drop_money plus one, and Range's exclusive
		// upper bound gives min to 2*min. For example, drop_money 55 gives min 6 and a roll of 6
		// to 12, which is then multiplied by the combo.
		int minDropMoney = (int)(GameManager.Instance.monsterArray[level-1].drop_money * 0.1f) + 1;
		int dropMoney = UnityEngine.Random.Range(minDropMoney, minDropMoney*2 + 1);
		GameManager.Instance.DropCoin(dropMoney*combo, transform.localPosition);
		DeactiveDeco();
		GameManager.Instance.AddScore(100 * combo, transform.localPosition);
	}

	void DisplayCombo(int num)
	{
		if(num > 1)
		{
			Vector3 pos = transform.localPosition;
			pos.y += 50;
			GameManager.Instance.PickupMessage(pos, num.ToString() + "X", 1);
		}
	}
	
	public void DisableEnter()
	{
		bEnter = false;
	}

	public void SetDecoType(int t)
	{
		decoType = t;
	}

	public void PlayDestroyEffect(int type)
	{
		SoundManager.Instance.Play_Effect_Sound("sfx_se_pot_break_01");
		string id_pot1 = string.Empty;
		switch(decoType)
		{
		case 0:
			id_pot1 = "FX_Destroy001";
			// For deco type 0, a tap without the deco artifact increments the destroy counter, and
			// any other break resets it. Other types reset it only on a tap.
			if(GameManager.Instance.HaveDecoArtifact() == false && type == 1)
			{
				GameManager.Instance.IncreaseDestroyDeco();
			}
			else
			{
				GameManager.Instance.InitDestroyDeco();
			}
			break;
		case 1:
			id_pot1 = "FX_Destroy002";
			if(type == 1)
			{
				GameManager.Instance.InitDestroyDeco();
			}
			break;
		case 2:
			id_pot1 = "FX_Destroy003";
			if(type == 1)
			{
				GameManager.Instance.InitDestroyDeco();
			}
			break;
		case 3:
			id_pot1 = "FX_Destroy004";
			if(type == 1)
			{
				GameManager.Instance.InitDestroyDeco();
			}
			break;
		case 4:
			id_pot1 = "FX_Destroy005";
			if(type == 1)
			{
				GameManager.Instance.InitDestroyDeco();
			}
			break;
		}
		// The effect is set to z -5, and its 1.01-second return to the pool runs on FxManager, so
		// it still completes after this deco is deactivated.
		GameObject effect = FxManager.Instance.Play_Fx(id_pot1, transform.localPosition);
		Vector3 pos = transform.localPosition;
		pos.z = -5;
		effect.transform.localPosition = pos;
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO(id_pot1, effect, 1.01f));
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Character"))
		{
			DropCoin();
		}
	}
}
