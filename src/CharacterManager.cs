/*
 * Runs the player character in a scrolling run: its two-frame idle animation, movement state, stat
 * levels, equipped gear, potions, gems, keys, incoming damage, healing, mana regeneration and
 * skill attacks. All of this is mirrored into NGUI widgets and EncryptedPlayerPrefs. Each
 * protected counter has a paired checksum field that only its Set method writes. Its Get method
 * checks the pair, and on a mismatch it calls GameManager.ProceedCheatUser and returns 0. Derived
 * values are rebuilt by ApplyData and ApplyOption from GameManager.charArray rows indexed by the
 * stat levels, artifact rates and the option pairs of the gear slots. LoadData reads IDs and
 * options before ApplyData because ApplyData uses them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;



public class CharacterManager : MonoBehaviour {

	/// <summary>
	/// Backing field for Instance. Awake assigns it, so it is null until this component has woken,
	/// and a later Awake on another copy would replace it.
	/// </summary>
	private static CharacterManager instance;
	
	/// <summary>
	/// runtime state
	/// </summary>		
	public CharState charState = CharState.MOVE;

	//UI관리
	public GameObject objMiniHpBar;	// 미니 체력바
	public GameObject objWeapon;
	public GameObject objShield;
	public GameObject objCharacterDialogue;
	public GameObject objShieldEffect;

	public UISprite hpBar;
	public UISprite miniHpBar;
	public UISprite mpBar;
	public UILabel valueHP;
	public UILabel valueMP;
	public UILabel goStop;
	//UI관리

	//아이템 포션
	public UILabel hpPotionLabel;
	public UILabel manaPotionLabel;

	public UILabel gemLabel;
	public UILabel keyLabel;

	//스킬
	public GameObject objCoolTime;

	float delayTime = 0.0f;		// 애니메이션 프레임 대기시간

	/// <summary>
	/// The two idle frames. LoadCharacterResource fills them and PlayAni swaps them; aniKey (0 or
	/// 1) picks the frame shown next.
	/// </summary>
	Texture[] aniTexture = new Texture[2];
	/// <summary>
	/// Seconds each idle frame stays on screen before PlayAni swaps it.
	/// </summary>
	float aniSpeed = 0.3f;

	int aniKey = 0;

	//캐릭터 스탯
	int str = 0;
	/// <summary>
	/// Each protected value is kept twice: the value itself and the value plus 9317002. Only the
	/// matching Set method updates both, so assigning the value field directly makes the next Get
	/// call report a mismatch and return 0.
	/// </summary>
	int strCheckSum = 0;

	int dex = 0;
	int dexCheckSum = 0;

	int intel = 0;
	int intelCheckSum = 0;

	int end = 0;
	int endCheckSum = 0;

	/// <summary>
	/// Checksums for the public curHp, hpMax, curMp and mpMax fields. The same rule applies, so
	/// change those fields only through SetCurHP, SetHPMax, SetCurMP and SetMPMax, never by direct
	/// assignment from another script.
	/// </summary>
	int curHpCheckSum = 0;
	int hpMaxCheckSum = 0;
	int curMpCheckSum = 0;
	int mpMaxCheckSum = 0;


	/// <summary>
	/// Percentage cut from incoming damage, set to helmetOption2 + shoesOption2 by ApplyData and
	/// ApplyOption. Hitted works out the same sum on its own rather than reading this field.
	/// </summary>
	public int damageAbsorption = 0;

	/// <summary>
	/// Option pairs for each gear slot, rolled by the AddOption methods and saved under keys such
	/// as "armorOption1". armor1 and shoes1 raise max HP, and armor2 and shield2 raise max MP.
	/// weapon2 and shield1 add to the crit rate. helmet1 raises skill attack, as does pants2 in
	/// normal mode or gloves2 in endless mode. helmet2 and shoes2 absorb damage.
	/// </summary>
	public int  armorOption1 = 0;
	public int  armorOption2 = 0;
	public int helmetOption1 = 0;
	public int helmetOption2 = 0;
	public int pantsOption1 = 0;
	public int pantsOption2 = 0;
	public int shieldOption1 = 0;
	public int shieldOption2 = 0;
	public int shoesOption1 = 0;
	public int shoesOption2 = 0;
	public int weaponOption1 = 0;
	public int weaponOption2 = 0;
	public int glovesOption1 = 0;
	public int glovesOption2 = 0;

	//장신구, 재화
	public int keyCount = 0;
	int keyCountCheckSum = 0;
	public int gemCount = 0;
	int gemCountCheckSum = 0;

	int hpPotionCountCheckSum = 0;
	int manaPotionCountCheckSum = 0;

	//장비
	public int normalAtk = 25;	// 공격
	public int skillAtk = 25;	// 스킬공격
	/// <summary>
	/// Holds the saved terrain speed setting, 7, 10 or 15. Start maps it to the 1x, 2x or 3x
	/// handler, and any value other than 7 or 10 takes the 3x path.
	/// </summary>
	public int speed = 10;		// 이동속도
	/// <summary>
	/// Filled from GetDef once in Start. Hitted calls GetDef again on every hit instead of reading
	/// this field.
	/// </summary>
	public int def = 20;		// 방어력

	public int curHp = 100;		// 현재 체력
	public int hpMax = 100;		// 최대 체력

	public int curMp = 100;		// 현재 마나
	public int mpMax = 100;		// 최대 마나

	/// <summary>
	/// Rebuilt as 5 + dex + weaponOption2 + shieldOption1 + artifact criticalRate whenever stats or
	/// options are applied.
	/// </summary>
	public int rateCritical = 5;// 크리티컬 확률	(base rate 5)
	/// <summary>
	/// Time.time of the last hit. Update hides the mini HP bar once more than 3 seconds have passed
	/// since then.
	/// </summary>
	float displayTime = 0f;		// 미니체력바	

	public int armorID = 2500;	// 장착중인 갑옷 ID
	public int helmetID = 2510;	// 장착중인 헬멧 ID
	public int pantsID = 2518;	// 장착중인 바지 ID
	public int shieldID = 2529; // 장착중인 방패 ID
	public int shoesID = 2541;	// 장착중인 신발 ID
	public int weaponID = 2000;	// 장착중인 무기 ID
	public int glovesID = 2591;	// 장착중인 장갑 ID

	public int hpPotionCount = 1;
	public int manaPotionCount = 1;

	/// <summary>
	/// Both the MP spent by UsedMana and the threshold at which the skill button (objCoolTime) is
	/// enabled again.
	/// </summary>
	public int mpCost = 30;				// 스킬 마나 소모량
	/// <summary>
	/// InitEndlessMode sets this, and every GetMaxLevel call overwrites it from isEndlessMode.
	/// </summary>
	int maxLevel = 10;				// 최대 레벨 (엔들리스: 20, 일반: 10)
	/// <summary>
	/// Starts true. Casting the paid lightning skill or pressing a potion button below full HP or
	/// MP clears it, and DeathProcess unlocks the achievement only while it is still true.
	/// </summary>
	public bool bPacifist = true;		// 회피
	//장비 끝

	// etc..
	StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Time.time of the last fireball. Update fires the next one once more than 0.5 seconds have
	/// passed while moving.
	/// </summary>
	float fireballTime; // 파이어볼 텀(시전 대기시간)
	public bool bLunarEvent;
	/// <summary>
	/// Scale given to the jump effect object in PlayJumpEffect.
	/// </summary>
	Vector3 sizeEffect = new Vector3(0.5f, 0.5f, 0.5f);
	Vector3 monPos;
	Vector3 tempPos;

	/// <summary>
	/// Tint for the selected speed button. disableColor goes on the other two buttons.
	/// </summary>
	Color activeColor = new Color32 (0x53, 0xa7, 0xab, 0xff); 
	Color disableColor = new Color32(0xff, 0xff, 0xff, 0xff);

	/// <summary>
	/// Read-only access to the component that registered itself in Awake. Other managers call
	/// through it.
	/// </summary>
	public static CharacterManager Instance
	{
		get 
		{
			return instance;
		}
	}


	/// <summary>
	/// Awake runs before any Start, so other scripts can use Instance from their own Start.
	/// </summary>
	void Awake ()
	{
		instance = this;		
	}


	/// <summary>
	/// 아이템 초기화
	/// </summary>
	public void ItemInit()
	{
		// Base gear for a fresh normal run. The sorcerer (selectedChar 2) gets different armor,
		// helmet and weapon IDs, while the other slots stay shared.
		armorID = 2500;		
		helmetID = 2520;	//파이터 파이터 후드
		pantsID = 2538;
		shieldID = 2549;
		shoesID = 2571;
		weaponID = 2000;

		if(GameManager.Instance.selectedChar == 2)
		{
			armorID = 3500;
			helmetID = 3520;
			weaponID = 3000;
		}
		
		// 0레벨로 초기화 후 옵션작업 () 아이템 똑같이
		SetStr(0);
		SetDex(0);
		SetInt(0);
		SetEnd(0);

		// Currencies start at zero, with one potion of each kind. The setters keep the checksums
		// in step.
		SetKey(0);
		SetGem(0);
		SetHPPotion(1);
		SetManaPotion(1);

		// ApplyData must follow the stat reset because it reads str, intel and end to pick
		// charArray rows. With all four at 0 it uses row 0.
		ApplyData();
		
		// Zeroes and saves every option pair. Each of the seven slot resets calls ApplyOption, so
		// the last one leaves HP and MP full and saves curHp and curMp.
		InitOption();
	}

	public void InitEndlessMode()
	{
		// Endless runs start with stronger fixed gear, including gloves, and all four stats at
		// level 10. The sorcerer again swaps armor, helmet and weapon.
		armorID = 2509;		
		helmetID = 2527;	// e seeker의 헬멧
		glovesID = 2591;    // e seeker의 장갑
		shieldID = 2560;
		shoesID = 2580;		
		weaponID = 2011;	// e seeker의 가시 철퇴

		if(GameManager.Instance.selectedChar == 2)
		{
			armorID = 3509;
			helmetID = 3527;
			weaponID = 3011;
		}
		
		// 10레벨로 초기화 후 옵션작업
		SetStr(10);
		SetDex(10);
		SetInt(10);
		SetEnd(10);

		SetKey(0);
		SetGem(0);
		// Endless mode grants three potions of each kind instead of one.
		SetHPPotion(3);		// endless 1->3
		SetManaPotion(3);   // potion -> 3

		// Same order as ItemInit: stat levels first, then ApplyData, then the option reset that
		// refills HP and MP.
		ApplyData();
		
		InitOption();

		// 한계치 가능
		maxLevel = 20;

		// Runs after stats are applied, so the endless shop panel sees the starting values.
		ShopManager.Instance.ChangePanelForEndless();
	}



	/// <summary>
	/// 아이템 옵션 데이터 세팅 초기화
	/// </summary>
	public void InitOption()
	{
		// The slot order does not change the outcome. Each call zeroes only its own pair, and
		// ApplyOption then rebuilds every derived stat from all pairs.
		InitArmorOption();
		InitGlovesOption();
		InitHelmetOption();
		InitPantstOption();
		InitShieldOption();
		InitShoesOption();
		InitWeaponOption();
	}



	/// <summary>
	/// 처음 시작시(씬 로드시) 세팅. 갱신해야할 내용.
	/// </summary>
	void Start () 
	{
		Debug.Log(GetState());

		// The idle frames must be loaded before Update first calls PlayAni.
		LoadCharacterResource();

		// On a new game or in level-up mode, the equipped IDs are written out so a later LoadData
		// finds them.
		if(EncryptedPlayerPrefs.GetString("GameState") == "new" || GameManager.Instance.isLevelupMode)
		{
			SaveItemAll();
		}

		// Caches the gear defense once the scene starts.
		def = GetDef();

		// Restores the saved speed, falling back to the field's current value. The chosen handler
		// saves it again and recolors the three buttons.
		speed = EncryptedPlayerPrefs.GetInt("speed", speed);		

		// 7 selects 1x and 10 selects 2x. Anything else, including 15, goes to ClickSpeed3x, which
		// may open the remove-ads flow instead.
		if(speed == 7)
		{
		 	ClickSpeed1x();
		}
		else if(speed == 10)
		{
		 	ClickSpeed2x();
		}
		else
		{
		 	ClickSpeed3x();
		}

		// Fills the potion labels from the current counts. LoadData refreshes them again after it
		// reads saved values.
		UpdateHPPotionUI();
		UpdateManaPotionUI();

		// 파이어볼 텀계측
		fireballTime = Time.time;
	}
	
	void Update () 
	{
		// Hides the mini HP bar once more than 3 seconds have passed since Hitted stamped
		// displayTime.
		if((Time.time - displayTime) > 3.0f)	// 미니HP바 숨기기
		{
			if(objMiniHpBar.activeSelf)
			{
				objMiniHpBar.SetActive(false);
			}
		}

		// While the shop panel is open, the idle animation and the auto-fireball are skipped for
		// that frame. The mini bar timeout above still runs.
		if(GameManager.Instance.objShop.activeSelf)	// 상점 열려있을시 중지
		{
			return;
		}

		// Idle frames flip only while READY. While moving, the hero_move clip started in
		// CheckState drives the visuals.
		if(GetState() == CharState.READY)
		{
			PlayAni();
		}

		// fireball 발사
		if (GameManager.Instance.selectedChar == 2  // 소서러
			&& Time.time - fireballTime > 0.5f
			&& GetState() == CharState.MOVE)
		{
			// Fires automatically only for character 2, while moving and more than 0.5 seconds
			// after the last shot. SkillAttack2 checks the game state again and resets
			// fireballTime only when it fires.
			SkillAttack2();
		}
	}




	/// <summary>
	/// Zeroes the four stat levels through their setters so the checksums stay valid. Derived stats
	/// are not rebuilt here.
	/// </summary>
	public void Init()
	{
		SetStr(0);
		SetDex(0);
		SetInt(0);
		SetEnd(0);
	}



	/// <summary>
	/// 캐릭터 움직임에 따른 텍스쳐 질감
	/// </summary>
	void PlayAni()
	{
		// delayTime counts down by frame time. When it reaches zero, the next frame is shown and
		// the timer restarts at aniSpeed.
		if(delayTime <= 0.0f)
		{									
			// The post-increment shows frame aniKey and then advances it, and 2 wraps back to 0,
			// so frames alternate 0, 1, 0, 1.
			GetComponent<Renderer>().material.mainTexture = aniTexture[aniKey++];
			if(aniKey > 1)
				aniKey = 0;

			delayTime = aniSpeed;
			
			// aniKey is 0 here right after frame 1 was shown: weapon y is -0.04 and shield y is
			// 0.19. After frame 0, weapon y is 0 and shield y is 0.23, so the gear bobs with the
			// body.
			if(aniKey == 0)
			{
				tempPos = objWeapon.transform.localPosition;
				tempPos.y = -0.04f;
				objWeapon.transform.localPosition = tempPos;

				tempPos = objShield.transform.localPosition;
				tempPos.y = 0.19f;
				objShield.transform.localPosition = tempPos;
			}
			else
			{
				tempPos = objWeapon.transform.localPosition;
				tempPos.y = 0.0f;
				objWeapon.transform.localPosition = tempPos;

				tempPos = objShield.transform.localPosition;
				tempPos.y = 0.23f;
				objShield.transform.localPosition = tempPos;
			}
		}
		else
		{
			delayTime -= Time.deltaTime;
		}
	}



	/// <summary>
	/// 캐릭터의 상태(move, ready, etc..) getter
	/// </summary>
	public CharState GetState()
	{
		return charState;
	}


	/// <summary>
	/// 캐릭터의 상태(move, ready, etc..) setter
	/// </summary>
	public void SetState(CharState state)
	{
		charState = state;
	}

	






	/// <summary>
	/// 이동
	/// </summary>
	public void Move()
	{
		Debug.Log(GetState());

		// Move and Stop only set the state; CheckState then starts or stops the clip and the
		// terrain scroll.
		SetState(CharState.MOVE);

		CheckState();
	}

	/// <summary>
	/// 정지
	/// </summary>
	public void Stop()
	{
		SetState(CharState.READY);

		CheckState();
	}



	/// <summary>
	/// 캐릭터의 상태(move, ready 등)에 따른 애니메이션 체크
	/// </summary>
	public void CheckState()
	{		
		
		// MOVE plays the walk clip and turns terrain scrolling on. READY stops both. DEAD also
		// stops both and plays the death clip. HIT has no branch and leaves everything unchanged.
		if(GetState() == CharState.MOVE)
		{
			GetComponent<Animation>().Play("hero_move");
			if(!GameManager.Instance.IsScroll())	// 지형 이동 --> TRUE	
				GameManager.Instance.SetScroll(true);
		}
		else if(GetState() == CharState.READY)
		{
			GetComponent<Animation>().Stop("hero_move");
			if(GameManager.Instance.IsScroll())		// 지형 정지 --> FALSE
				GameManager.Instance.SetScroll(false);
		}
		else if(GetState() == CharState.DEAD)
		{
			GetComponent<Animation>().Stop("hero_move");
			if(GameManager.Instance.IsScroll())		// 지형 정지 --> FALSE
				GameManager.Instance.SetScroll(false);
			GetComponent<Animation>().Play("hero_die");
		}

	}


	/// <summary>
	/// 일반 공격 데미지
	/// </summary>
	public int GetNormalAtk()
	{
		// 0525 수정. 보정치 수식화. +- 10%의 무작위 데미지
		int minDam = (int)(normalAtk * 0.9);
		// A ±10% spread with truncation: normalAtk 25 gives min 22 and max 27. The int
		// Random.Range excludes its maximum, so results run from 22 to 26.
		int maxDam = (int)(normalAtk * 1.1);
		return UnityEngine.Random.Range(minDam, maxDam);
	}

	/// <summary>
	/// 스킬의 데미지
	/// </summary>
	public int GetSkillAtk()
	{
		return skillAtk;
	}



	/// <summary>
	/// 상점을 통한 힘 포인트 상승
	/// </summary>
	public void UpStr()
	{
		// The price comes from the next level's charArray row. Nothing changes unless SpendGem
		// reports success.
		int price = GameManager.Instance.charArray[GetStr() + 1].strMoney;
		bool bResult = GameManager.Instance.SpendGem(price);
		
		if(bResult)
		{
			SetStr(GetStr() + 1);
			SaveCharacter("str", GetStr());
			// Attack is read from the new level's p_atk, and the level is saved under "str" before
			// ShopManager refreshes.
			normalAtk = GameManager.Instance.charArray[GetStr()].p_atk;
			ShopManager.Instance.CharacterUpdate();
			GameManager.Instance.AddGradeCount();

			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");
		}
	}



	/// <summary>
	/// 상점을 통한 민첩 포인트 상승
	/// </summary>
	public void UpDex()
	{
		int price = GameManager.Instance.charArray[GetDex() + 1].dexMoney;
		bool bResult = GameManager.Instance.SpendGem(price);
		
		if(bResult)
		{
			SetDex(GetDex() + 1);
			SaveCharacter("dex", GetDex());
			ShopManager.Instance.CharacterUpdate();
			// Rebuilds crit rate with the same sum as ApplyData. For example, dex 3, weaponOption2
			// 2, shieldOption1 1 and artifact 4 give 5+3+2+1+4 = 15.
			SetRateCritical(5 + dex + weaponOption2 + shieldOption1 + GameManager.Instance.artifactAbility.criticalRate);
			GameManager.Instance.AddGradeCount();
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");
		}
	}



	/// <summary>
	/// 상점을 통한 지능 포인트 상승
	/// </summary>
	public void UpInt()
	{
		int price = GameManager.Instance.charArray[GetInt() + 1].intMoney;
		bool bResult = GameManager.Instance.SpendGem(price);
		
		if(bResult)
		{
			SetInt(GetInt() + 1);
			SaveCharacter("int", GetInt());
			// Endless mode uses glovesOption2 where normal mode uses pantsOption2. Integer math
			// truncates: m_atk 40, artifact 10, helmetOption1 5 and pantsOption2 5 give 40*120/100
			// = 48.
			if (GameManager.Instance.isEndlessMode) // eseeker
			{
				skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + glovesOption2) / 100;
			}
			else
			{
				skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + pantsOption2) / 100;
			}
			ShopManager.Instance.CharacterUpdate();
			GameManager.Instance.AddGradeCount();

			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");
		}
	}



	/// <summary>
	/// 상점을 통한 체력 포인트 상승
	/// </summary>
	public void UpEnd()
	{
		int price = GameManager.Instance.charArray[GetEnd() + 1].hpMoney;
		bool bResult = GameManager.Instance.SpendGem(price);

		if(bResult)
		{
				SetEnd(GetEnd() + 1);
				SaveCharacter("end", GetEnd());

				// The old max is kept so current HP keeps its ratio. A max rising from 100 to 120
				// with 50 HP left gives 120*50/100 = 60.
				int originalHpMax = GetHPMax();
				SetHPMax(GameManager.Instance.charArray[end].hp * (100 + GameManager.Instance.artifactAbility.hpMaxRate + armorOption1 + shoesOption1)/ 100);
				SetCurHP(GetHPMax() * GetCurHP() / originalHpMax);

				// Endless mode keeps the rescaled HP and only redraws the bar. Normal mode refills
				// HP to the new max on every purchase.
				if (GameManager.Instance.isEndlessMode) // 에슈
				{
					UpdateHpBar();
				}
				else
				{
					// 아이템구매할때마다 체력회복
					SetCurHP(GetHPMax());
				}

				ShopManager.Instance.CharacterUpdate();
				GameManager.Instance.AddGradeCount();

				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");
		}
	}




	/// <summary>
	/// 캐릭터의 힘 포인트 getter
	/// </summary>
	public int GetStr()
	{
		// 0619 치팅
		if(str + 9317002 != strCheckSum)
		{
			// A value that does not match its checksum is reported with a tag naming the stat and
			// read as 0. The stored value and checksum are left as they are, so every later read
			// reports again.
			GameManager.Instance.ProceedCheatUser("str");
			return 0;
		}

		return str;
	}
	/// <summary>
	/// 캐릭터의 힘 포인트 setter
	/// </summary>
	public void SetStr(int data)
	{
		str = data;
		// Setters are the only place checksums are written. Any new code that changes a protected
		// value must go through one.
		strCheckSum = str + 9317002;
	}


	/// <summary>
	/// 캐릭터의  지능 포인트 getter
	/// </summary>	
	public int GetInt()
	{
		// 0619 치팅
		if(intel + 9317002 != intelCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("int");
			return 0;
		}

		return intel;
	}
	/// <summary>
	/// 캐릭터의 지능 포인트 setter
	/// </summary>
	public void SetInt(int data)
	{
		intel = data;
		intelCheckSum = intel + 9317002;
	}


	/// <summary>
	/// 캐릭터의  민첩 포인트 getter
	/// </summary>	
	public int GetDex()
	{
		// 0619 치팅
		if(dex + 9317002 != dexCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("dex");
			return 0;
		}

		return dex;
	}
	/// <summary>
	/// 캐릭터의 민첩 포인트 setter
	/// </summary>
	public void SetDex(int data)
	{
		dex = data;
		dexCheckSum = dex + 9317002;
	}


	/// <summary>
	/// 캐릭터의  체력 포인트 getter
	/// </summary>	
	public int GetEnd()
	{
		// 0619 치팅
		if(end + 9317002 != endCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("end");
			return 0;
		}

		return end;
	}
	/// <summary>
	/// 캐릭터의 체력 포인트 setter
	/// </summary>
	public void SetEnd(int data)
	{
		end = data;
		endCheckSum = end + 9317002;
	}



	public int GetArmorID()
	{
		return armorID;
	}

	/// <summary>
	/// Each equipment setter saves the new ID at once. Only the shield and weapon setters also swap
	/// the texture on screen.
	/// </summary>
	public void SetArmorID(int id)
	{
		armorID = id;
		SaveItem("armor", id);
	}


	public int GetHelmetID()
	{
		return helmetID;
	}

	public void SetHelmetID(int id)
	{
		helmetID = id;
		SaveItem("helmet", id);
	}


	public int GetPantsID()
	{
		return pantsID;
	}

	public void SetPantsID(int id)
	{
		pantsID = id;
		SaveItem("pants", id);
	}


	public int GetShieldID()
	{
		return shieldID;
	}

	public void SetShieldID(int id)
	{
		shieldID = id;
		SaveItem("shield", id);
		EquipShield(id);
	}



	public int GetShoesID()
	{
		return shoesID;
	}

	public void SetShoesID(int id)
	{
		shoesID = id;
		SaveItem("shoes", id);
	}



	public int GetWeaponID()
	{
		return weaponID;
	}

	public void SetWeaponID(int id)
	{
		weaponID = id;
		SaveItem("weapon", id);
		EquipWeapon(id);
	}

	public void SetGlovesID(int id)
	{
		glovesID = id;
		SaveItem("gloves", id);
	}

	public int GetGlovesID()
	{
		return glovesID;
	}





	/// <summary>
	/// 무기의 인식 최소 공격력 getter
	/// </summary>
	public int GetMinNoramlAtk()
	{
		// The shown attack range is normalAtk plus the weapon's data1 (data2 for the maximum),
		// scaled by meleeAttackRate. For example, (25+10)*(100+20)/100 = 42.
		int sum = normalAtk + GameManager.Instance.FindItem(weaponID).data1;
		return sum * (100 + GameManager.Instance.artifactAbility.meleeAttackRate) / 100;
	}

	/// <summary>
	/// 무기의 인식 최대 공격력 getter
	/// </summary>
	public int GetMaxNormalAtk()
	{
		int sum = normalAtk + GameManager.Instance.FindItem(weaponID).data2;
		return sum * (100 + GameManager.Instance.artifactAbility.meleeAttackRate) / 100;
	}



	/// <summary>
	/// 장비의 방어력 getter
	/// </summary>
	public int GetDef()
	{	//갑옷, 모자..
		// 무기 방어력 제공 X
		int armorDef = GameManager.Instance.FindItem(armorID).data1;
		int helmetDef = GameManager.Instance.FindItem(helmetID).data1;
		int pantsDef = GameManager.Instance.FindItem(pantsID).data1;
		int shoesDef = GameManager.Instance.FindItem(shoesID).data1;
		int shieldDef = GameManager.Instance.FindItem(shieldID).data1;
		
		// Weapon and gloves add no defense. The data1 values of five slots are summed and scaled
		// by defenceRate, so a sum of 35 at a 20% rate gives 42.
		int sum = armorDef + helmetDef + pantsDef + shoesDef + shieldDef;
		return sum * (100 + GameManager.Instance.artifactAbility.defenceRate) / 100;
	}


	public void Hitted(int monAtk)
	{
		// While the protection effect object is active, the hit is ignored entirely: no damage,
		// sound or save.
		if (objShieldEffect.activeSelf)
			return;

		// 보호막 효과 중이 아닐때
		// 몬스터 공격력 - 캐릭터 방어력
		int lastDamage = monAtk - GetDef();
		// If defense meets or beats the attack, damage is a random value from 1 to just under
		// monAtk/10. Otherwise that random amount is added to the difference. Then helmetOption2 +
		// shoesOption2 percent is removed. Example: monAtk 50 against def 30 gives 20 plus 1..4,
		// and 22 with 10% absorbed becomes 19.
		if(lastDamage < 1)
			lastDamage = UnityEngine.Random.Range(1, (int)(monAtk / 10.0f));	// 가진 공격력 HP의 최소 10% 감소
		else
			lastDamage += UnityEngine.Random.Range(1, (int)(monAtk / 10.0f));

		// 피해 흡수 적용
		lastDamage = (int)(lastDamage * (100- (helmetOption2 + shoesOption2)) / 100.0f);

		// The hit effect is pinned to a fixed local x and z and handed to FxManager.PushGO with a
		// 0.6 second delay.
		GameObject objDamage = FxManager.Instance.Play_Fx("FX_Attack", transform.position);
		Vector3 temp = objDamage.transform.localPosition;
		temp.x = -130.0f;
		temp.z = -5.0f;
		objDamage.transform.localPosition = temp;
		
		StartCoroutine(FxManager.Instance.PushGO("FX_Attack", objDamage, 0.6f));
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_normal_hit_0" + UnityEngine.Random.Range(1, 4));
		GameManager.Instance.PickupDamage(lastDamage, gameObject, false);

		// AddCurHP floors HP at 0, and the result is saved at once, so a reload continues from the
		// damaged value.
		AddCurHP(-lastDamage);

		SaveCharacter("curHp", GetCurHP());

		// Showing the bar and stamping displayTime opens the 3-second window after which Update
		// hides it again.
		objMiniHpBar.SetActive(true);				// 데미지 입음
		displayTime = Time.time;

		// 미니체력바 갱신
		UpdateHpBar();


		// 체력 떨어졌을 때 게임오버 시점
		if(GetCurHP() <= 0)
		{			
			// Any hit that leaves HP at or below 0 runs the death sequence in the same call.
			DeathProcess();
		}

		// tutorial 체력 떨어졌을 때 알림
		if(GetCurHP() < 100 && GameManager.Instance.tutorialTipPotion == 0 && curHp != 0)
		{
			// The potion tip is shown while HP is between 1 and 99 and GameManager's
			// tutorialTipPotion is still 0.
			GameManager.Instance.ActiveTutorialTipPotion();
		}
	}



	public void UpdateHpBar()
	{
		// Fill is current over max: 45 of 120 gives 0.375 and the label reads "45/120".
		sb.Length = 0;
		hpBar.fillAmount = GetCurHP() * (1.0f/GetHPMax());
		miniHpBar.fillAmount = GetCurHP() * (1.0f/GetHPMax());
		valueHP.text =  sb.AppendFormat("{0}/{1}", GetCurHP().ToString(), GetHPMax().ToString()).ToString();

	}
	public void UpdateMpBar()
	{
		sb.Length = 0;
		mpBar.fillAmount = GetCurMP() * (1.0f/GetMPMax());
		valueMP.text =  sb.AppendFormat("{0}/{1}", GetCurMP().ToString(), GetMPMax().ToString()).ToString();
	}


	


	private void DeathProcess()
	{		
		// 상점에서 사망
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			// Dying while the shop is open closes it first, so the game-over flow starts from a
			// closed shop.
			GameManager.Instance.CloseShop();
		}
		// The state becomes DEAD before CheckState runs, so the death clip plays and scrolling
		// stops.
		SetState(CharState.DEAD);
		CheckState();
		GameManager.Instance.AddDeath();

		objMiniHpBar.SetActive(false);
		GameManager.Instance.GameOverSetData();
		
		 SoundManager.Instance.StopBGM();
		SoundManager.Instance.Play_Effect_Sound("sfx_bgm_game_over_01");
		SoundManager.Instance.Play_Effect_Sound("sfx_se_pc_dead_effect_01");



		// bPacifist is still true only if no paid skill was cast and no potion button was used
		// below full HP or MP during the run.
		if (bPacifist)
		{
			// 이벤트 회피(연승챌: 회피)
			SocialManager.Instance.UnlockProgressPacifistAchievement();
		}
	}



	/// <summary>
	/// 지형 속도 변경
	/// </summary>		
	public void SetSpeed(int x, float ratio)
	{
		// Finds LandManager and MapManager by object name on every call. Land speed is x/10 (7, 10
		// and 15 give 0.7, 1.0 and 1.5). Map speed is 0.1 times ratio: about 0.1, 0.143 or 0.214.
		GameObject objLand = GameObject.Find("LandManager");
		GameObject objMap = GameObject.Find("MapManager");

		objLand.GetComponent<LandManager>().SetSpeed(x / 10.0f);
		objMap.GetComponent<MapManager>().SetSpeed(0.1f * ratio);

		GameManager.Instance.UpdateSpeed();
	}




	/// <summary>
	/// 현재 캐릭터의 스탯 저장
	/// </summary>
	public void SaveCharacter(string type, int data)
	{
		// Stats, items and counts share one EncryptedPlayerPrefs key space, keyed by the type
		// string.
		EncryptedPlayerPrefs.SetInt(type, data);
	}
	/// <summary>
	/// 현재 캐릭터의 전부 스탯 저장
	/// </summary>
	public void SaveCharacterAll()
	{
		// Writes the raw fields directly, so no checksum check runs while saving.
		SaveCharacter("str", str);
		SaveCharacter("dex", dex);
		SaveCharacter("int", intel);
		SaveCharacter("end", end);
		
		SaveItem("gem", gemCount);
		SaveItem("key", keyCount);
		SaveItem("hpPotion", hpPotionCount);
		SaveItem("manaPotion", manaPotionCount);
	}



	// 저장하기
	public void SaveItemAll()
	{
		// Start calls this on a new game or in level-up mode. The equipment setters save single
		// slots as they change.
		SaveItem("armor", armorID);
		SaveItem("weapon", weaponID);
		SaveItem("shield", shieldID);
		SaveItem("shoes", shoesID);		
		SaveItem("gloves", glovesID);
		SaveItem("helmet", helmetID);
		SaveItem("pants", pantsID);
		
	}


	public void SaveItem(string type, int itemID)
	{
		EncryptedPlayerPrefs.SetInt(type, itemID);
	}




	/// <summary>
	/// 캐릭터 스탯 로드
	/// 플레이어가 처음 게임접근시 인식
	/// </summary>
	public void LoadData()
	{
		// Each read falls back to the current field value when no key exists, and goes through the
		// setter so the checksum matches.
		SetStr(EncryptedPlayerPrefs.GetInt("str", str));
		
		SetDex(EncryptedPlayerPrefs.GetInt("dex", dex));

		SetInt(EncryptedPlayerPrefs.GetInt("int", intel));

		SetEnd(EncryptedPlayerPrefs.GetInt("end", end));
		

		armorID = EncryptedPlayerPrefs.GetInt("armor", armorID);
		helmetID = EncryptedPlayerPrefs.GetInt("helmet", helmetID);
		pantsID = EncryptedPlayerPrefs.GetInt("pants", pantsID);
		glovesID = EncryptedPlayerPrefs.GetInt("gloves", glovesID);
		shieldID = EncryptedPlayerPrefs.GetInt("shield", shieldID);
		shoesID = EncryptedPlayerPrefs.GetInt("shoes", shoesID);
		weaponID = EncryptedPlayerPrefs.GetInt("weapon", weaponID);
		
		// IDs are corrected and options loaded before ApplyData, because ApplyData reads the
		// option fields to build max HP, MP, crit and skill attack.
		FixItemID();
		LoadItemOption();

		ApplyData();

		// ApplyData may restore a saved HP above the newly computed max, so it is capped here. MP
		// is always refilled.
		if(GetCurHP() > GetHPMax())
		{
			SetCurHP(GetHPMax());
		}
		SetCurMP(GetMPMax());

		UpdateHpBar();		// 미니체력바 갱신 true
		UpdateMpBar();

		// Weapon and shield textures follow the loaded IDs. Other slots have no visible model
		// here.
		EquipWeapon(weaponID);	// 무기 착용
		EquipShield(shieldID);	// 방패 착용

		SetGem(EncryptedPlayerPrefs.GetInt("gem", gemCount));
		UpdateGemUI();
		
		SetKey(EncryptedPlayerPrefs.GetInt("key", keyCount));
		UpdateKeyUI();

		SetHPPotion(EncryptedPlayerPrefs.GetInt("hpPotion", hpPotionCount));
		UpdateHPPotionUI();
		SetManaPotion(EncryptedPlayerPrefs.GetInt("manaPotion", manaPotionCount));
		UpdateManaPotionUI();

		// After the first load, a new game is marked as continuing, so later ApplyData calls may
		// restore the saved HP.
		if(EncryptedPlayerPrefs.GetString("GameState") == "new")
		{
			EncryptedPlayerPrefs.SetString("GameState", "continue");
		}
	}


	/// <summary>
	/// 캐릭터의 스탯(공격, 방어, 체력, 마법 등) 데이터 초기화
	/// </summary>
	public void ApplyData()
	{
		// Reads the raw level fields, not the getters, to pick charArray rows for attack, skill
		// attack and HP.
		normalAtk = GameManager.Instance.charArray[str].p_atk;
		if (GameManager.Instance.isEndlessMode) // 에슈
		{
			skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + glovesOption2) / 100;
		}
		else
		{
			skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + pantsOption2) / 100;
		}

		SetHPMax(GameManager.Instance.charArray[end].hp * (100 + GameManager.Instance.artifactAbility.hpMaxRate + armorOption1 + shoesOption1)/ 100);
		
		rateCritical = 5 + dex + weaponOption2 + shieldOption1 + GameManager.Instance.artifactAbility.criticalRate;		
		damageAbsorption = helmetOption2 + shoesOption2;

		SetMPMax(100 + armorOption2 + shieldOption2 + GameManager.Instance.artifactAbility.manaMaxRate);



		// Saved HP is reused only when it is nonzero, the game is continuing, and it differs from
		// the base hp in the end-level row. Otherwise HP starts full. The comparison uses the
		// table's base value, not the option-scaled max.
		int temp = EncryptedPlayerPrefs.GetInt("curHp");

		// 0713 이어하는 상황에서 마지막 curHP가 최대 체력일시 
		if(temp != 0 
		   && EncryptedPlayerPrefs.GetString("GameState") == "continue"
		   && temp != GameManager.Instance.charArray[end].hp)
		{
			SetCurHP(temp);
		}
		else
		{
			SetCurHP(GetHPMax());
		}
		// MP always starts full, whatever was saved.
		SetCurMP(GetMPMax());

		// 에슈
		if (GameManager.Instance.isEndlessMode)
		{
			// The bars are redrawn here only in endless mode. Other paths redraw them themselves,
			// as LoadData does.
			UpdateHpBar();
			UpdateMpBar();
		}
	}

	/// <summary>
	/// 광석 결과에 따른 옵션 -> 스탯에 삽입
	/// </summary>
	public void ApplyOption()
	{
		// Uses the same formulas as ApplyData, except normalAtk is left alone, and HP and MP are
		// always refilled and saved.
		if (GameManager.Instance.isEndlessMode) // 에슈
		{
			skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + glovesOption2) / 100;
		}
		else
		{
			skillAtk = GameManager.Instance.charArray[intel].m_atk * (100 + GameManager.Instance.artifactAbility.skillAttackRate + helmetOption1 + pantsOption2) / 100;
		}

		SetHPMax(GameManager.Instance.charArray[end].hp * (100 + GameManager.Instance.artifactAbility.hpMaxRate + armorOption1 + shoesOption1)/ 100);

		rateCritical = 5 + dex + weaponOption2 + shieldOption1 + GameManager.Instance.artifactAbility.criticalRate;
		damageAbsorption = helmetOption2 + shoesOption2;
		SetMPMax(100 + armorOption2 + shieldOption2 + GameManager.Instance.artifactAbility.manaMaxRate);		
		
		SetCurHP(GetHPMax());
		SetCurMP(GetMPMax());
		
		SaveCharacter("curHp", GetCurHP());	// 현재 체력
		SaveCharacter("curMp", GetCurMP());


		// 에슈
		if (GameManager.Instance.isEndlessMode)
		{
			UpdateHpBar();
			UpdateMpBar();
		}
	}




	///////////////////////////////////////////// UI ////////////////////////////////////////////	
	/// <summary>
	/// 한방에 Move버튼 명령 처리
	/// </summary>
	public void ClickGoStop()
	{
		//하지 않아야 할 상황(상점 이용중, 게임오버)에서 ..
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}
		
		if(GetState() == CharState.DEAD)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{
			return;
		}

		//staet에 따라 상태 고정
		if (GetState() == CharState.READY)	//정지
		{
			// Tap control: the button toggles between READY and MOVE. It is ignored in the shop,
			// while paused, or when dead.
			Move();
		}
		else if (GetState() == CharState.MOVE)
		{
			Stop();
		}			
	}
	
	/// <summary>
	/// Go 버튼을 누르기 시작할때
	/// </summary>
	public void OnPressGo()
	{
		// 조작 버튼이 work안할 상황에서 ..
		// 하지 않아야 할 상황(상점 이용중, 게임오버)에서 ..
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}
		
		if(GetState() == CharState.DEAD)
		{
			return;
		}
		
		// Pressing only starts movement. In hold mode, OnReleaseGo stops it again.
		if (GetState() == CharState.READY)	//대기중
		{
			Move();
		}
	}
	
	
	/// <summary>
	/// Go 버튼을 뗄 때
	/// </summary>
	public void OnReleaseGo()
	{
		if(GetState() == CharState.DEAD)
		{
			return;
		}
		
		// 계속 누르기가 안되면 무시
		if(OptionManager.Instance.GetMoveType() == 0)
		{
			// With move type 0, releasing the button does nothing. Any other type stops movement
			// on release.
			return;
		}

		if (GetState() == CharState.MOVE)
		{
			Stop();
		}
	}







	/// <summary>
	/// HP포션 사용
	/// </summary>
	public void ClickHPPotion()
	{
		// Potion use is blocked while dead, in the shop, while paused, or during BREAKTIME.
		if(GetState() == CharState.DEAD )
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.BREAKTIME)
		{
			return;
		}

		//아이템 갖고 있고 평상시
		if(!GameManager.Instance.HavePotionArtifact() && GetCurHP() == GetHPMax() 
			&& GameObject.Find("WeatherPanel").transform.Find("Rainfall").gameObject.activeSelf)
		{
			// At full HP, with no potion artifact yet and rainfall showing on the weather panel,
			// CheckPotionArtifact runs before the full-HP message.
			GameManager.Instance.CheckPotionArtifact();
		}

		// 풀 라이프인 경우
		if(GetCurHP() == GetHPMax())
		{
			// At full HP a message is shown and the method returns, so no potion is spent and
			// bPacifist is untouched.
			Vector3 pos = transform.localPosition;
			pos.Set(0.0f, 0.0f, 0.0f);
			GameManager.Instance.PickupMessage(pos, Localization.Get("FullHP"));
			return;
		}

		if(GetHPPotion() > 0)
		{
			// The potion is spent before the danger check, which reads HP from before healing. 10
			// HP of a 120 max (12 or less qualifies) earns 1000 score and a danger-heal count.
			AddHPPotion(-1);
			
			if(GetCurHP() <= (GetHPMax() * 0.1f))	// 체력 10% 이하
			{
				GameManager.Instance.AddScore(1000, transform.localPosition);				
				AchievementsManager.Instance.AddDangerHeal();
			}

			// Only when hpRecoveRate is exactly 100 is there a 30% chance of a full heal.
			// Otherwise the potion heals half of max HP.
			if(GameManager.Instance.artifactAbility.hpRecoveRate == 100
				&& GameManager.Instance.IsChance(30))
			{
				GameManager.Instance.PlayEffectUseArtifact(2);	// 마법 피닉스 부리 효과
				HealHP(100);
			}
			else
			{
				HealHP(50);
			}
		}

		// Reached even with no potions left, so any press below full HP clears bPacifist.
		bPacifist = false;
	}


	/// <summary>
	/// MP포션 사용
	/// </summary>
	public void ClickManaPotion()
	{
		if(GetState() == CharState.DEAD )
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.BREAKTIME)
		{
			return;
		}

		// 풀 마나인 경우
		if(GetCurMP() == GetMPMax())
		{
			// Full MP shows a message and returns without spending a potion.
			Vector3 pos = transform.localPosition;
			pos.Set(0.0f, 0.0f, 0.0f);
			GameManager.Instance.PickupMessage(pos, Localization.Get("FullMP"));
			return;
		}

		if(GetManaPotion() > 0)
		{
			AddManaPotion(-1);
			// chanceManaPotionRecover sets the odds of a full refill instead of the usual 50%.
			if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceManaPotionRecover))
			{
				GameManager.Instance.PlayEffectUseArtifact(17);
				HealMana(100);
			}
			else
			{
				HealMana(50);
			}
		}

		bPacifist = false;
	}


	/// <summary>
	/// 마나 회복
	/// </summary>
	public void HealMana(int rate)
	{
		// Adds rate percent of max MP, truncated: 50% of 130 adds 65, then the result is capped at
		// max. MP is not saved here, unlike HP in HealHP.
		SetCurMP(GetCurMP() + (int)(GetMPMax() * rate * 0.01f));
		
		if(GetCurMP() > GetMPMax())
		{
			SetCurMP(GetMPMax());
		}

		// Re-enables the skill button once MP covers mpCost. It is never disabled here.
		if(GetCurMP() >= mpCost)
		{
			objCoolTime.GetComponent<UIButton>().isEnabled = true;	
		}

		UpdateMpBar();
		

		GameObject objEffect = FxManager.Instance.Play_Fx("FX_Heal", transform.position);
		Vector3 effectTemp = objEffect.transform.position;
		effectTemp.z = -5.0f;
		objEffect.transform.position = effectTemp;
		StartCoroutine(FxManager.Instance.PushGO("FX_Heal", objEffect, 1.1f));
			
		SoundManager.Instance.Play_Effect_Sound("sfx_se_use_potion_01");
	}


	/// <summary>
	/// 체력 회복
	/// </summary>
	public void HealHP(int rate)
	{
		// Adds rate percent of max HP, truncated: 50% of 125 adds 62. The result is capped at max
		// and then saved.
		SetCurHP(GetCurHP() + (int)(GetHPMax() * rate * 0.01f));	// int 변환(버림)
		if(GetCurHP() > GetHPMax())
		{
			SetCurHP(GetHPMax());
		}

		// 미니체력바 갱신
		UpdateHpBar();

		SaveCharacter("curHp", GetCurHP());

		GameObject objEffect = FxManager.Instance.Play_Fx("FX_Heal", transform.position);
		Vector3 effectTemp = objEffect.transform.position;
		effectTemp.z = -5.0f;
		objEffect.transform.position = effectTemp;
		StartCoroutine(FxManager.Instance.PushGO("FX_Heal", objEffect, 1.1f));
		SoundManager.Instance.Play_Effect_Sound("sfx_se_use_potion_01");
	}


	/// <summary>
	/// 힐 포션 개수 갱신
	/// </summary>
	void UpdateHPPotionUI()
	{
		hpPotionLabel.text = GetHPPotion().ToString();
	}
	void UpdateManaPotionUI()
	{
		manaPotionLabel.text = GetManaPotion().ToString();
	}
	
	

	void UpdateKeyUI()
	{
		keyLabel.text = GetKey().ToString();
	}
	void UpdateGemUI()
	{
		gemLabel.text = GetGem().ToString();
	}



	/// <summary>
	/// 열쇠 추가
	/// </summary>
	public void AddKey(int count)
	{	
		// Keys are clamped to 0..999 after adding. During GAMEOVER the new count is shown but not
		// saved.
		SetKey(GetKey() + count);
		if(GetKey() < 0)
		{
			SetKey(0);
		}

		if(GetKey() > 999)
		{
			SetKey(999);
		}
		
		UpdateKeyUI();
		
		//게임오버시에는 저장 체크 X
		if(GameManager.Instance.GetState() != GameManager.GameState.GAMEOVER)
		{
			SaveItem("key", GetKey());
		}		
	}
	
	/// <summary>
	/// 보석 추가
	/// </summary>
	public void AddGem(int count)
	{
		// Gems have no clamp, so negative totals pass through. Like keys, they are not saved
		// during GAMEOVER.
		SetGem(GetGem() + count);
		UpdateGemUI();
		
		//게임오버시에는 저장 체크 X
		if(GameManager.Instance.GetState() != GameManager.GameState.GAMEOVER)
		{
			SaveItem("gem", GetGem());
		}
	}
	

	/// <summary>
	/// 힐 포션 갯수 조절
	/// </summary>
	/// <param name="count"></param>
	public void AddHPPotion(int count)
	{
		// Also refreshes the shop's potion display. The count is not clamped, so callers spend
		// only after checking GetHPPotion.
		SetHPPotion(GetHPPotion() + count);
		UpdateHPPotionUI();
		ShopManager.Instance.PotionUpdate();

		// 게임오버시에는 저장 체크 X
		if(GameManager.Instance.GetState() != GameManager.GameState.GAMEOVER)
		{
			SaveItem("hpPotion", GetHPPotion());
		}
	}


	/// <summary>
	/// 마나 포션 갯수 조절
	/// </summary>
	/// <param name="count"></param>
	public void AddManaPotion(int count)
	{
		SetManaPotion(GetManaPotion() + count);
		UpdateManaPotionUI();
		ShopManager.Instance.PotionUpdate();

		// 게임오버시에는 저장 체크 X
		if(GameManager.Instance.GetState() != GameManager.GameState.GAMEOVER)
		{
			SaveItem("manaPotion", GetManaPotion());
		}
	}








	/// <summary>
	/// 마나 사용
	/// </summary>
	public bool UsedMana()
	{
		// Spends mpCost only when enough MP remains, otherwise it returns false and changes
		// nothing. 40 MP at cost 30 leaves 10, which is below the cost, so the skill button is
		// disabled.
		if(GetCurMP() - mpCost >= 0)
		{
			SetCurMP(GetCurMP() - mpCost);
			
			if(GetCurMP() < mpCost)
				objCoolTime.GetComponent<UIButton>().isEnabled = false;
			
			UpdateMpBar();
			
			// Only one regeneration loop runs at a time. It is started by name, and isManaCharge
			// stays true until the loop ends.
			if(!isManaCharge)
				StartCoroutine("ManaCharge");
			
			return true;
		}
		
		return false;
		
	}
	
	// 마나 충전 진행 중
	bool isManaCharge = false;
	
	/// <summary>
	/// 마나 충전
	/// </summary>
	/// <returns></returns>
	public IEnumerator ManaCharge()
	{
		isManaCharge = true;
		
		// The tick interval shrinks with manaRecoverRate: rate 0 gives 0.1 seconds and rate 20
		// gives 0.08 seconds. This local is separate from the speed field.
		float speed = 0.1f * (100 - GameManager.Instance.artifactAbility.manaRecoverRate) * 0.01f;	// 기본 0.1초 마다
		
		while(true)
		{
			yield return new WaitForSeconds(speed);
			
			// The loop ends once one more point would pass max. MP is set to max, the flag is
			// cleared and the button is enabled.
			if(GetCurMP() + 1 > GetMPMax())
			{			
				SetCurMP(GetMPMax());
				isManaCharge = false;
				
				objCoolTime.GetComponent<UIButton>().isEnabled = true;
				
				UpdateMpBar();
				break;
			}
			// MP is regained, one point per tick, only while moving. In other states the loop just
			// waits for the next tick.
			if(GetState() == CharacterManager.CharState.MOVE)
			{
				SetCurMP(GetCurMP() + 1);
				
				if(GetCurMP() >= mpCost)
				{
					objCoolTime.GetComponent<UIButton>().isEnabled = true;
				}
				
				UpdateMpBar();
			}
		}
		
	}
	
	
	
	// 크리티컬 확률 getter
	public int GetRateCritical()
	{
		return rateCritical;
	}
	// 크리티컬 확률 setter
	public void SetRateCritical(int data)
	{
		rateCritical = data;
	}




	/// <summary>
	/// 캐릭터 상태 초기화(캐릭터 죽을 때 대비)
	/// </summary>
	public void GameOverProcess()
	{
	}


	/// <summary>
	/// 캐릭터 점프 이펙트 활성화
	/// </summary>
	public void PlayJumpEffect()
	{
		// The jump effect sits 45 units left of where it spawned, at a fixed y of -183 and z of
		// -10, scaled by sizeEffect, and is handed back after 0.61 seconds.
		GameObject objEffect = FxManager.Instance.Play_Fx("FX_Jump", transform.position);
		Vector3 effectTemp = objEffect.transform.localPosition;
		effectTemp.x = objEffect.transform.localPosition.x - 45.0f;
		effectTemp.y = -183.0f;			// 경사에 맞춘 이펙트 위치
		effectTemp.z = -10.0f;
		objEffect.transform.localPosition = effectTemp;
		objEffect.transform.localScale = sizeEffect;
		StartCoroutine(FxManager.Instance.PushGO("FX_Jump", objEffect, 0.61f));
	}


	void EquipWeapon(int id)
	{
		// The texture is looked up by item ID through ShopManager. EquipShield below does the same
		// for the shield object.
		objWeapon.GetComponent<Renderer>().material.mainTexture = ShopManager.Instance.FindItemTexture(id);
	}

	void EquipShield(int id)
	{
		objShield.GetComponent<Renderer>().material.mainTexture = ShopManager.Instance.FindItemTexture(id);
	}
	
	
	/// <summary>
	/// 튜토리얼 시작 활성화
	/// </summary>	
	public void ActiveTutorialStart()
	{
		// Starts the tutorial only while GameManager's tutorialStart is still 0.
		if(GameManager.Instance.tutorialStart == 0)
		{
			GameManager.Instance.ActiveTutorialStart();
		}
	}


	/// <summary>
	/// 캐릭터 대사 활성화
	/// </summary>
	public void ActiveDialogue()
	{
		// Dialogue is suppressed while tutorialStart is 0. Each call picks a line from GameManager
		// and schedules its own hide after 4 seconds.
		if(GameManager.Instance.tutorialStart == 0)
		{
			return;
		}

		objCharacterDialogue.SetActive(true);
		objCharacterDialogue.transform.Find("text").GetComponent<UILabel>().text = GameManager.Instance.PickupDialogue();
		Invoke("DeactiveDialogue", 4.0f);
	}



	/// <summary>
	/// 캐릭터 대사 비활성화
	/// </summary>
	public void DeactiveDialogue()
	{
		objCharacterDialogue.SetActive(false);
	}




	/// <summary>
	/// HP 포션 구매
	/// </summary>
	public void BuyHPPotion()
	{
		// AddHPPotion already saves and refreshes the shop outside GAMEOVER. The extra SaveItem
		// here also saves during GAMEOVER.
		if (GameManager.Instance.SpendGem(ShopManager.Instance.GetRequiredGemHPPotion()))
		{
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");

			AddHPPotion(1);
			SaveItem("hpPotion",GetHPPotion());
			ShopManager.Instance.PotionUpdate();
		}
	}
	
	
	/// <summary>
	/// 마나 포션 구매
	/// </summary>
	public void BuyManaPotion()
	{
		if (GameManager.Instance.SpendGem(ShopManager.Instance.GetRequiredGemManaPotion()))
		{
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_gem_01");
			
			AddManaPotion(1);
			
			SaveItem("manaPotion",GetManaPotion());
			
			ShopManager.Instance.PotionUpdate();
		}
	}


	/// <summary>
	/// 체력 (+,-)증감
	/// </summary>
	public void AddCurHP(int value)
	{
		// HP is floored at 0 with no upper clamp. Healing paths cap at max themselves.
		SetCurHP(GetCurHP() + value);
		if (GetCurHP() < 0)
			SetCurHP(0);
	}

	/// <summary>
	/// 캐릭터 레벨 업 관리
	/// </summary>
	/// <returns>최대 레벨 (엔들리스: 20, 일반: 10)</returns>
	public int GetMaxLevel()
	{
		// Recomputed from isEndlessMode on every call: 20 in endless mode, 10 otherwise.
		if (GameManager.Instance.isEndlessMode)	// 에슈
		{
			maxLevel = 20;
		}
		else
		{
			maxLevel = 10;
		}

		return maxLevel;
	}

	public void InitWeaponOption()
	{		
		// Zeroes and saves this slot's pair, then rebuilds all derived stats. That also refills HP
		// and MP.
		weaponOption1 = 0;
		weaponOption2 = 0;
		EncryptedPlayerPrefs.SetInt("weaponOption1", weaponOption1);
		EncryptedPlayerPrefs.SetInt("weaponOption2", weaponOption2);

		ApplyOption();
	}

	public void AddOptionWeapon(int itemID)
	{
		// Rolls the first option in data3..data4 and the second in data5..data6. The int
		// Random.Range excludes its maximum, so the +1 makes both bounds inclusive: data3 2 and
		// data4 5 can give 2, 3, 4 or 5.
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		weaponOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		weaponOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("weaponOption1", weaponOption1);
		EncryptedPlayerPrefs.SetInt("weaponOption2", weaponOption2);

		// ApplyOption refills HP and MP, so adding an option also acts as a full heal.
		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		// Counts every option roll for AchievementsManager, whatever the slot.
		AchievementsManager.Instance.countAddOption++;
	}
	

	public void InitArmorOption()
	{		
		armorOption1 = 0;
		armorOption2 = 0;
		EncryptedPlayerPrefs.SetInt("armorOption1", armorOption1);
		EncryptedPlayerPrefs.SetInt("armorOption2", armorOption2);

		ApplyOption();
	}

	public void AddOptionArmor(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// Same inclusive rolls as the weapon. armorOption1 feeds max HP and armorOption2 feeds max
		// MP.
		armorOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		armorOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("armorOption1", armorOption1);
		EncryptedPlayerPrefs.SetInt("armorOption2", armorOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		AchievementsManager.Instance.countAddOption++;
	}


	public void InitHelmetOption()
	{		
		helmetOption1 = 0;
		helmetOption2 = 0;
		EncryptedPlayerPrefs.SetInt("helmetOption1", helmetOption1);
		EncryptedPlayerPrefs.SetInt("helmetOption2", helmetOption2);

		ApplyOption();
	}

	public void AddOptionHelmet(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// helmetOption1 raises skill attack and helmetOption2 adds to damage absorption.
		helmetOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		helmetOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("helmetOption1", helmetOption1);
		EncryptedPlayerPrefs.SetInt("helmetOption2", helmetOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		AchievementsManager.Instance.countAddOption++;
	}


	public void InitPantstOption()
	{		
		pantsOption1 = 0;
		pantsOption2 = 0;
		EncryptedPlayerPrefs.SetInt("pantsOption1", pantsOption1);
		EncryptedPlayerPrefs.SetInt("pantsOption2", pantsOption2);

		ApplyOption();
	}

	public void AddOptionPants(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// pantsOption2 raises skill attack only outside endless mode.
		pantsOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		pantsOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("pantsOption1", pantsOption1);
		EncryptedPlayerPrefs.SetInt("pantsOption2", pantsOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		AchievementsManager.Instance.countAddOption++;
	}


	public void InitShieldOption()
	{		
		shieldOption1 = 0;
		shieldOption2 = 0;
		EncryptedPlayerPrefs.SetInt("shieldOption1", shieldOption1);
		EncryptedPlayerPrefs.SetInt("shieldOption2", shieldOption2);

		ApplyOption();
	}

	public void AddOptionShield(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// shieldOption1 adds to crit rate and shieldOption2 adds to max MP.
		shieldOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		shieldOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("shieldOption1", shieldOption1);
		EncryptedPlayerPrefs.SetInt("shieldOption2", shieldOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		AchievementsManager.Instance.countAddOption++;
	}


	public void InitShoesOption()
	{		
		shoesOption1 = 0;
		shoesOption2 = 0;
		EncryptedPlayerPrefs.SetInt("shoesOption1", shoesOption1);
		EncryptedPlayerPrefs.SetInt("shoesOption2", shoesOption2);

		ApplyOption();
	}

	public void AddOptionShoes(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// shoesOption1 raises max HP and shoesOption2 adds to damage absorption.
		shoesOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		shoesOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("shoesOption1", shoesOption1);
		EncryptedPlayerPrefs.SetInt("shoesOption2", shoesOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);
		
		AchievementsManager.Instance.countAddOption++;
	}


	public void InitGlovesOption()
	{		
		glovesOption1 = 0;
		glovesOption2 = 0;
		EncryptedPlayerPrefs.SetInt("glovesOption1", glovesOption1);
		EncryptedPlayerPrefs.SetInt("glovesOption2", glovesOption2);

		ApplyOption();
	}

	public void AddOptionGloves(int itemID)
	{
		ITEM item = GameManager.Instance.FindItem(itemID);
		
		// glovesOption2 raises skill attack only in endless mode.
		glovesOption1 = UnityEngine.Random.Range (item.data3, item.data4 + 1);
		glovesOption2 = UnityEngine.Random.Range (item.data5, item.data6 + 1);
		EncryptedPlayerPrefs.SetInt("glovesOption1", glovesOption1);
		EncryptedPlayerPrefs.SetInt("glovesOption2", glovesOption2);

		ApplyOption();
		GameManager.Instance.DisplayError(Localization.Get("CompleteAdd"), 1.0f);

		AchievementsManager.Instance.countAddOption++;
	}

	private void LoadItemOption()
	{		
		// Each option falls back to its current field value. Nothing is recomputed here, because
		// LoadData calls ApplyData right after.
		weaponOption1 = EncryptedPlayerPrefs.GetInt("weaponOption1", weaponOption1);
		weaponOption2 = EncryptedPlayerPrefs.GetInt("weaponOption2", weaponOption2);

		armorOption1 = EncryptedPlayerPrefs.GetInt("armorOption1", armorOption1);
		armorOption2 = EncryptedPlayerPrefs.GetInt("armorOption2", armorOption2);

		helmetOption1 = EncryptedPlayerPrefs.GetInt("helmetOption1", helmetOption1);
		helmetOption2 = EncryptedPlayerPrefs.GetInt("helmetOption2", helmetOption2);

		pantsOption1 = EncryptedPlayerPrefs.GetInt("pantsOption1", pantsOption1);
		pantsOption2 = EncryptedPlayerPrefs.GetInt("pantsOption2", pantsOption2);

		shieldOption1 = EncryptedPlayerPrefs.GetInt("shieldOption1", shieldOption1);
		shieldOption2 = EncryptedPlayerPrefs.GetInt("shieldOption2", shieldOption2);

		shoesOption1 = EncryptedPlayerPrefs.GetInt("shoesOption1", shoesOption1);
		shoesOption2 = EncryptedPlayerPrefs.GetInt("shoesOption2", shoesOption2);

		glovesOption1 = EncryptedPlayerPrefs.GetInt("glovesOption1", glovesOption1);
		glovesOption2 = EncryptedPlayerPrefs.GetInt("glovesOption2", glovesOption2);
	}

	/// <summary>
	/// 캐릭터 이동속도 조절
	/// </summary>
	public void ClickSpeed1x()
	{
		// Speed setting 7 with map ratio 1.0. The button look is set by finding children of
		// SpeedPanel by name.
		SetSpeed(7, 1.0f);
		EncryptedPlayerPrefs.SetInt("speed", 7);
		Transform speedPanel = GameManager.Instance.objMainUI.transform.Find("SpeedPanel");
		speedPanel.Find("1xButton").GetComponent<UISprite>().color = activeColor;
		speedPanel.Find("2xButton").GetComponent<UISprite>().color = disableColor;
		speedPanel.Find("3xButton").GetComponent<UISprite>().color = disableColor;
	}

	public void ClickSpeed2x()
	{
		// Speed setting 10 with map ratio 2/1.4.
		SetSpeed(10, 2.0f / 1.4f);
		EncryptedPlayerPrefs.SetInt("speed", 10);

		Transform speedPanel = GameManager.Instance.objMainUI.transform.Find("SpeedPanel");
		speedPanel.Find("1xButton").GetComponent<UISprite>().color = disableColor;
		speedPanel.Find("2xButton").GetComponent<UISprite>().color = activeColor;
		speedPanel.Find("3xButton").GetComponent<UISprite>().color = disableColor;
	}

	public void ClickSpeed3x()
	{
		// When isAdmob is set, the 3x button opens ClickRemoveAds and leaves the speed unchanged.
		// Start's fallback to 3x also takes this path then.
		if (!GameManager.Instance.isAdmob)
		{
			SetSpeed(15, 3.0f / 1.4f);
			EncryptedPlayerPrefs.SetInt("speed", 15);
			Transform speedPanel = GameManager.Instance.objMainUI.transform.Find("SpeedPanel");
			speedPanel.Find("1xButton").GetComponent<UISprite>().color = disableColor;
			speedPanel.Find("2xButton").GetComponent<UISprite>().color = disableColor;
			speedPanel.Find("3xButton").GetComponent<UISprite>().color = activeColor;
		}
		else
		{
			GameManager.Instance.ClickRemoveAds();
		}
	}

	/// <summary>
	/// 방어막 효과 활성화(일정시간) on
	/// </summary>
	public void ActiveProtect()
	{
		// Pressing again while protected cancels the pending timers, so the 5-second window
		// restarts. The start sound plays only when turning on, and the end sound comes at 4
		// seconds.
		if (objShieldEffect.activeSelf)
		{
			CancelInvoke("PlaySfxOffProtect");
			CancelInvoke("DisableProtect");
		}
		else
		{
			SoundManager.Instance.Play_Effect_Sound("sfx_se_protect_01");
		}

		objShieldEffect.SetActive(true);

		Invoke("PlaySfxOffProtect", 4);
		Invoke("DisableProtect", 5f);
	}

	// 보호막 효과 종료 사운드
	void PlaySfxOffProtect()
	{
		SoundManager.Instance.Play_Effect_Sound("sfx_se_offprotect_01");
	}
	/// <summary>
	/// 방어막 효과 비활성화(일정시간) off
	/// </summary>
	void DisableProtect()
	{
		objShieldEffect.SetActive(false);
	}


	/// <summary>
	/// 스킬(마나 소비) 공격
	/// </summary>
	public void SkillAttack(int type = 0)
	{

		// 게임 중이 아닌 경우
		if(GetState() == CharacterManager.CharState.DEAD)
			return;
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.BREAKTIME)
		{
			return;
		}

		// Targets come from GameManager. The lightning effect is placed at the first entry.
		List<GameObject> list = GameManager.Instance.GetSkillTargetMonster();

		if(list.Count > 0)
		{	
			// Type 0 pays mana through UsedMana, and the short-circuit means UsedMana runs only
			// for type 0. Any other type is free.
			if(type != 0 || UsedMana())
			{
				PlayEffectLightning(list[0].transform.position);

				for(int i = 0; i < list.Count; i++)
				{							
					// Objects are told apart by their exact instance name: Instantiate adds
					// "(Clone)", so a renamed prefab matches neither branch. Free casts hit
					// monsters with 4, and paid casts hit with 1 and clear bPacifist. Decorations
					// drop a coin.
					if(list[i].name == "Monster(Clone)")
					{
						if(type != 0)
						{
							list[i].GetComponent<MonsterManager>().Hitted(4);
						}
						else
						{
							list[i].GetComponent<MonsterManager>().Hitted(1);
							bPacifist = false;
						}
					}
					else if(list[i].name == "Deco(Clone)")
					{				
						list[i].GetComponent<DecoManager>().DropCoin(0);						
					}
				}

				SoundManager.Instance.Play_Effect_Sound("sfx_se_skill_effect_0" + UnityEngine.Random.Range(1, 3));
			}
		}
		else
		{
			// The NoEnemy message appears only for paid casts. Free casts with no targets end
			// silently.
			if(type == 0)
			{
				Vector3 pos = transform.localPosition;
				pos.Set(0.0f, 0.0f, 0.0f);
				GameManager.Instance.PickupMessage(pos, Localization.Get("NoEnemy"));
			}
		}
	}


	/// <summary>
	/// 파이어볼 발사
	/// </summary>
	public void SkillAttack2()
	{
		// Only fires while moving. Otherwise it returns before touching fireballTime.
		if(GetState() != CharState.MOVE)
			return;

		// 게임 중이 아닌 경우
		if(GetState() == CharacterManager.CharState.DEAD)
			return;
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{
			return;
		}
		
		if (GameManager.Instance.GetState() == GameManager.GameState.BREAKTIME)
		{
			return;
		}

		// fireballTime is reset only when a fireball actually fires, so Update retries on the next
		// frame after a blocked attempt.
		fireballTime = Time.time;
		GameManager.Instance.PickupFireball();		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_fireball_0" + UnityEngine.Random.Range(1, 4));
	}
	
	void PlayEffectLightning(Vector3 t)
	{		
		// Vibration and a short camera shake come before the lightning effect, which is handed
		// back after 1.1 seconds.
		GameManager.Instance.Vibrate();
		GameManager.Instance.Shake(0.2f, 0.02f);

		GameObject objEffect = FxManager.Instance.Play_Fx("FX_Lightning", t);
		Vector3 effectTemp = objEffect.transform.position;
		effectTemp.z = -5.0f;
		objEffect.transform.position = effectTemp;
		StartCoroutine(FxManager.Instance.PushGO("FX_Lightning", objEffect, 1.1f));
	}


	/// <summary>
	/// 폭발 공격
	/// </summary>
	public void ExplosionAttack(GameObject obj)
	{
		// Runs during BREAKTIME, unlike SkillAttack. Monsters near obj are hit with 3 and
		// decorations drop a coin.
		if(GetState() == CharacterManager.CharState.DEAD)
			return;
		if (GameManager.Instance.GetState() == GameManager.GameState.SHOP)
		{
			return;
		}

		if (GameManager.Instance.GetState() == GameManager.GameState.PAUSE)
		{						
			return;
		}

		List<GameObject> list = GameManager.Instance.GetExplosionTargetMonster(obj);
		
		if(list.Count > 0)
		{	
				for(int i = 0; i < list.Count; i++)
				{							
					if(list[i].name == "Monster(Clone)")
					{
							list[i].GetComponent<MonsterManager>().Hitted(3);
					}
					else if(list[i].name == "Deco(Clone)")
					{				
						list[i].GetComponent<DecoManager>().DropCoin(0);						
					}
				}
		}
	}

	/* 연산 메소드 모음 (운영 없는 ..) */
	public void SetKey(int count) 
	{ 
		// Setters store the value and its checksum together. The getters below compare them before
		// returning.
		keyCount = count;
		keyCountCheckSum = keyCount + 9317002; 
	}
	public int GetKey() 
	{ 
		//0619 치팅
		if(keyCount + 9317002 != keyCountCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("key");
			return 0;
		}		

		return keyCount; 
	}
	public void SetGem(int count) 
	{ 
		gemCount = count;
		gemCountCheckSum = gemCount + 9317002; 
	}
	public int GetGem() 
	{ 
		//0619 치팅
		if(gemCount + 9317002 != gemCountCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("gem");
			return 0;
		}			

		return gemCount; 
	}

	
	
	public void SetHPPotion(int count) 
	{ 
		hpPotionCount = count; 
		hpPotionCountCheckSum = hpPotionCount + 9317002; 
	}
	public int GetHPPotion() 
	{ 
		//0619 치팅
		if(hpPotionCount + 9317002 != hpPotionCountCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("hppotion");
			return 0;
		}			

		return hpPotionCount; 
	}
	
	public void SetManaPotion(int count) 
	{ 
		manaPotionCount = count;
		manaPotionCountCheckSum = manaPotionCount + 9317002; 
	}
	public int GetManaPotion() 
	{ 
		//0619 치팅
		if(manaPotionCount + 9317002 != manaPotionCountCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("manapotion");
			return 0;
		}		

		return manaPotionCount; 
	}
	
	
	public void SetCurHP(int data) 
	{ 
		curHp = data; 
		curHpCheckSum = curHp + 9317002; 
	}

	public int GetCurHP() 
	{ 
		//0619 치팅
		if(curHp + 9317002 != curHpCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("curHp");
			return 0;
		}	

		return curHp; 
	}

	public void SetCurMP(int data) 
	{ 
		curMp = data; 
		curMpCheckSum = curMp + 9317002; 
	}
	public int GetCurMP() 
	{ 
		//0619 치팅
		if(curMp + 9317002 != curMpCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("curMp");
			return 0;
		}	

		return curMp; 
	}

	public void SetHPMax(int data) 
	{ 
		hpMax = data; 
		hpMaxCheckSum = hpMax + 9317002; 
	}
	public int GetHPMax() 
	{ 
		//0619 치팅
		if(hpMax + 9317002 != hpMaxCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("hpMax");
			return 0;
		}	

		return hpMax; 
	}
	
	public void SetMPMax(int data) 
	{ 
		mpMax = data; 
		mpMaxCheckSum = mpMax + 9317002; 
	}
	public int GetMPMax() 
	{ 
		//0619 치팅
		if(mpMax + 9317002 != mpMaxCheckSum)
		{
			GameManager.Instance.ProceedCheatUser("mpMax");
			return 0;
		}	

		return mpMax; 
	}


	/// <summary>
	/// 아이템 타입 검증
	/// </summary>
	void FixItemID()
	{
		if(GameManager.Instance.FindItem(weaponID).type != 1)
		{
		}
		
		if(GameManager.Instance.FindItem(armorID).type != 2)
		{
		}
		
		// For helmet, pants, shield and shoes, an ID whose item type differs from the slot's
		// expected type (3 to 6) is shifted by a fixed offset before options and stats are
		// applied.
		if(GameManager.Instance.FindItem(helmetID).type != 3)
		{
			helmetID = helmetID + 10;
		}
		
		if(GameManager.Instance.FindItem(pantsID).type != 4)
		{
			pantsID = pantsID + 20;
		}
		
		if(GameManager.Instance.FindItem(shieldID).type != 5)
		{
			shieldID = shieldID + 20;
		}
		
		if(GameManager.Instance.FindItem(shoesID).type != 6)
		{
			shoesID = shoesID + 30;
		}
	}



	/// <summary>
	/// 캐릭터 리소스 로드
	/// </summary>
	private void LoadCharacterResource()
	{
		// The character choice is read from prefs with a default of 1. Update instead checks
		// GameManager.selectedChar.
		int selectedCharacter = EncryptedPlayerPrefs.GetInt("SelectCharacter", 1);

		// 루나 이벤트 (2015년 2월 16일 15시 ~ 2월 23일)
		DateTime now = DateTime.Now;
		// bLunarEvent becomes true inside a fixed calendar window, except before hour 15 on its
		// first day. Outside the window it keeps its prior value.
		if (now.Year == 2015 && now.Month == 2 && now.Day >= 16 && now.Day <= 23)
		{
			bLunarEvent = !(now.Day == 16 && now.Hour < 15);
		}

		// Choice 2 loads sorcerer frames, and any other value loads fighter frames, each with a
		// lunar variant when the event flag is set.
		if(selectedCharacter == 2)		// 캐릭터: 소서러
		{
			if(bLunarEvent)
			{
				aniTexture[0] = Resources.Load("texture/character/Lunar_Sorcerer_1") as Texture;
				aniTexture[1] = Resources.Load("texture/character/Lunar_Sorcerer_2") as Texture;
			}
			else
			{
				aniTexture[0] = Resources.Load("texture/character/Sorcerer_1") as Texture;
				aniTexture[1] = Resources.Load("texture/character/Sorcerer_2") as Texture;
			}
		}
		else							// 캐릭터: 파이터
		{
			if(bLunarEvent)
			{
				aniTexture[0] = Resources.Load("texture/character/Lunar_Knight M_1") as Texture;
				aniTexture[1] = Resources.Load("texture/character/Lunar_Knight M_2") as Texture;
			}
			else
			{
				aniTexture[0] = Resources.Load("texture/character/Knight M_1") as Texture;
				aniTexture[1] = Resources.Load("texture/character/Knight M_2") as Texture;
			}
		}
	}


	// 캐릭터 상태
	public enum CharState
	{
		/// <summary>
		/// READY is the idle state that animates frames. MOVE scrolls terrain. DEAD ends input. HIT
		/// has no handling in CheckState.
		/// </summary>
		READY,
		MOVE,
		HIT,
		DEAD
	}
}
