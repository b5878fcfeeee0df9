/*
 * Moves a potion in two phases. It falls under its Rigidbody until local y reaches -200, then
 * glides to HPPotionButton's local position, adds one HP potion and returns to the potion pool.
 */
using UnityEngine;

public class PotionManager : MonoBehaviour {

	private bool bToPotion;
	private Vector3 targetPos;

	// Use this for initialization
	void Start () {
		targetPos = GameObject.Find("HPPotionButton").transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(bToPotion) {
			// Each frame covers 8 × deltaTime of the remaining gap, about 13% at 60 fps, so it
			// never quite arrives; the 8-unit distance check ends the flight.
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, 8f * Time.deltaTime);
			
			if(Vector3.Distance(transform.localPosition, targetPos) < 8f) {
				CharacterManager.Instance.AddHPPotion(1);

				StartCoroutine (GameManager.Instance.PushGO(GameManager.Instance.potionPool, gameObject, 0));
				bToPotion = false;

				SoundManager.Instance.Play_Effect_Sound("sfx_se_get_potion_01");
			}
		}
		else {
			if(transform.localPosition.y <= -200f) {
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().useGravity = false;
				bToPotion = true;
			}
		}
	}

	public void Init() {
		bToPotion = false;
	}

	public void DeactivePotion() {
		StartCoroutine (GameManager.Instance.PushGO(GameManager.Instance.potionPool, gameObject, 0));
	}
}
