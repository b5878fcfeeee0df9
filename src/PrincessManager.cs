/*
 * Swaps between two princess textures every 0.3 seconds unless princess_jump is playing. Jump
 * plays that animation, repeats the heart and, after 5 seconds, shows GameManager's ending.
 */
using UnityEngine;

public class PrincessManager : MonoBehaviour {

	private Texture[] aniTexture = new Texture[2];
	private float aniSpeed = 0.3f;
	private float delayTime;
	private int aniKey;

	public GameObject objHeart1;
	public GameObject objHeart2;
	
	// Use this for initialization
	void Start () {
		aniTexture[0] = Resources.Load("texture/character/Princess_1") as Texture;
		aniTexture[1] = Resources.Load("texture/character/Princess_2") as Texture;
	}
	
	// Update is called once per frame
	void Update () {
 		if(!GetComponent<Animation>().IsPlaying("princess_jump")) {
			PlayAni();
		}
	}

	void PlayAni() {
		if(delayTime <= 0f) {
			// Post-increment shows the texture at aniKey and then advances it: 0 shows Princess_1
			// and becomes 1, 1 shows Princess_2 and becomes 2, which is reset to 0.
			GetComponent<Renderer>().material.mainTexture = aniTexture[aniKey++];

			if(aniKey > 1) {
				aniKey = 0;
			}

			delayTime = aniSpeed;
		}
		else {
			delayTime-=Time.deltaTime;
		}
	}

	public void Jump() {
		GetComponent<Animation>().Play("princess_jump");

		// The heart plays at 0, 1.4, 2.8 and 4.2 seconds before EndGame cancels it at 5.
		InvokeRepeating("PlayHeart1", 0, 1.4f);
		Invoke("EndGame", 5.0f);
	}

	void PlayHeart1() {
		objHeart1.SetActive(true);
		objHeart1.GetComponent<Animation>().Play();
	}

	public void DisableHeart() {
		objHeart1.SetActive(false);
	}

	void EndGame() {
		CancelInvoke("PlayHeart1");
		GameManager.Instance.objEnding.SetActive(true);
		GameManager.Instance.objEnding.GetComponent<Animation>().Play();
		GameManager.Instance.Invoke("EnableEndingTouch", 1f);
	}
}
