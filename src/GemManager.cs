/*
 * Carries a fallen gem to the "Gem" object's local position. Once its local y reaches -200 it
 * stops the Rigidbody and eases toward that target. Within 5 units it credits one gem, plays a
 * sound and passes itself to PushGO with the gem pool.
 */
using UnityEngine;

public class GemManager : MonoBehaviour {
	
	private bool bToGem = false;
	private Vector3 targetPos;
	
	void Start ()
	{
		targetPos = GameObject.Find("Gem").transform.localPosition;
	}
	
	void Update () 
	{
		if(bToGem)
		{
			// Each frame this closes about 8*deltaTime of the remaining gap, so the gem slows as
			// it nears the target.
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, (8f)*Time.deltaTime);
			
			if(Vector3.Distance(transform.localPosition, targetPos) < (5f))
			{
				CharacterManager.Instance.AddGem(1);
				StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject, 0.0f));
				bToGem = false;
				
				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_crystal_01",false);
			}
		}
		else
		{
			if(transform.localPosition.y <= (-200f))
			{
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().useGravity = false;
				bToGem = true;
			}
		}
	}
	
	public void DeactiveGem()
	{
		StartCoroutine(GameManager.Instance.PushGO(GameManager.Instance.gemPool, gameObject, 0.0f));
	}
}
