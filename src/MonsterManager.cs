/*
 * Runs one pooled monster. SetData loads its stats and two animation textures, and Update flips
 * those textures, moves it while the game scrolls and snaps it back to a floor height after it has
 * been knocked into the air. Hitted turns a hit type into damage, knockback and artifact effects.
 * When hp reaches zero, DeathProcess drops loot, scores the kill combo and sends the object back
 * to the monster pool through MonsterPushGO. State moves from READY to AIR on knockback, back to
 * READY on landing, and to DEAD on death, which makes later hits return early.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class MonsterManager : MonoBehaviour {
	public enum MonState {READY, MOVE, HIT, DEAD, AIR};
	public MonState monState;
	public string mon_name = string.Empty;
	public int lv = 0;
	public int atk = 0;
	public int p_def = 0;
	public int m_def = 0;
	public int hp = 0;
	public int hpMax = 0;
	public int drop_money = 0;
	public bool isElite = false;
	/// <summary>
	/// Seconds left until PlayAni swaps to the other texture.
	/// </summary>
	private float delayTime = 0;
	private int aniKey = 0;
	private Texture[] aniTexture = new Texture[2];
	private float aniSpeed = 0.3f;
	private float speed = 0.0f;
	/// <summary>
	/// Time of the last hit that stalls movement; Update waits 0.4 s after it before moving again.
	/// </summary>
	private float delayMove = 0.0f;
	private Vector3 localPos;
	private bool wasPlaying = false;
	private GameObject objMiniHpBar;
	private UISprite miniHpBar;
	/// <summary>
	/// Time the mini HP bar was last shown; Update hides it 3 s later.
	/// </summary>
	private float displayTime;
	private StringBuilder sb = new StringBuilder();
	private Transform myTransform;
	private int hitDamage = 0;
	private Vector3 temp;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
		wasPlaying = false;
		// The prefab must have a child miniHpUI holding a miniHpBar UISprite, or Awake throws.
		objMiniHpBar = myTransform.Find("miniHpUI").gameObject;
		miniHpBar = objMiniHpBar.transform.Find("miniHpBar").GetComponent<UISprite>();
	}
	
	void Start () {
		// Speed is read from LandManager only here and in UpdateSpeed, so a later change to the
		// land speed needs UpdateSpeed to be called again.
		UpdateSpeed();
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - displayTime > 3f && objMiniHpBar.activeSelf) {
			objMiniHpBar.SetActive(false);
		}
		
		PlayAni();
		
		// Airborne monsters, or those hit within the last 0.4 s, hold their x position; a monster
		// scrolled past -700 goes back to the pool without dying.
		if(GetState() != MonState.AIR && GameManager.Instance.IsScroll() && (Time.time - delayMove) > 0.4f) {
			myTransform.Translate (Vector3.right * speed * Time.deltaTime);
			
			if(myTransform.localPosition.x < -700) {
				DeactiveMonster();
			}
		}
		
		// Past x=-130 it is pushed right every frame by a random force of 20 to 99 (the int upper
		// bound is exclusive).
		if(myTransform.localPosition.x < -130) {
			GetComponent<Rigidbody>().AddForce (Vector3.right * Random.Range(20, 100));
		}
		
		// Landing test while gravity is on: the floor is -125 for elites, -155 otherwise, and -90
		// for scale 256. The snap below picks its height by scale instead (256 → -90, 192 → -125,
		// else -155). It resets the mass raised by a type 2 hit and returns the monster to READY.
		if(GetComponent<Rigidbody>().useGravity && ((isElite && myTransform.localPosition.y <= -125f) || (!isElite && myTransform.localPosition.y <= -155f) || (myTransform.localScale.x == 256f && myTransform.localPosition.y <= -90f))) {
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Vector3 position = myTransform.localPosition;
			if(myTransform.localScale.x == 256f) {
				position.y = -90f;
			} else if(myTransform.localScale.x == 192f) {
				position.y = -125f;
			} else {
				position.y = -155f;
			}
			myTransform.localPosition = position;
			GetComponent<Rigidbody>().mass = 1;
			SetState(MonState.READY);
		}
	}
	
	void LateUpdate() {
	}
	
	void PlayAni() {
		if(delayTime <= 0.0f) {
			// The post-increment shows aniTexture[aniKey] and then advances the key, which wraps
			// back to 0 after 1, so the two textures alternate every aniSpeed seconds.
			GetComponent<Renderer>().material.mainTexture = aniTexture[aniKey++];
			
			if(aniKey > 1) {
				aniKey = 0;
			}
			
			delayTime = aniSpeed;
		} else {
			delayTime -= Time.deltaTime;
		}
	}
	
	public MonState GetState() {
		return monState;
	}

	public void SetState(MonState state) {
		monState = state;
	}

	/// <summary>
	/// Type 0 comes from touching the character and type 2 from pressing an airborne monster.
	/// attackType starts as type and is changed to 4 for airborne skill hits, or to 1 for type 4 on
	/// the ground. foodType stays 0 unless a branch sets it.
	/// </summary>
	public void Hitted(int type = 0) {
		if(GetState() == MonState.DEAD) {
			return;
		}
		
		if(CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD) {
			return;
		}
		
		int foodType = 0;
		int attackType = type;

		if(type == 0) {
			// Stamping delayMove stalls the monster's movement for 0.4 s.
			delayMove = Time.time;
			
			if(GameManager.Instance.IsChance(GetKnockbackChance(), 0)) {
				Knockback(0);
			} else {
				GetComponent<Rigidbody>().AddForce (Vector3.right * Random.Range(20, 100));
			}
			
			// The roll covers min to max normal attack inclusive, because the int upper bound is
			// exclusive, and p_def is subtracted; this may go negative and is raised later.
			hitDamage = Random.Range(CharacterManager.Instance.GetMinNoramlAtk(), CharacterManager.Instance.GetMaxNormalAtk() + 1) - p_def;
			
			foodType = 2;
			ApplyNecklaceMana();
		} else if(type == 1) {
			hitDamage = CharacterManager.Instance.GetSkillAtk() - m_def;
			
			if(GetState() == MonState.AIR) {
				// Only monsters smaller than scale 192 are knocked again. The 1.5× damage and
				// attackType 4 also skip the random bonus and the critical roll below.
				if(myTransform.localScale.x < 192) {
					Knockback(1);
				}
				hitDamage = (int)(hitDamage * 1.5f);
				attackType = 4;
			} else {
				if(GameManager.Instance.IsChance(GetKnockbackChance(), 0)) {
					Knockback(0);
				}
			}

			ApplySpellBookDestroyer();
			foodType = 3;
		} else if(type == 2) {
			hitDamage = Random.Range(CharacterManager.Instance.GetMinNoramlAtk(), CharacterManager.Instance.GetMaxNormalAtk() + 1) - p_def;
			// Air hits deal a third of a normal hit, truncated; e.g. roll 32 − p_def 2 = 30 → 10.
			hitDamage = (int)(hitDamage / 3f);
			foodType = 2;
			PlayEffectAirAttack();
			Knockback(2);
			GetComponent<Rigidbody>().mass = 2;
			GameManager.Instance.DisplayHitCombo();
			
			ApplySpellBookRecluse();
		} else if(type == 3) {
			// A fixed third of max hp, which skips the bonus and critical below; e.g. hpMax 300 →
			// 100.
			hitDamage = hpMax / 3;
		} else if(type == 4) {
			attackType = 1;
			hitDamage = CharacterManager.Instance.GetSkillAtk() - m_def;
			if(GetState() == MonState.AIR) {
				Knockback(1);
				// Doubled rather than 1.5×, and attackType 4 skips the bonus and critical below.
				hitDamage = hitDamage * 2;
				attackType = 4;
			} else {
				if(GameManager.Instance.IsChance(GetKnockbackChance(), 0)) {
					Knockback(0);
				}
			}
		} else if(type == 5) {
			// Integer division happens first: a skill attack of 103 gives 25 before m_def is
			// subtracted.
			hitDamage = CharacterManager.Instance.GetSkillAtk() / 4 - m_def;
			
			if(GameManager.Instance.IsChance(20, 0)) {
				delayMove = Time.time;
				// 20-value chance of a small stall and push of 10 to 29.
				GetComponent<Rigidbody>().AddForce (Vector3.right * Random.Range(10, 30));
			}
		}
		
		bool bCritical = false;
		
		// Adds a random 1–5, or uses 1–5 alone when defence brought damage below 1, so these hits
		// always deal at least 1. A critical multiplies by 1.5, truncated; e.g. 10 + 2 = 12 → 18.
		if(type != 3 && attackType != 4) {
			if(hitDamage < 1) {
				hitDamage = Random.Range(1, 6);
			} else {
				hitDamage = hitDamage + Random.Range(1, 6);
			}
			
			bCritical = IsCritical();
			
			if(bCritical) {
				hitDamage = (int)(hitDamage * 1.5f);
				ApplyFeatherGriffon();
			}
		}
		
		GameManager.Instance.PickupDamage(hitDamage, gameObject, bCritical);
		
		hp -= hitDamage;
		
		// Clamped so the HP bar fill never goes negative.
		if(hp < 0) {
			hp = 0;
		}

		objMiniHpBar.SetActive(true);

		displayTime = Time.time;

		UpdateHpBar();
		
		// Death needs the character alive, so a monster can sit at 0 hp without dying.
		if(hp <= 0 && CharacterManager.Instance.GetState() != CharacterManager.CharState.DEAD) {
			DeathProcess(foodType, attackType);
		}
	}
	
	void InitSpeed() {
		GetComponent<Animation>()["monster_knockback"].speed = 1f;
	}
	
	/// <summary>
	/// Sends the monster airborne with gravity and drag. The first GameManager call shows the air
	/// tutorial tip only while tutorialTipAir is 0 and the monster level is above 1.
	/// </summary>
	void Knockback(int type = 0) {
		if(GameManager.Instance.tutorialTipAir == 0 && GameManager.Instance.GetMonsterLevel() > 1) {
			GameManager.Instance.ActiveTutorialTipAir();
		}
		
		int height = -155;
		
		// The elite test runs before the scale test, so an elite of scale 256 uses -125 here.
		if(isElite) {
			height = -125;
		} else if(myTransform.localScale.x == 256f) {
			height = -90;
		}
		
		temp = myTransform.localPosition;
		
		// Lifting y one unit above the floor keeps the landing test in Update, which uses <=, from
		// landing the monster on the same frame it is launched.
		if(temp.y <= height) {
			temp.y = height + 1;
		}
		
		myTransform.localPosition = temp;
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().drag = 3;
		
		// Type 0 throws farthest (30, 250), type 1 straight up (10, 250), and anything else gives
		// a small hop (5, 50) with lighter drag.
		if(type == 0) {
			GetComponent<Rigidbody>().AddForce (30f, 250f, 0f);
		} else if(type == 1) {
			GetComponent<Rigidbody>().AddForce (10f, 250f, 0f);
		} else {
			GetComponent<Rigidbody>().AddForce (5f, 50f, 0f);
			GetComponent<Rigidbody>().drag = 1;
		}
		
		SetState(MonState.AIR);
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_midair_effect_01", false);
	}

	void PlayEffectAirAttack() {
		// The int range 1 to 3 picks suffix 1 or 2.
		SoundManager.Instance.Play_Effect_Sound("sfx_se_midair_hit_effect_0" + Random.Range(1, 3).ToString(), false);

		GameObject objSkillEffect = FxManager.Instance.Play_Fx("FX_Attack_Way", transform.position);
		Vector3 position = objSkillEffect.transform.position;
		position.z = -5;
		objSkillEffect.transform.position = position;
		// Random roll so repeated air hits don't show identical effects.
		objSkillEffect.transform.eulerAngles = new Vector3(0,0, Random.Range(0, 360f));

		StartCoroutine(FxManager.Instance.PushGO("FX_Attack_Way", objSkillEffect, 0.6f));
	}

	private bool IsCritical() {
		// A roll of 1–100 beats 100 − rate exactly rate times in 100; e.g. rate 15 crits on
		// 86–100. A rate of 100 or more always crits, and 0 or less never does.
		if (Random.Range(1, 101) > 100 - CharacterManager.Instance.GetRateCritical()) {
			return true;
		}
		
		return false;
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.CompareTag("Character")) {
			// The character takes a random hit from 90% of atk up to just under 110%, truncated
			// (atk 50 → 45 to 54), and the monster takes a contact hit in return.
			CharacterManager.Instance.Hitted(Random.Range((int)(atk * 0.9f), (int)(atk * 1.1f)));
			Hitted(0);
		}
	}
	
	/// <summary>
	/// Type 0 loads normal stats and type 1 makes an elite with triple hp and double money. Any
	/// other type leaves the stats left from the object's last use and only updates level, name and
	/// textures.
	/// </summary>
	public void SetData(MonsterProperty data, int type = 0) {
		lv = data.level;
		mon_name = data.name;

		if(type == 0) {
			isElite = false;
			atk = data.atk;
			p_def = data.p_def;
			m_def = data.m_def;
			hp = data.hp;
			hpMax = hp;
			drop_money = data.drop_money;

			if(mon_name == "Red Dragon") {
				// Red Dragon hp grows by 10% per saveKingdom and is fixed at 2× above 10; e.g.
				// saveKingdom 5 → 1.5×.
				float rate = 1 + (0.1f * GameManager.Instance.resultData.saveKingdom);
				if(GameManager.Instance.resultData.saveKingdom > 10) {
					rate = 2;
				}
				hp = (int)(data.hp * rate);
				hpMax = hp;
			}
		} else if(type == 1) {
			isElite = true;
			atk = data.atk;
			p_def = data.p_def;
			m_def = data.m_def;
			hp = data.hp * 3;
			hpMax = hp;
			drop_money = data.drop_money * 2;
		}

		aniTexture[0] = data.texture1;
		aniTexture[1] = data.texture2;

		GetComponent<Renderer>().material.mainTexture = aniTexture[0];

		wasPlaying = false;

		Vector3 temp = objMiniHpBar.transform.localScale;
		
		if(GameManager.Instance.isEndlessMode) {
			// The bar widens with level, and endless mode grows it half as fast; e.g. lv 10 gives
			// a factor of 3 in normal play and 2 in endless.
			temp.x = -0.007813125f * (lv/10f + 1) * 0.3f;
		} else {
			temp.x = -0.007813125f * (lv/5f + 1) * 0.3f;
		}
		
		objMiniHpBar.transform.localScale = temp;
	}

	/// <summary>
	/// Resets the state to READY before deactivating, so a reused monster doesn't start out DEAD or
	/// AIR.
	/// </summary>
	public IEnumerator MonsterPushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond) {
		yield return new WaitForSeconds(waitSecond);
		SetState(MonState.READY);
		obj.SetActive(false);
		pool.push(obj);
	}

	void DeathProcess(int foodType, int attackType) {
		// Setting DEAD first makes any further Hitted calls during the drops below return early.
		SetState(MonState.DEAD);
		PlayEffectDeath();

		// The explosion artifact only triggers on contact kills.
		if(attackType == 0) {
			ApplyLampMagic();	
		}
		
		GameManager.Instance.DropCoin(drop_money, transform.localPosition);
		
		DropGem();
		DropKey();
		
		DropPotion();
		DropManaPotion();
		DropArtifact();
		
		DisplayKillCombo(attackType);

		GameManager.Instance.AddKillMonster();

		if(mon_name == "Pharaoh" && !GameManager.Instance.HaveTechnicArtifact() && attackType == 2) {
			GameManager.Instance.SetTechicArtifact();
		}

		// Killing the Red Dragon stops the character and ends the game after 2 seconds.
		if(mon_name == "Red Dragon") {
			GameManager.Instance.Vibrate();
			CharacterManager.Instance.Stop();
			GameManager.Instance.StartCoroutine(GameManager.Instance.EndGame(2f));
		}
		
		ApplyJewelProtectection();
		ApplyRingHealth();
		
		if(myTransform.localScale.x == 256f) {
			AchievementsManager.Instance.AddKillDragon();
		}

		if(attackType == 1 || attackType == 4) {
			AchievementsManager.Instance.AddDeathBySkill();
		}
		
		// The object is always pooled at the end, whatever the drops did.
		DeactiveMonster();
	}

	void EndDrop() {
	}

	void PlayEffectDeath() {
		GameObject objSkillEffect = null;
		
		if(mon_name == "Red Dragon") {
			objSkillEffect = FxManager.Instance.Play_Fx("FX_BossDeath", myTransform.position);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_boss_dead_effect_01", false);
		} else {
			objSkillEffect = FxManager.Instance.Play_Fx("FX_Ghost", myTransform.position);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_monster_dead_effect_01", false);
		}

		Vector3 position = objSkillEffect.transform.position;
		position.z = -5;
		objSkillEffect.transform.position = position;
		
		FxManager.Instance.StartCoroutine(FxManager.Instance.PushGO(mon_name == "Red Dragon" ? "FX_BossDeath" : "FX_Ghost", objSkillEffect, 1.1f));
	}
	
	private void DropGem() {
		// Chance values pass to GameManager.IsChance. In endless mode the gem count is lv/15 in
		// integer division, so below level 15 a successful roll drops 0 gems.
		int chance = 3 + GameManager.Instance.artifactAbility.chanceDropGem;
		
		int gemCount = 1;
		
		if(GameManager.Instance.isEndlessMode) {
			chance = chance + 7;
			gemCount = lv / 15;
		}

		if(GameManager.Instance.IsChance(chance, 0)) {		 
			GameManager.Instance.DropGem(gemCount, myTransform.localPosition);
		}
	}
	
	private void DropPotion() {
		// A roll of 96–100 out of 1–100 gives a 5% drop.
		if(Random.Range(1, 101) > 95) {		 
			GameManager.Instance.PickupPotion(myTransform.localPosition);
		}
	}
	
	private void DropManaPotion() {
		if(Random.Range(1, 101) > 95) {		 
			GameManager.Instance.PickupManaPotion(myTransform.localPosition);
		}
	}
	
	private void DropKey() {
		if(Random.Range(1, 101) > 95) {		 
			GameManager.Instance.PickupKey(myTransform.localPosition);
		}
	}

	public void DeactiveMonster() {
		StartCoroutine(MonsterPushGO(GameManager.Instance.monsterPool, gameObject, 0));
	}

	public void UpdateSpeed() {
		speed = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}
	
	private void DisplayKillCombo(int type) {
		// Clears the reused builder so earlier kill labels don't accumulate.
		sb.Length = 0;
		
		int killCount = GameManager.Instance.GetMonsterKillCount();
		
		if(killCount > 1) {
			GameManager.Instance.killLabel.text = sb.AppendFormat("{0}KILL", killCount.ToString()).ToString();
			
			// If the label is already showing, it is hidden and its pending hide is cancelled so
			// that a fresh 1 s timer starts.
			if(GameManager.Instance.killLabel.gameObject.activeSelf) {
				DisappearKillCount();
				CancelInvoke("DisappearKillCount");
			}
			
			GameManager.Instance.killLabel.gameObject.SetActive(true);

			Invoke("DisappearKillCount", 1f);

			GameManager.Instance.PickupFood(myTransform.localPosition, 4, killCount);

			if(!GameManager.Instance.HaveDeathArtifact() && killCount >= 10) {
				GameManager.Instance.SetDeathArtifact();
			}
		}
		
		// Score is 500 per combo kill, ×10 for an airborne skill kill and ×5 for an air tap. Then
		// elite ×10 is checked before Red Dragon ×20, so an elite dragon gets ×10. E.g. 3 kills,
		// air tap, elite: 1500×5×10 = 75000.
		int plusScore = 500 * killCount;
		
		if(type == 4) {
			plusScore = plusScore * 10;
		} else if(type == 2) {
			plusScore = plusScore * 5;
		}
		
		if(isElite) {
			plusScore = plusScore * 10;
		} else if(mon_name == "Red Dragon") {
			plusScore = plusScore * 20;
		}

		GameManager.Instance.AddScore(plusScore, myTransform.localPosition);

		if(killCount > GameManager.Instance.GetMaxKill()) {
			GameManager.Instance.SetMaxKill(killCount);
		}

		SocialManager.Instance.UnlockProgressMonsterKillAchievements(killCount);
	}
	
	private void DisappearKillCount() {
		GameManager.Instance.killLabel.gameObject.SetActive(false);
	}
	
	void OnPress( bool isDown ) {
		// Ignored while time is stopped.
		if(Time.timeScale == 0) {
			return;
		}

		if ( isDown ) {
			if(GetState() == MonState.AIR) {
				// Pressing an airborne monster hits it and clears bPacifist; a grounded monster
				// only shows its HP bar for 3 s.
				Hitted(2);
				CharacterManager.Instance.bPacifist = false;
			} else {
				objMiniHpBar.SetActive(true);
				displayTime = Time.time;
			}
		}
	}
	
	public void UpdateHpBar() {
		// Fill is hp/hpMax; e.g. 150 of 300 → 0.5.
		miniHpBar.fillAmount = hp*(1/(float)hpMax);
	}
	
	public void DisableHpBar() {
		objMiniHpBar.SetActive(false);
	}
	
	private int GetKnockbackChance() {
		// Base 10 plus the weapon and artifact bonuses, then gloves in elite mode or pants
		// otherwise.
		int chance = 10 + CharacterManager.Instance.weaponOption1 + GameManager.Instance.artifactAbility.kockbackRate;
		
		if(GameManager.Instance.isEliteMode) {
			chance = chance + CharacterManager.Instance.glovesOption1;
		} else {
			chance = chance + CharacterManager.Instance.pantsOption1;
		}
		
		return chance;
	}
	
	void DropArtifact() {
		// Only in endless mode, on a 1-in-200 roll, and only while some artifact is below max
		// level.
		if(GameManager.Instance.isEndlessMode && UnityEngine.Random.Range(1, 201) == 1 && !GameManager.Instance.IsAllArifactMaxLevel()) {
			GameManager.Instance.GetArtifactForEndless();
		}
	}

	void ApplyNecklaceMana() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceManaRecover, 0)) {
			GameManager.Instance.PlayEffectUseArtifact(11);
			CharacterManager.Instance.HealMana(GameManager.Instance.artifactAbility.rateManaRecover);
		}
	}
	
	void ApplySpellBookRecluse() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceAirSkill, 0)) {
			GameManager.Instance.PlayEffectUseArtifact(14);
			CharacterManager.Instance.SkillAttack(1);
		}
	}
	
	void ApplySpellBookDestroyer() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceAddSkill, 0)) {
			GameManager.Instance.PlayEffectUseArtifact(15);
			int max = GameManager.Instance.artifactAbility.numAddSkill;
			
			for(int i = 0; i < max; i++) {
				// Queues numAddSkill extra skill attacks at 0.1, 1.1, 2.1 … seconds.
				Invoke("SkillAttack", i + 0.1f);
			}
		}
	}
	
	void SkillAttack() {
		CharacterManager.Instance.SkillAttack(1);
	}
	
	void ApplyJewelProtectection() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceProtect, 0)) {
			GameManager.Instance.PlayEffectUseArtifact(13);
			CharacterManager.Instance.ActiveProtect();
		}
	}
	
	void ApplyRingHealth() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceHPRecover, 1)) {
			GameManager.Instance.PlayEffectUseArtifact(16);
			CharacterManager.Instance.HealHP(GameManager.Instance.artifactAbility.rateHPRecover);
		}
	}
	
	void ApplyFeatherGriffon() {
		// Skipped for a monster that is already airborne, so a critical never relaunches it
		// mid-air.
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceCriticalKnockback, 0) && GetState() != MonState.AIR) {
			GameManager.Instance.PlayEffectUseArtifact(18);
			Knockback(0);
		}
	}
	
	/// <summary>
	/// Reports whether the explosion fired.
	/// </summary>
	bool ApplyLampMagic() {
		if(GameManager.Instance.IsChance(GameManager.Instance.artifactAbility.chanceExplosion, 0)) {
			GameManager.Instance.PlayEffectUseArtifact(20);
			Explosion();
			return true;
		}
		
		return false;
	}
	
	void Explosion() {
		CharacterManager.Instance.ExplosionAttack(gameObject);
		
		PlayEffectExplosion();
	}
	
	void PlayEffectExplosion() {
		GameManager.Instance.Shake(0.2f, 0.02f);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_explosion_01", false);
		GameObject objSkillEffect = FxManager.Instance.Play_Fx("FX_Explosion", myTransform.position);
		Vector3 position = objSkillEffect.transform.position;
		position.z = -5;
		objSkillEffect.transform.position = position;

		StartCoroutine(FxManager.Instance.PushGO("FX_Explosion", objSkillEffect, 0.6f));
	}
}
