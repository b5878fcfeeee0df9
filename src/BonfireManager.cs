/*
 * Drives a pooled bonfire that moves at the land's speed while the game scrolls and flips between
 * two textures. It starts a break once as it crosses just left of x=0, then returns to the pool
 * past x=-700.
 */
using UnityEngine;
using System.Collections;

public class BonfireManager : MonoBehaviour {

	//배경 상태
	public enum BonfireState{
		
		READY,
		MOVE,
	}
	
	BonfireState bonfireState;

	float speed;

	Texture[] bonfireTexture = new Texture[2];
	float aniSpeed = 0.3f;
	
	float delayTime;
	int aniKey;

	/// <summary>
	/// Latch that lets ActiveBreakTime fire once per pass; it is reset when the bonfire leaves the
	/// screen.
	/// </summary>
	public bool isPass;

	Transform myTransform;
	
	void Awake () {

		myTransform = transform;

	}

	void Start () {

		//이펙트 이미지 초기화 시킴
		bonfireTexture[0] = Resources.Load("texture/bonfire/bonfire_1") as Texture;
		bonfireTexture[1] = Resources.Load("texture/bonfire/bonfire_2") as Texture;

		UpdateSpeed();

	}
	
	void Update () {

		PlayAni();

		//움직이는 중이라면..
		if( GameManager.Instance.IsScroll() ){
			// speed is cached by UpdateSpeed, so call UpdateSpeed again whenever LandManager's
			// speed changes.
			myTransform.Translate(Vector3.right * speed * Time.deltaTime);
		}

		if( myTransform.localPosition.x < 0 ){
			// The trigger window is 50 units wide, so a frame step larger than that skips the
			// break.
			if( myTransform.localPosition.x > -50.0f && !isPass ){
				isPass = true;
				GameManager.Instance.ActiveBreakTime();				
			}
		}

		//화면 좌측 밖으로 나왔다면..
		if( myTransform.localPosition.x < -700 ){
			isPass = false;
			StartCoroutine( PushGO(GameManager.Instance.bonfirePool , gameObject , 0.0f) );
		}
		
	}
	
	void PlayAni(){

		if( delayTime <= 0 ){
			
			GetComponent<Renderer>().material.mainTexture = bonfireTexture[aniKey++];
			
			if( aniKey > 1 ){
				aniKey = 0;
			}
			
			delayTime = aniSpeed;
		}else{
			delayTime -= Time.deltaTime;
		}
	}

	//방향
	public void SetState(BonfireState temp){

		bonfireState = temp;

	}

	//방향
	BonfireState GetState(){
		
		return bonfireState;
		
	}

	/// <summary>
	/// Waits, marks the bonfire READY, deactivates it and only then pushes it back to the pool.
	/// </summary>
	public IEnumerator PushGO ( ObjectPool<GameObject> pool, GameObject obj, float waitSecond ) {
		
		yield return new WaitForSeconds(waitSecond);
		
		SetState( BonfireState.READY );
		
		obj.SetActive(false);	
		pool.push(obj);
		
	}

	public void DeactiveBonfire(){

		StartCoroutine( PushGO(GameManager.Instance.bonfirePool , gameObject , 0.0f) );
	}

	public void UpdateSpeed(){

		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();

	}

}
