/*
 * Runs the flying angel: two textures alternate every 0.3 seconds while its Animation clips move
 * it. When it reaches x ≤ -700 it wraps to 700. The wrap resets the touch achievement and counts a
 * pass if the angel stone is still enabled. A press during play drops coins scaled by the current
 * monster's drop money, rolls for extra items, records the touch and disables the angel stone.
 * ActiveTutorial freezes the motion clips and ActiveSpeed sets them back to 0.9.
 */
using UnityEngine;

public class AngelManager : MonoBehaviour {

	Texture[] aniTexture = new Texture[2];
	float aniSpeed = 0.3f;

	/// <summary>
	/// Seconds left before PlayAni swaps to the next frame.
	/// </summary>
	float delayTime;
	int aniKey;

	Vector3 temp;

	void Start () {

		//이펙트 이미지 초기화 시킴
		aniTexture[0] = Resources.Load("texture/character/Angel_1") as Texture;
		aniTexture[1] = Resources.Load("texture/character/Angel_2") as Texture;

		ActiveSpeed();

	}
	
	void Update () {

		PlayAni();

		if( transform.localPosition.x <= -700 ){

			AchievementsManager.Instance.InitTouchAngel();

			// A tap calls DisableAngelStone, so a tapped angel's pass is not counted while the
			// stone stays disabled.
			if( GameManager.Instance.IsAngelStone()){
				AchievementsManager.Instance.AddPassAngel();
			}

			temp = transform.localPosition;
			temp.x = 700;
			transform.localPosition = temp;
		}

	}

	void PlayAni(){
		if( delayTime <= 0 ){

			// The post-increment shows frame 0, then 1; aniKey reaching 2 wraps it back to 0.
			GetComponent<Renderer>().material.mainTexture = aniTexture[aniKey++];
			
			if( aniKey > 1 ){
				aniKey = 0;
			}
			
			delayTime = aniSpeed;
		}else{
			delayTime -= Time.deltaTime;
		}
	}

	void OnPress(bool isDown){
		
		if( GameManager.Instance.GetState() == GameManager.GameState.SHOP ){
			return;
		}

		if( GameManager.Instance.GetState() == GameManager.GameState.PAUSE ){
			return;
		}

		if( GameManager.Instance.GetState() == GameManager.GameState.GAMEOVER ){
			return;
		}

		if( Time.timeScale == 0.0f || !GetComponent<Animation>().isPlaying ){
			return;	
		}

		// Only press-down acts; the release call of OnPress does nothing.
		if(isDown){	
			SoundManager.Instance.Play_Effect_Sound("sfx_se_touch_angel_01",false);
			DropReward();						
			AchievementsManager.Instance.AddTouchAngel();	
			GameManager.Instance.DisableAngelStone();

		}
		
	}

	void DropReward(){

		if( GameManager.Instance.GetState() == GameManager.GameState.PAUSE ){
			return;	
		}

		//코인 미니멈 맥시멈 설정
		int minCoin;
		int maxCoin;
		int coNum;

		int monsterNum = GameManager.Instance.GetMonsterLevel();	//몬스터 번호
		// monsterNum is 1-based. For example, drop_money 10 gives min (int)5+1=6 and max
		// (int)15+1=16, and the int Random.Range excludes its max, so 6 to 15 coins drop.
		minCoin = (int)(GameManager.Instance.monsterArray[monsterNum-1].drop_money * 0.5f) + 1;
		maxCoin = (int)(GameManager.Instance.monsterArray[monsterNum-1].drop_money * 1.5f) + 1;

		coNum = Random.Range(minCoin,maxCoin);
		GameManager.Instance.DropCoin( coNum , transform.localPosition );

		// Each IsChance roll is separate, so one tap can drop several extras.
		if( GameManager.Instance.IsChance(20, 0) ){
			GameManager.Instance.DropGem( 1 , transform.localPosition );
		}

		if( GameManager.Instance.IsChance(30, 0) ){
			GameManager.Instance.PickupKey( transform.localPosition ); 
		}

		if( GameManager.Instance.IsChance(10, 0) ){
			GameManager.Instance.PickupPotion( transform.localPosition ); 
		}

		if( GameManager.Instance.IsChance(10, 0) ){
			GameManager.Instance.PickupManaPotion( transform.localPosition ); 
		}

	}

	public void ActiveTutorial(){

		// Nothing happens once tutorialTipAngel is already 1.
		if( GameManager.Instance.tutorialTipAngel == 1 ){
			return;
		}

		// All four patterns are frozen; ActiveSpeed (also called in Start) restores them.
		GetComponent<Animation>()["angel_pattern_1"].speed = 0.0f;
		GetComponent<Animation>()["angel_pattern_2"].speed = 0.0f;
		GetComponent<Animation>()["angel_pattern_3"].speed = 0.0f;
		GetComponent<Animation>()["angel_pattern_4"].speed = 0.0f;
		GameManager.Instance.ActiveTutorialTipAngel();

	}

	public void ActiveSpeed(){
		
		GetComponent<Animation>()["angel_pattern_1"].speed = 0.9f;
		GetComponent<Animation>()["angel_pattern_2"].speed = 0.9f;
		GetComponent<Animation>()["angel_pattern_3"].speed = 0.9f;
		GetComponent<Animation>()["angel_pattern_4"].speed = 0.9f;
	}

}
