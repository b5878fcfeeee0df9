/*
 * Runs one gameplay scene as a singleton that other scripts reach through Instance. Awake builds
 * object pools for every spawnable thing and loads textures. Start then reads the game mode, the
 * CSV databases and the saved progress from EncryptedPlayerPrefs, localizes the UI and starts a
 * two-second Autosave. While SetScroll has enabled scrolling, FixedUpdate subtracts the land speed
 * from several distance counters and spawns decorations, chests, monster groups, elites, angels
 * and bonfires from the pools when those counters run out. Gold, score, high score and monster
 * level are each stored beside a checksum copy and read back through getters that check it. The
 * gameState field and Time.timeScale together gate which panels, tutorials and pauses may open.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

using UnityEngine.Advertisements;

using System.Collections.Generic;

/// <summary>
/// Instance is assigned in Awake, so other scripts can rely on it only after this component's Awake
/// has run.
/// </summary>
public class GameManager : MonoBehaviour {
        /// <summary>
        /// Panels check this state before they open. PAUSE goes with Time.timeScale 0 in the
        /// tutorial and option windows, SHOP comes from OpenShop, and CloseShop returns to
        /// BREAKTIME in endless mode or to GAMEOVER otherwise.
        /// </summary>
        public enum GameState
        {
                PLAY,
                SHOP,
                GAMEOVER,
                BREAKTIME,
                PAUSE,
                GETARTIFACT
        }

        /// <summary>
        /// Awake overwrites this without checking, so a second GameManager in a scene replaces the
        /// first as Instance.
        /// </summary>
        private static GameManager instance;
        public GameState gameState;
        /// <summary>
        /// Written only through SetScroll. FixedUpdate spawns objects and adds distance only while
        /// it is true.
        /// </summary>
        private bool bScroll;

        /// <summary>
        /// Holds the percentages and chances that artifacts grant. InitArtifactAbility resets it
        /// and ApplyArtfact fills it for each equipped artifact.
        /// </summary>
        [SerializeField]
        public ArtifactAbility artifactAbility;

        /// <summary>
        /// Per-artifact levels for artifacts 11 to 20, kept between 0 and 10 by UpgradeArtifact and
        /// stored under their own preference keys.
        /// </summary>
        [SerializeField]
        public ArtifactLevel artifactLevel;

        // Object Pool ////////////////////////////////////
        public string artifact = "00000000000000000000";

        /// <summary>
        /// Parent for the scrolling world objects (monsters, decorations, chests, food).
        /// UpdateSpeed and the target searches look up a GameObject named "StagePool" and scan its
        /// children by clone name.
        /// </summary>
        public GameObject stagePool;
        /// <summary>
        /// Parent for drops and short-lived effects such as coins, gems, damage numbers and
        /// messages.
        /// </summary>
        public GameObject objectPool;

        /// <summary>
        /// Each pool is created in Awake from a factory lambda that makes an inactive instance. pop
        /// hands out an instance and the caller positions and activates it. In this class only
        /// damage numbers, used keys and messages are pushed back, by the PushGO coroutine.
        /// </summary>
        public ObjectPool<GameObject> damagePool;
        public ObjectPool<GameObject> decoPool;
        public ObjectPool<GameObject> monsterPool;
        public ObjectPool<GameObject> coinPool;
        public ObjectPool<GameObject> gemPool;
        public ObjectPool<GameObject> keyPool;
        public ObjectPool<GameObject> potionPool;
        public ObjectPool<GameObject> manaPotionPool;
        public ObjectPool<GameObject> treasurePool;
        public ObjectPool<GameObject> usedKeyPool;
        public ObjectPool<GameObject> messagePool;
        public ObjectPool<GameObject> foodPool;
        public ObjectPool<GameObject> bonfirePool;
        public ObjectPool<GameObject> fireballPool;

        /// <summary>
        /// The three equipped artifact numbers (1 to 20, 0 for an empty slot), read from
        /// charArtifact1 to charArtifact3. Every upgrade re-applies them through ApplyArtfact.
        /// </summary>
        private int[] charArtifact = new int[3];

        /// <summary>
        /// Prefab for floating damage numbers. Each objTemp* field below is only a scratch
        /// reference to the instance popped last, and every pickup call overwrites it.
        /// </summary>
        public GameObject objDamage;
        private GameObject objTempDamage;

        public GameObject objDeco;
        private GameObject objTempDeco;

        public GameObject objMonster;
        private GameObject objTempMonster;

        public GameObject objCoin;
        private GameObject objTempCoin;

        public GameObject objGem;
        private GameObject objTempGem;

        public GameObject objKey;
        private GameObject objTempKey;

        public GameObject objPotion;
        private GameObject objTempPotion;

        public GameObject objManaPotion;
        private GameObject objTempManaPotion;

        public GameObject objTreasure;
        private GameObject objTempTreasure;

        public GameObject objBonfire;
        private GameObject objTempBonfire;

        public GameObject objFireball;
        private GameObject objTempFireball;

        public GameObject objUsedKey;
        private GameObject objTempUsedKey;

        public GameObject objMessage;
        private GameObject objTempMessage;

        public GameObject objFood;
        private GameObject objTempFood;

        public GameObject objShop;

        public GameObject objGameover;

        public GameObject objBreaktime;


        // Panel /////////////////////////////////
        public GameObject objBossButton;
        public GameObject objTutorial;
        public GameObject objCharacterUp;
        public GameObject objItemUp;
        public GameObject objTipAbility;
        public GameObject objTipPotion;
        public GameObject objTipAngel;
        public GameObject objTipAir;
        public GameObject objTipChest;
        public GameObject objTipTooltip;
        public GameObject objTipShop;
        public GameObject objTipDeco;
        public GameObject objViral1;
        public GameObject objViral2;
        public GameObject objViral3;
        public GameObject objViral4;
        public GameObject objViral5;

        /// <summary>
        /// Tutorial and popup flags: 0 means not shown yet and 1 means shown. Each ActiveTutorial*
        /// method sets its flag and saves it, so a popup shows once per save. CheckTutorialViral
        /// reads the viral flags every frame.
        /// </summary>
        public int tutorialStart = 0;
        public int tutorialCharacter = 0;
        public int tutorialItem = 0;
        public int tutorialTipAbility = 0;
        public int tutorialTipPotion = 0;
        public int tutorialTipAngel = 0;
        public int tutorialTipAir = 0;
        public int tutorialTipChest = 0;
        public int tutorialTipTooltip = 0;
        public int tutorialTipShop = 0;
        public int tutorialTipDeco = 0;
        public int tutorialViral1 = 0;
        public int tutorialViral2 = 0;
        public int tutorialViral3 = 0;
        public int tutorialViral4 = 0;
        public int tutorialViral5 = 0;

        // BuyPotion
        public GameObject objBuyPotion;

        // Stage View ////////////////////////////
        private float monsterUpdateCount = 81f;
        /// <summary>
        /// Counts down by updateUnit only in elite mode. An elite spawns once it reaches 500 and
        /// the count is reset to 1500, so one elite comes every 1000 units of travel.
        /// </summary>
        private float monsterEliteCount = 1500f;
        /// <summary>
        /// Counts down by updateUnit only in level-up mode. At zero the monster level goes up by
        /// one and the count returns to 2000.
        /// </summary>
        private float monsterLevelupCount = 2000f;

        /// <summary>
        /// Every 300 units of travel, PickupMonster makes a 10% roll to show the angel.
        /// </summary>
        private float angelUpdateCount = 300f;

        /// <summary>
        /// Distance left until the next bonfire. It also defines quiet stretches: PickupDeco and
        /// PickupMonster spawn nothing while it lies in [0,100) or in (bonfireMaxCount-100,
        /// bonfireMaxCount], that is, within 100 units on each side of a bonfire.
        /// </summary>
        private float bonfireUpdateCount = 2000f;
        /// <summary>
        /// The value bonfireUpdateCount was last reset to. The quiet stretch after each bonfire is
        /// measured from it.
        /// </summary>
        private float bonfireMaxCount = 2000f;

        /// <summary>
        /// Land scroll speed from LandManager. It is added to or subtracted from every distance
        /// counter once per FixedUpdate, and UpdateSpeed re-reads it after a speed change.
        /// </summary>
        private float updateUnit;
        private UnityEngine.Object[] decoTexture;
        /// <summary>
        /// Collects updateUnit until it exceeds 20, then PickupDeco rolls once and clears it.
        /// </summary>
        private float decoUpdateCount;

        private UnityEngine.Object[] monsterTexture;

        /// <summary>
        /// Set from the "GameMode" preference in LoadMode. Endless mode also turns on elite mode,
        /// raises MonsterMaxLevel to 63 and enables bonfires.
        /// </summary>
        public bool isEndlessMode;
        public bool isEliteMode;
        public bool isLevelupMode = true;

        public GameObject objMonsterTab;

        private UnityEngine.Object[] mapTexture;
        /// <summary>
        /// Twenty slots loaded in Awake from texture/artifact/1 to 20. Artifact n uses index n-1.
        /// </summary>
        private UnityEngine.Object[] artifactTexture = new UnityEngine.Object[20];

        private UnityEngine.Object[] treasureTexture;

        // Database ///////////////////////////////////

        public TextAsset monDB;
        /// <summary>
        /// One row per CSV data row. It is indexed by monster level minus one, by id minus 1000 in
        /// UpMonster, and by the fixed row 29 in ClickCallBoss.
        /// </summary>
        public MonsterProperty[] monsterArray;
        public TextAsset itemDB;
        public ITEM[] itemArray;
        public TextAsset characterDB;
        public CharacterProperty[] charArray;

        public TextAsset foodDB;
        public FoodProperty[] foodArray;

        // Result
        public ResultData resultData;

        // Stage Info /////////////////////////////////
        public int MonsterLevel = 1;
        /// <summary>
        /// Always MonsterLevel plus a fixed offset. SetMonsterLevel keeps the two in step, and
        /// GetMonsterLevel treats any mismatch as tampering.
        /// </summary>
        private int MonsterLevelCheckSum;
        /// <summary>
        /// Level cap for normal mode. SetDataMode raises it to 63 for endless mode.
        /// </summary>
        public int MonsterMaxLevel = 30;

        /// <summary>
        /// Local scales for spawned objects: ObjectSize for normal monsters and props, OneHalfSize
        /// for elites, DoubleSize for dragons and the boss.
        /// </summary>
        private Vector3 ObjectSize = new Vector3 (128.0f, 128.0f, 5.0f);
        private Vector3 OneHalfSize = new Vector3 (192.0f, 192.0f, 1.0f);
        private Vector3 DoubleSize = new Vector3 (256.0f, 256.0f, 1.0f);
        private Vector3 CoinSize = new Vector3 (32.0f, 32.0f, 1.0f);
        private Vector3 Size40 = new Vector3 (40f, 40f, 1f);
        private Vector3 Size64 = new Vector3 (64f, 64f, 64f);
        private Vector3 Size1 = new Vector3 (1.0f, 1.0f, 1.0f);

        // Where TypeOne puts each button; TypeTwo swaps the potion buttons with the skill buttons.
        private Vector3 hpPotionButtonPos;
        /// <summary>
        /// Filled in DoInit from the buttons' scene positions before TypeOne or TypeTwo moves them,
        /// and refreshed in OnApplicationPause.
        /// </summary>
        private Vector3 manaPotionButtonPos;
        private Vector3 wSkillButtonPos;
        private Vector3 skillButtonPos;

	// Coin /////////////////////////////////
        public UILabel coinLabel;
        /// <summary>
        /// Current gold. Write it only through SetHaveGold, or the next GetHaveGold sees a checksum
        /// mismatch and quits the game.
        /// </summary>
        public long coinAmount;
        private long coinAmountCheckSum;
        /// <summary>
        /// Used by DropCoin to hold the count for each decimal digit of the scaled amount, one slot
        /// per digit. The nine slots match amounts of up to nine digits.
        /// </summary>
        private int[] coin_count = new int[9];
        /// <summary>
        /// Shared force vector that the pickup methods overwrite before each AddForce.
        /// </summary>
        private Vector3 power = new Vector3 (0f,0f,0f);

	// Combo ////////////////////////////////
	private float timeDrop;

	/// <summary>
	/// Time of the last kill. GetMonsterKillCount continues the streak only within one second of
	/// it.
	/// </summary>
	private float timeKill;
	private float timeHit;
	/// <summary>
	/// Running kill and hit streaks. They start at 1 because the first counted event is itself part
	/// of the streak.
	/// </summary>
	private int killCount = 1;
	private int hitCount = 1;

	public UILabel killLabel;
	public UILabel hitLabel;

	/// <summary>
	/// Time left in a TimeSlow. It is reduced by Time.deltaTime, which is already halved at
	/// timeScale 0.5, so a term of 1 lasts about two real seconds.
	/// </summary>
	private float timeTerm;

        /// <summary>
        /// Read from "SelectCharacter" with default 1. Character 1 has the fireball button hidden
        /// in Awake.
        /// </summary>
        public int selectedChar = 0;
	
	/// <summary>
	/// Length of the current burst of decoration drops. GetDecoDropRate resets it to 1 after a 0.5
	/// s gap.
	/// </summary>
	private int countDecoDrop = 1;

	/// <summary>
	/// Cleared by DisableFirstOpenChest. While it is true, CheckChestArtifact may grant the chest
	/// artifact, and IsGoldStone reports it.
	/// </summary>
	private bool bFirstOpenChest = true;

        // Boss ///////////////////////////////
        public GameObject objGotoMenu;
        /// <summary>
        /// Stays true unless EndGame finds all ten normal artifacts owned.
        /// </summary>
        public bool isBadEnding = true;
        /// <summary>
        /// Set by CheckReadyBoss at level 30. From then on PickupMonster stops raising the monster
        /// level.
        /// </summary>
        private bool isBossReady;
        private bool bAngelStone = true;
        /// <summary>
        /// Set when a Red Dragon spawns or the boss is called. PickupMonster then returns at once,
        /// so no more monsters or angels appear.
        /// </summary>
        private bool isBossStage;

        // Monster Lv /////////////////////////
        public GameObject objWarning;

        // Option /////////////////////////////
        private bool isTimeSlow;

        // Grade ///////////////////////////////
	private Vector3 temp = new Vector3 (0f, 0f, 0f);
	/// <summary>
	/// Colours for PickupDamage and PickupMessage. The critical colour has the same values as the
	/// orange one.
	/// </summary>
	private Color cirticalColor = new Color32 (255, 174, 0, 255);
	private Color whiteColor = new Color32 (255, 255, 255, 255);
	private Color orangeColor = new Color32 (255, 174, 0, 255);
	private Color redColor = new Color32 (193, 16, 27, 255);
	private Color greenColor = new Color32 (140, 255, 9, 255);


        /// <summary>
        /// Raised by AddGradeCount and saved as "gradeCount". UpdateGrade changes the title only
        /// when the count exactly hits 10, 20, 30, 45, 60, 80 or 103.
        /// </summary>
        private int GradeCount = 0;
        /// <summary>
        /// Replaced by a localized title from UpdateGrade. GradeChangedMessage shows it.
        /// </summary>
        private string Grade = "Farmer";
        /// <summary>
        /// Delays the grade-change message until CloseShop, which shows it and clears the flag.
        /// </summary>
        private bool isChangedGrade;

        //////////////// Score //////////////////
        public int curScore;
        /// <summary>
        /// Checksum copies for current score and high score, kept in step by their setters in the
        /// same way as the gold checksum.
        /// </summary>
        private int curScoreCheckSum;
        private int highScore;
        private int highScoreCheckSum;
        public UILabel labelScore;

        public GameObject objMainUI;

        // Ending
        public GameObject objEnding;
        public GameObject objCredit;
        public GameObject objWinLabel;
        public GameObject objResult;
        public GameObject objRealEnding;
        public GameObject objBadEnding;

        // Option Wndow !!
        public GameObject objOptionWindow;

        public GameObject objGoButton;
        public GameObject objPause;

        public GameObject objItemPanel;
        public GameObject objPotionPanel;
        public GameObject objCharPanel;
        public GameObject objChar2Panel;

        public GameObject objRemoveAds;

        // Skill
        public GameObject objFireballButton;

        // Font
        public Font pickupFont;
        public Font unicodeFont;
	public Font krFont;
	public Font enFont;
	public Font ruFont;
	public Font jaFont;
	public Font chFont;
	public Font vnFont;
        public UILabel labelHp;
        public UILabel labelMp;

        public UILabel labelArtifact;
        public UILabel labelShop;
        public UILabel labelBoss;
        public UILabel labelCharacter;
        public UILabel labelItem;
        public UILabel labelMonster;
        public UILabel labelPotion;
        public UILabel labelTooltip;
        public UILabel labelStr;
        public UILabel labelDex;
        public UILabel labelInt;
        public UILabel labelHPPotion;
        public UILabel labelManaPotion;
        public UILabel labelEnd;
        public UILabel labelArmor;
        public UILabel labelHelmet;
        public UILabel labelPatns;
        public UILabel labelShield;
        public UILabel labelWeapon;
        public UILabel labelShoes;

        // Shake ///////////////////////////////
        private float shake_decay;
        /// <summary>
        /// Radius of the camera shake. Each Update takes shake_decay off it; for example,
        /// Shake(0.2f, 0.005f) lasts 40 frames.
        /// </summary>
        private float shake_intensity;
        /// <summary>
        /// Camera home position captured in DoInit. Update puts the camera back here whenever it is
        /// not shaking.
        /// </summary>
        private Vector3 originPosition;

        // Artifact ////////////////////////////
        public int countDestoryDeco;
        /// <summary>
        /// Counts chests spawned while the chest artifact is not yet owned. CheckChestArtifact
        /// fires only when the count is exactly 11.
        /// </summary>
        private int countAppearChest;

        /// <summary>
        /// Whether each special artifact has been found. The setters persist them as
        /// Have*Artifact=1 and LoadFindArtifactState restores them at startup.
        /// </summary>
        private bool bHaveDecoArtifact;
        private bool bHaveSkyArtifact;
        private bool bHaveChestArtifact;
        private bool bHaveTechnicArtifact;
        private bool bHaveDeathArtifact;
        private bool bHavePotionArtifact;

        /// <summary>
        /// Stored as "countDragonArtifact". EndGame grants an extra normal artifact only while this
        /// is below 4.
        /// </summary>
        private int countDragonArtifact = 0;

        public GameObject objArtifact;

        public GameObject objEffectArtifact1;
        public GameObject objEffectArtifact2;
        public GameObject objEffectArtifact3;
        // Princess
        public GameObject objPrincess;
        public GameObject objAngel;

        /// <summary>
        /// 0 means clear, 1 rain and 2 snow. PickupMap chooses it even when the weather option is
        /// off, so OnWeather can show it later.
        /// </summary>
        private int weatherState;
        /// <summary>
        /// The score and gold that Autosave wrote last, so it writes again only when they change.
        /// </summary>
        private int prevScore;
        private long prevGold;
        /// <summary>
        /// Clear time in milliseconds, worked out by UpdateResult and sent to the leaderboard.
        /// </summary>
        private int clearTime;
        // Distance for Endless Mode
        private float varDistance;
        /// <summary>
        /// Label that shows endless-mode distance. DistanceProceed writes it as units divided by 5.
        /// </summary>
        public GameObject objDistance;

        /// <summary>
        /// Set in the inspector. It is switched off by the "RemoveAds" preference or a successful
        /// purchase, and it gates banners, interstitials and the fourth and fifth viral popups.
        /// </summary>
        public bool isAdmob;

        private Transform mainCameraTransform;

        private Vector3 decoPos;
        private Vector3 monPos;
        private Vector3 monRotation;
        private Vector3 bonfirePos;
        private Vector3 fireballPos;
        private Vector3 foodPos;

        // Ending Touch
	private bool isCanEndingTouch;

        // IAP
	private UnityIAPListener _unityIAPListener;

        //////////////////////////////
        private int tempHitCount;
	/// <summary>
	/// Reused by DisplayHitCombo so the combo label text is built without a new builder each hit.
	/// </summary>
	private StringBuilder sb = new StringBuilder();
	/// <summary>
	/// One list shared by GetSkillTargetMonster and GetExplosionTargetMonster. Both return this
	/// same instance and clear it on the next call, so callers must use or copy it before calling
	/// again.
	/// </summary>
	private List<GameObject> objList = new List<GameObject>();


	// Create Singleton
        public static GameManager Instance
	{
		// Returns the component whose Awake ran last.
		get
		{
			return instance;
		}
	}

        /// <summary>
        /// Sets up everything other objects may need in their Start: the singleton, the IAP
        /// listener, the encryption keys, every pool and the preloaded textures. It must not call
        /// other managers' Instance properties, since their Awake may not have run yet.
        /// </summary>
        private void Awake()
	{
		// Init Singleton,IAP
		instance = this;
		_unityIAPListener = new UnityIAPListener();

                // Int Encrypt Key
                if(EncryptedPlayerPrefs.keys == null)
                {
                        // The key array is static and filled only while it is still null, so a
                        // scene reload keeps the keys already set.
                        EncryptedPlayerPrefs.keys = new string[5];
                        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
                        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
                        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
                        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
                        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
                }

                // Init Object Pool
                damagePool = new ObjectPool<GameObject>(50, () =>
                {
                        // Each factory makes a fresh inactive instance under the right parent. The
                        // number before the lambda is the size passed to ObjectPool for that pool.
                        GameObject temp = Instantiate(objDamage) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.SetActive(false);
                        return temp;
                });

                // Loaded before decoPool is built because its factory picks a random texture from
                // this array.
                decoTexture = Resources.LoadAll("texture/deco",typeof(Texture));

                decoPool = new ObjectPool<GameObject>(10, () =>
                {
                        GameObject temp = Instantiate(objDeco) as GameObject;
                        // This random texture is only a first value; PickupDeco sets a texture
                        // again each time it pops a decoration.
                        temp.GetComponent<Renderer>().material.mainTexture = decoTexture[UnityEngine.Random.Range(0,decoTexture.Length)] as Texture;
                        temp.transform.parent = stagePool.transform;
                        temp.transform.localScale = ObjectSize;
                        temp.SetActive(false);
                        return temp;
                });

                monsterPool = new ObjectPool<GameObject>(20, () =>
                {
                        GameObject temp = Instantiate(objMonster) as GameObject;
                        temp.transform.parent = stagePool.transform;
                        temp.transform.localScale = ObjectSize;
                        temp.SetActive(false);
                        return temp;
                });

                coinPool = new ObjectPool<GameObject>(200, () =>
                {
                        GameObject temp = Instantiate(objCoin) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size1;
                        temp.SetActive(false);
                        return temp;
                });

                // Map textures for PickupMap, which picks one at random per scene load.
                mapTexture = Resources.LoadAll("texture/map",typeof(Texture));

                gemPool = new ObjectPool<GameObject>(15, () =>
                {
                        GameObject temp = Instantiate(objGem) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size40;
                        temp.SetActive(false);
                        return temp;
                });

                keyPool = new ObjectPool<GameObject>(5, () =>
                {
                        GameObject temp = Instantiate(objKey) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size40;
                        temp.SetActive(false);
                        return temp;
                });

                potionPool = new ObjectPool<GameObject>(10, () =>
                {
                        GameObject temp = Instantiate(objPotion) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size40;
                        temp.SetActive(false);
                        return temp;
                });

                manaPotionPool = new ObjectPool<GameObject>(10, () =>
                {
                        GameObject temp = Instantiate(objManaPotion) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size40;
                        temp.SetActive(false);
                        return temp;
                });

                // Chest textures. PickupDeco always uses index 0, and GetTreasureTexure hands out
                // the others by index.
                treasureTexture = Resources.LoadAll("texture/chest",typeof(Texture));

                treasurePool = new ObjectPool<GameObject>(5, () =>
                {
                        GameObject temp = Instantiate(objTreasure) as GameObject;
                        temp.transform.parent = stagePool.transform;
                        temp.transform.localScale = ObjectSize;
                        temp.SetActive(false);
                        return temp;
                });


                usedKeyPool = new ObjectPool<GameObject>(5, () =>
                {
                        GameObject temp = Instantiate(objUsedKey) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size1;
                        temp.SetActive(false);
                        return temp;
                });

                messagePool = new ObjectPool<GameObject>(20, () =>
                {
                        GameObject temp = Instantiate(objMessage) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size1;
                        temp.SetActive(false);
                        return temp;
                });

                bonfirePool = new ObjectPool<GameObject>(1, () =>
                {
                        GameObject temp = Instantiate(objBonfire) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = ObjectSize;
                        temp.SetActive(false);
                        return temp;
                });

                foodPool = new ObjectPool<GameObject>(10, () =>
                {
                        GameObject temp = Instantiate(objFood) as GameObject;
                        temp.transform.parent = stagePool.transform;
                        temp.transform.localScale = ObjectSize;
                        temp.SetActive(false);
                        return temp;
                });

                fireballPool = new ObjectPool<GameObject>(15, () =>
                {
                        GameObject temp = Instantiate(objFireball) as GameObject;
                        temp.transform.parent = objectPool.transform;
                        temp.transform.localScale = Size64;
                        temp.SetActive(false);
                        return temp;
                });

                // Load texture
                for(int i = 0; i < 20; i++)
                {
                        // Artifact textures are named 1 to 20, so artifact n lands at index n-1.
                        artifactTexture[i] = Resources.Load("texture/artifact/" + (i+1).ToString(), typeof(Texture));

                }
        
                // Fixed 60 fps, and the screen is kept awake during play.
                Application.targetFrameRate = 60;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                // Cached because Update moves the camera every frame for the shake.
                mainCameraTransform = UICamera.mainCamera.transform;

		// The checksum fields start at 0 while the values have non-zero defaults. Without these
		// setter calls, the first getter call would see a mismatch and run ProceedCheatUser.
		SetMonsterLevel (1);
                SetHaveGold(0);
		SetCurScore (0);
		SetHighscore (0);

		// 광고 보여줄지 설정
		int removeAds = EncryptedPlayerPrefs.GetInt("RemoveAds", 0);
		// A stored purchase turns ads off before any ad code runs in DoInit.
		if(removeAds == 1) {
			isAdmob = false;
		}

		// Defaults to character 1 when nothing is saved.
		selectedChar = EncryptedPlayerPrefs.GetInt("SelectCharacter", 1);

		// Character 1 has no fireball skill, so its button is hidden.
		if (selectedChar == 1) {
			objFireballButton.SetActive (false);
		}

        }

	void Start()
	{
		// Runs after every object's Awake, so the other managers' Instance properties can be used
		// here.
		DoInit();
	}

	/// <summary>
	/// The order matters. LoadMode must come before SetDataMode and the BGM choice, which read
	/// isEndlessMode. LoadArtifact loads the artifact levels before LoadData applies the equipped
	/// artifacts with them. The button positions must be captured before TypeOne or TypeTwo moves
	/// the buttons.
	/// </summary>
	void DoInit() 
	{
        // Starts Unity Ads. GameOverSetData later checks Advertisement.IsReady to decide whether
        // to show the watch buttons.
        Advertisement.Initialize("UNITY_ADS_GAME_ID");

		// A second ad plugin is prepared only when the device language is Korean. ShowFullBanner
		// and the offerwall take the same language split.
		if(Application.systemLanguage.ToString() == "Korean") {
			TnkAd.Plugin.Instance.queryPublishState("tnkhandler");
			TnkAd.Plugin.Instance.prepareVideoAd("intro_video", "tnkhandler");
		}


		LoadMode();
		SetDataMode();
		OptionManager.Instance.LoadOption();
		SoundManager.Instance.ApplySFXOption();

		// Load Database
		LoadMonsterData(CSVReader.SplitCsvGrid(this.monDB.text));
		// The item and character loaders return early if their arrays are already filled, so data
		// survives from an earlier call.
		LoadItemData(CSVReader.SplitCsvGrid(this.itemDB.text));
		LoadCharacterData(CSVReader.SplitCsvGrid(this.characterDB.text));
		LoadFoodData(CSVReader.SplitCsvGrid(this.foodDB.text));
		LoadArtifact();
		LoadTutorialState();

		// Chooses between starting a fresh run and continuing a saved one, based on the stored
		// "GameState".
		LoadData();
		
		// For Shop Initialize !
		ShopManager.Instance.CharacterUpdate();
		// Shop panels are built after LoadData so they show the loaded gold, items and levels.
		ShopManager.Instance.InitItemPanel();
		ShopManager.Instance.ItemUpdate();
		ShopManager.Instance.PotionUpdate();

		ShopManager.Instance.SelectedItemUpdate("weapon");
		
		// Gets the starting scroll speed that every distance counter uses.
		updateUnit = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();

		// BUTTON OPTION

		hpPotionButtonPos = objMainUI.transform.Find("HPPotionButton").localPosition;
		// Scene positions are captured before TypeOne or TypeTwo moves the buttons, because both
		// methods place the buttons from these stored values.
		manaPotionButtonPos = objMainUI.transform.Find("ManaPotionButton").localPosition;
		wSkillButtonPos = objMainUI.transform.Find("WSkillButton").localPosition;
		skillButtonPos = objMainUI.transform.Find("SkillButton").localPosition;

		// Button option 1 keeps the scene layout. Any other value swaps the potion buttons with
		// the skill buttons.
		if(OptionManager.Instance.GetButtonOption() == 1) {
			TypeOne ();
		} else {
			TypeTwo();
		}

		// Sounds are loaded before the first PlayBGM call below.
		SoundManager.Instance.LoadSounds ();
		
		// Play BGM
		if(isEndlessMode) {
			// Endless and stage modes use different background tracks.
			SoundManager.Instance.PlayBGM("sfx_bgm_endless_01", 1.0f);
		} else {
			SoundManager.Instance.PlayBGM("sfx_bgm_stage_01", 1.0f);
		}
		
		// Hide Shop Button
		if(isEndlessMode) {
			// There is no shop on the endless game-over panel, so its shop button is hidden.
			objGameover.transform.Find ("ShopButton").gameObject.SetActive(false);
		}
		
		// Pickup First Map
		PickupMap ();
		// Sets up the map, tile, weather and a first monster counter step before scrolling starts.
		PickupMonster ();
		
		// Draw Coin Texture
		AddGold (0);
		
		// Seeds the decoration-burst timer so the first drop compares against scene start.
		timeDrop = Time.time;
		
		// Display
		DisplayGrade ();

		// Update puts the camera back to this position whenever the shake is over.
		originPosition = mainCameraTransform.position;

		if(isLevelupMode) {
			// Monster purchasing is hidden while monsters level up on their own.
			objMonsterTab.SetActive(false);
		}
		
		// LoadFindArtifactState restores which special artifacts were already found, so their
		// unlock checks do not grant them again.
		LoadDragonArtifactCount ();
		LoadFindArtifactState ();
		SetLanguage ();
		
		// Save
		SaveGold ();
		// Writes the loaded or reset gold, acquired gold and score once at startup so the save is
		// consistent before Autosave begins.
		SaveAcquiredGold ();
		SaveScore ();

		// Autosave runs every two seconds from now until EndGame cancels it.
		InvokeRepeating("Autosave", 0f, 2f);

		if(isAdmob) {

		} else {
			// Without ads, the remove-ads button and the speed lock icon are hidden at once.
			DisableRemoveAds();
			DisableSpeedLock();
		}
		
	}

	/// <summary>
	/// Goes through LoadCharacterData, which does nothing once charArray is filled, so this reloads
	/// only when the array is null.
	/// </summary>
	public void LoadChars()
	{
		LoadCharacterData(CSVReader.SplitCsvGrid(characterDB.text));
	}
	
	/// <summary>
	/// Per-frame work: play time, viral popups, the slow-motion timer, camera shake, and key
	/// handling for Escape and the number keys.
	/// </summary>
	void Update () 
        {
		// Play time stops only in PAUSE. Time.deltaTime is scaled, so slow motion counts at half
		// rate.
		if(GetState() != GameState.PAUSE) {
			resultData.playTime += Time.deltaTime;
		}

		// Checked every frame, so a popup shows as soon as the monster level passes its threshold
		// during play.
		CheckTutorialViral();

                // Skill ESlow
                if(isTimeSlow)
                {
                        // TimeSlow started the slow motion. When its term runs out, normal speed
                        // returns.
                        timeTerm -= Time.deltaTime;
                        if(timeTerm < 0)
                        {
                                // Clamped to 0 so the next TimeSlow compares its time against an
                                // empty term.
                                timeTerm = 0;
                                isTimeSlow = false;
                                Time.timeScale = 1.0f;
                        }
                }

                // The camera jumps to a random point inside a sphere of radius shake_intensity
                // while the radius shrinks by shake_decay each frame.
                if(shake_intensity > 0)
                {
                        mainCameraTransform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
                        shake_intensity -= shake_decay;
                }
                else
                {
                        mainCameraTransform.position = originPosition;
                }


                // Show tutorial button
                if(Input.GetMouseButtonDown(0) && objTipTooltip.activeSelf) {
                        // Any click while the tooltip tip is open closes it. This tip never paused
                        // the game.
                        DeactiveTutorialTipTooltip();
                }

                // Escape closes the topmost thing first: the option window, then the pause panel,
                // then the shop. In PLAY it opens the pause panel, and otherwise it cancels the
                // main-menu prompt.
                if(Input.GetKeyDown(KeyCode.Escape))
                {
                        // Returns right after closing, so one key press never both closes the
                        // options and pauses the game.
                        if(OptionManager.Instance.IsOpend())
                        {
                                CloseOption();
                                return;
                        }
                        else if(objPause.activeSelf)
                        {
                                // DisablePause already sets PLAY; setting it again here keeps the
                                // state right after the panel closes.
                                DisablePause();
                                SetState(GameState.PLAY);
                                return;
                        }
                        else if(GetState() == GameState.SHOP)
                        {
                                // CloseShop returns to the break-time or game-over panel the shop
                                // was opened from.
                                CloseShop();
                        }
                        else if(GetState() == GameState.PLAY)
                        {
                                ActivePause();
                        }
                        else if(objGotoMenu.activeSelf)
                        {
                                CancelMainMenu();
                        }
                }

                if(Input.GetKeyDown("tab"))
                {
                        GetArtifactForEndless();
                }

                if(Input.GetKeyDown("1"))
                {
                        int weaponID = UnityEngine.Random.Range(2001,2012);
                        int shieldID = UnityEngine.Random.Range(2550,2561);

                        if(selectedChar == 2)
                        {
                                weaponID += 1000;
                        }

                        CharacterManager.Instance.SetWeaponID(weaponID);
                        CharacterManager.Instance.SetShieldID(shieldID);
                }

                if(Input.GetKeyDown("9"))
                {
                        int weaponID = 2000;
                        if(selectedChar == 2)
                        {
                                weaponID += 1000;
                        }

                        CharacterManager.Instance.SetWeaponID(weaponID);
                        CharacterManager.Instance.SetShieldID(2549);
                }

                if(Input.GetKeyDown("2"))
                {
                        int weaponID = UnityEngine.Random.Range(2013,2022);
                        int shieldID = UnityEngine.Random.Range(2562,2570);

                        if(selectedChar == 2)
                        {
                                weaponID += 1000;
                        }

                        CharacterManager.Instance.SetWeaponID(weaponID);
                        CharacterManager.Instance.SetShieldID(shieldID);
                }


                if(Input.GetKeyDown("0"))
                {
                        int weaponID = 2012;
                        if(selectedChar == 2)
                        {
                                weaponID += 1000;
                        }

                        CharacterManager.Instance.SetWeaponID(weaponID);
                        CharacterManager.Instance.SetShieldID(2561);
                }

                if(Input.GetKeyDown(KeyCode.F5))
                {
                        SetMonsterLevel(63);

                        CharacterManager.Instance.SetHPMax(9999999);
                        CharacterManager.Instance.SetCurHP(9999999);

                        CharacterManager.Instance.normalAtk = 5000;
                        
                        AddGold(100000000);
                }
        }
        
        /// <summary>
        /// Spawning runs at the physics rate. Each counter moves by one updateUnit per fixed step,
        /// so spawn spacing follows distance travelled and not the frame rate.
        /// </summary>
        void FixedUpdate() 
        {
                if(IsScroll())
                {

                        // Decorations are rolled before monsters, and bonfires are handled last in
                        // each fixed step.
                        PickupDeco();
                        PickupMonster();
                        PickupBonfire();

                        // Distance grows by the same unit per step; the label shows it divided by
                        // 5.
                        DistanceProceed(updateUnit);
                }
        }

        /// <summary>
        /// Maps the device language to a Localization language name and a font. Unlisted languages
        /// fall back to English, and SerboCroatian maps to "Croatian". Every branch ends in
        /// LocalizeProceed, which applies pickupFont to the UI.
        /// </summary>
        void SetLanguage()
        {
		switch(Application.systemLanguage ) {
		case SystemLanguage.Korean:
			Localization.language = "Korean";
			pickupFont = krFont;
			LocalizeProceed();
			break;
		case SystemLanguage.Japanese:
			Localization.language = "Japanese";
			pickupFont = jaFont;
			LocalizeProceed();
			break;
		case SystemLanguage.ChineseTraditional:
			Localization.language = "ChineseTraditional";
			pickupFont = chFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.Portuguese:
			Localization.language = "Portuguese";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.German:
			Localization.language = "German";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.Russian:
			Localization.language = "Russian";
			pickupFont = ruFont;
			LocalizeProceed();
			break;
		case SystemLanguage.Vietnamese:
			Localization.language = "Vietnamese";
			pickupFont = vnFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.Spanish:
			Localization.language = "Spanish";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.Italian:
			Localization.language = "Italian";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.Turkish:
			Localization.language = "Turkish";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.SerboCroatian:
			Localization.language = "Croatian";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		case SystemLanguage.French:
			Localization.language = "French";
			pickupFont = enFont;
			LocalizeProceed ();
			break;
		default:
			Localization.language = "English";
			pickupFont = enFont;
			LocalizeProceed();
			break;
		}
        }

        /// <summary>
        /// Pushes pickupFont into every UILabel reached through the panel fields and a chain of
        /// fixed child names. A renamed child in the scene makes Find return null, and the line
        /// that uses it then throws. For languages other than English it also sets smaller font
        /// sizes.
        /// </summary>
        void LocalizeProceed()
        {
                labelHp.trueTypeFont = pickupFont;
                labelMp.trueTypeFont =  pickupFont;
		// Only languages other than English get these fixed font sizes for the HP, MP, shop, boss,
		// tooltip, artifact and tutorial labels.
		if(Localization.language != "English"){
			labelHp.fontSize = 30;
			labelMp.fontSize = 30;
			labelShop.fontSize = 40;
			labelBoss.fontSize = 40;
			labelTooltip.fontSize = 35;
			labelArtifact.fontSize = 30;

			objTutorial.transform.Find("Move").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
			objTutorial.transform.Find("Potion").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
			objTutorial.transform.Find("Shop").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
			objTutorial.transform.Find("Skill").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
			objTutorial.transform.Find("Key").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
			objTutorial.transform.Find("Record").Find("Label").gameObject.GetComponent<UILabel> ().fontSize = 35;
		}
                // The artifact caption gets its font first so printedSize below is measured with
                // the final font.
                labelArtifact.trueTypeFont = pickupFont;

                // The three artifact icons are placed after the caption's printed width: slot 1
                // sits 20 units past it and each later slot 80 further on. For example, a caption
                // 150 wide puts the icons at x 170, 250 and 330.
                GameObject objTemp = GameObject.Find("Artifact");

                Vector2 tempVector2 = objTemp.transform.Find("Label").GetComponent<UILabel>().printedSize;
    
                Vector3 tempVector3 = objTemp.transform.Find("1").transform.localPosition;
                tempVector3.x = tempVector2.x + 20;
                objTemp.transform.Find("1").transform.localPosition = tempVector3;
                tempVector3.x += 80;
                objTemp.transform.Find("2").transform.localPosition = tempVector3;
                tempVector3.x += 80;
                objTemp.transform.Find("3").transform.localPosition = tempVector3;
                
            
                labelShop.trueTypeFont = pickupFont;
                labelBoss.trueTypeFont = pickupFont;
                labelCharacter.trueTypeFont = pickupFont;
                labelItem.trueTypeFont = pickupFont;
                labelMonster.trueTypeFont = pickupFont;
                labelPotion.trueTypeFont = pickupFont;
                labelTooltip.trueTypeFont = pickupFont;
                labelArmor.trueTypeFont = pickupFont;
                labelHelmet.trueTypeFont = pickupFont;
                labelPatns.trueTypeFont = pickupFont;

                // In endless mode the label held in labelPatns shows the "glovesLabel" text
                // instead.
                if(isEndlessMode)
                {
                        labelPatns.gameObject.GetComponent<UILocalize>().key = "glovesLabel";
                }
                labelShield.trueTypeFont = pickupFont;
                labelWeapon.trueTypeFont = pickupFont;
                labelShoes.trueTypeFont = pickupFont;
                labelStr.trueTypeFont = pickupFont;
                labelDex.trueTypeFont = pickupFont;
                labelInt.trueTypeFont = pickupFont;
                labelEnd.trueTypeFont = pickupFont;
                labelHPPotion.trueTypeFont = pickupFont;
                labelManaPotion.trueTypeFont = pickupFont;

                // Item, potion and both character upgrade panels get the font on their button and
                // caption labels.
                objItemPanel.transform.Find("UpgradeItemLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objItemPanel.transform.Find("AddOptionLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objItemPanel.transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objItemPanel.transform.Find("OptionButton").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objPotionPanel.transform.Find("hpLabel").Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objPotionPanel.transform.Find("manaLabel").Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objCharPanel.transform.Find("strLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objCharPanel.transform.Find("intLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objCharPanel.transform.Find("hpLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objCharPanel.transform.Find("dexLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objChar2Panel.transform.Find("strLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objChar2Panel.transform.Find("intLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objChar2Panel.transform.Find("hpLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objChar2Panel.transform.Find("dexLabel").transform.Find("Button").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objBadEnding.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objBadEnding.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objRealEnding.GetComponent<UILabel>().trueTypeFont = pickupFont;

                // Result screen labels, found by the same names that UpdateResult later uses with
                // GameObject.Find.
                GameObject objTemp1 = objResult.transform.Find("Result").gameObject;
                objTemp1.transform.Find("Title").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Save Kingdom").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Clear Time").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Kill Monster").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Acquired Gold").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Max Kill").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTemp1.transform.Find("Death").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTutorial.transform.Find("Move").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTutorial.transform.Find("Move").Find("Accept").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTutorial.transform.Find("Potion").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTutorial.transform.Find("Shop").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTutorial.transform.Find("Skill").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTutorial.transform.Find("Key").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTutorial.transform.Find("Record").Find("Label").gameObject.GetComponent<UILabel>().trueTypeFont = pickupFont;

                objMainUI.transform.Find("GameOver").Find("MainMenuButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objMainUI.transform.Find("GameOver").Find("RetryButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objMainUI.transform.Find("GameOver").Find("ShopButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objMainUI.transform.Find("BreakTime").Find("MainMenuButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objMainUI.transform.Find("BreakTime").Find("ShopButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objMainUI.transform.Find("BreakTime").Find("KeeponButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objMainUI.transform.Find("SpeedPanel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objGotoMenu.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objGotoMenu.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objGotoMenu.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objGoButton.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objPause.transform.Find("QuitButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objPause.transform.Find("ResumeButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objShop.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objShop.transform.Find("OfferWallButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objCharacterUp.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objCharacterUp.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objCharacterUp.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objItemUp.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objItemUp.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objItemUp.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipAbility.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipAbility.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipPotion.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipPotion.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipPotion.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipAngel.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipAngel.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipAir.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipAir.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipChest.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipChest.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipTooltip.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipShop.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipShop.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objTipDeco.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objTipDeco.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objViral1.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral1.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral1.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objViral2.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral2.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral2.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objViral3.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral3.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral3.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objViral4.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral4.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral4.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objViral5.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral5.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objViral5.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objBuyPotion.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objBuyPotion.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objBuyPotion.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objOptionWindow.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("labelWeather").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("labelMusic").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("labelSound").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("labelVibrate").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("labelButton").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objOptionWindow.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                // The character's speech bubble uses the same font, so PickupDialogue text renders
                // in the device language.
                CharacterManager.Instance.objCharacterDialogue.transform.Find("text").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objRemoveAds.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

                objGameover.transform.Find("FreeGem1").transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objGameover.transform.Find("FreeGem2").transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
                objGameover.transform.Find("FreeGem3").transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		// The free-gem offers on the game-over panel are shown only on Korean devices.
		if(Application.systemLanguage.ToString() != "Korean"){
			objGameover.transform.Find("FreeGem1").gameObject.SetActive(false);
			objGameover.transform.Find("FreeGem2").gameObject.SetActive(false);
			objGameover.transform.Find("FreeGem3").gameObject.SetActive(false);
		}
        }

        /// <summary>
        /// Clears the per-run statistics for a fresh run. saveKingdom is not touched, so the count
        /// of finished runs carries over.
        /// </summary>
        void InitResultData()
        {
                resultData.deathCount = 0;
                resultData.goldAmount = 0;
                resultData.maxKill = 0;
                resultData.killTotal = 0;
                resultData.playTime = 0;
        }

        /// <summary>
        /// Starts from the base values: HP recovery at 50 and every other listed bonus at 0.
        /// ApplyArtfact then raises only the fields of equipped artifacts.
        /// </summary>
        void InitArtifactAbility()
        {
                artifactAbility.hpRecoveRate = 50;
                artifactAbility.criticalRate = 0;
                artifactAbility.meleeAttackRate = 0;
                artifactAbility.skillAttackRate = 0;
                artifactAbility.defenceRate = 0;
                artifactAbility.hpMaxRate = 0;
                artifactAbility.getGoldRate = 0;
                artifactAbility.kockbackRate = 0;
                artifactAbility.manaRecoverRate = 0;
                artifactAbility.manaMaxRate = 0;

                artifactAbility.chanceManaRecover = 0;
                artifactAbility.rateManaRecover = 0;
                artifactAbility.chanceDropGem = 0;
                artifactAbility.chanceAirSkill = 0;
                artifactAbility.chanceAddSkill = 0;
                artifactAbility.numAddSkill = 0;
                artifactAbility.chanceHPRecover = 0;
                artifactAbility.rateHPRecover = 0;
                artifactAbility.chanceManaPotionRecover = 0;
                artifactAbility.chanceCriticalKnockback = 0;
                artifactAbility.rateTreasureReward = 0;
                artifactAbility.chanceExplosion = 0;
        }

        void InitArtifactLevel()
        {
                artifactLevel.NecklaceManaLevel = 0;
                artifactLevel.NecklaceTreasureLevel = 0;
                artifactLevel.JewelProtectectionLevel = 0;
                artifactLevel.SpellBookRecluseLevel = 0;
                artifactLevel.SpellBookDestroyerLevel = 0;
                artifactLevel.RingHealthLevel = 0;
                artifactLevel.RingManaLevel = 0;
                artifactLevel.FeatherGriffonLevel = 0;
                artifactLevel.CandlestickLuckLevel = 0;
                artifactLevel.LampMagicLevel = 0;
        }

        /// <summary>
        /// Writes every result statistic under its own key. LoadResultData reads the same keys.
        /// </summary>
        void SaveResultData()
        {
                EncryptedPlayerPrefs.SetInt("deathCount", resultData.deathCount);
                EncryptedPlayerPrefs.SetLong("goldAmount", resultData.goldAmount);
                EncryptedPlayerPrefs.SetInt("maxKill", resultData.maxKill);
                EncryptedPlayerPrefs.SetInt("killTotal", resultData.killTotal);
                EncryptedPlayerPrefs.SetInt("saveKingdom", resultData.saveKingdom);
                EncryptedPlayerPrefs.SetFloat("playTime", resultData.playTime);
        }

        /// <summary>
        /// The current in-memory values are the defaults, so a missing key leaves a field
        /// unchanged.
        /// </summary>
        void LoadResultData()
        {
                resultData.deathCount = EncryptedPlayerPrefs.GetInt("deathCount", resultData.deathCount);
                resultData.goldAmount = EncryptedPlayerPrefs.GetLong("goldAmount", resultData.goldAmount);
                resultData.maxKill = EncryptedPlayerPrefs.GetInt("maxKill", resultData.maxKill);
                resultData.killTotal = EncryptedPlayerPrefs.GetInt("killTotal", resultData.killTotal);
                resultData.saveKingdom = EncryptedPlayerPrefs.GetInt("saveKingdom", resultData.saveKingdom);
                resultData.playTime = EncryptedPlayerPrefs.GetFloat("playTime", resultData.playTime);
        }

        /// <summary>
        /// Current levels are the defaults, so artifacts never upgraded stay at their initial 0.
        /// </summary>
        void LoadArtifactLevel()
        {
                artifactLevel.NecklaceManaLevel = EncryptedPlayerPrefs.GetInt("NecklaceManaLevel", artifactLevel.NecklaceManaLevel);
                artifactLevel.NecklaceTreasureLevel = EncryptedPlayerPrefs.GetInt("NecklaceTreasureLevel", artifactLevel.NecklaceTreasureLevel);
                artifactLevel.JewelProtectectionLevel = EncryptedPlayerPrefs.GetInt("JewelProtectectionLevel", artifactLevel.JewelProtectectionLevel);
                artifactLevel.SpellBookRecluseLevel = EncryptedPlayerPrefs.GetInt("SpellBookRecluseLevel", artifactLevel.SpellBookRecluseLevel);
                artifactLevel.SpellBookDestroyerLevel = EncryptedPlayerPrefs.GetInt("SpellBookDestroyerLevel", artifactLevel.SpellBookDestroyerLevel);
                artifactLevel.RingHealthLevel = EncryptedPlayerPrefs.GetInt("RingHealthLevel", artifactLevel.RingHealthLevel);
                artifactLevel.RingManaLevel = EncryptedPlayerPrefs.GetInt("RingManaLevel", artifactLevel.RingManaLevel);
                artifactLevel.FeatherGriffonLevel = EncryptedPlayerPrefs.GetInt("FeatherGriffonLevel", artifactLevel.FeatherGriffonLevel);
                artifactLevel.CandlestickLuckLevel = EncryptedPlayerPrefs.GetInt("CandlestickLuckLevel", artifactLevel.CandlestickLuckLevel);
                artifactLevel.LampMagicLevel = EncryptedPlayerPrefs.GetInt("LampMagicLevel", artifactLevel.LampMagicLevel);
        }

        void LoadArtifactAbility()
        {
                artifactAbility.chanceManaRecover = EncryptedPlayerPrefs.GetInt("chanceManaRecover", artifactAbility.chanceManaRecover);
                artifactAbility.rateManaRecover = EncryptedPlayerPrefs.GetInt("rateManaRecover", artifactAbility.rateManaRecover);
                artifactAbility.chanceDropGem = EncryptedPlayerPrefs.GetInt("chanceDropGem", artifactAbility.chanceDropGem);
                artifactAbility.chanceProtect = EncryptedPlayerPrefs.GetInt("chanceProtect", artifactAbility.chanceProtect);
                artifactAbility.chanceAirSkill = EncryptedPlayerPrefs.GetInt("chanceAirSkill", artifactAbility.chanceAirSkill);
                artifactAbility.chanceAddSkill = EncryptedPlayerPrefs.GetInt("chanceAddSkill", artifactAbility.chanceAddSkill);
                artifactAbility.numAddSkill = EncryptedPlayerPrefs.GetInt("numAddSkill", artifactAbility.numAddSkill);
                artifactAbility.chanceHPRecover = EncryptedPlayerPrefs.GetInt("chanceHPRecover", artifactAbility.chanceHPRecover);
                artifactAbility.rateHPRecover = EncryptedPlayerPrefs.GetInt("rateHPRecover", artifactAbility.rateHPRecover);
                artifactAbility.chanceManaPotionRecover = EncryptedPlayerPrefs.GetInt("chanceManaPotionRecover", artifactAbility.chanceManaPotionRecover);
                artifactAbility.chanceCriticalKnockback = EncryptedPlayerPrefs.GetInt("chanceCriticalKnockback", artifactAbility.chanceCriticalKnockback);
                artifactAbility.rateTreasureReward = EncryptedPlayerPrefs.GetInt("rateTreasureReward", artifactAbility.rateTreasureReward);
                artifactAbility.chanceExplosion = EncryptedPlayerPrefs.GetInt("chanceExplosion", artifactAbility.chanceExplosion);
        }

        /// <summary>
        /// The banner is hidden on both true and false, so every scroll start or stop also clears
        /// it.
        /// </summary>
        public void SetScroll(bool temp)
        {
                bScroll = temp;

		if(isAdmob) {
			AdmobManager.Instance.bannerView.Hide();
		}
        }

        /// <summary>
        /// FixedUpdate checks this before any spawning.
        /// </summary>
        public bool IsScroll()
        {
                return bScroll;
        }

        // Pickup Texture Functions
        private void PickupMap()
        {
                // Picks a random map texture and a tile set, and may roll weather, once per scene
                // load.
                GameObject objMap1 = GameObject.Find("Map1");
                // Random.Range with ints excludes the upper bound, so any loaded map index can
                // come up.
                int map_id = UnityEngine.Random.Range(0,mapTexture.Length);
                objMap1.GetComponent<Renderer>().material.mainTexture = mapTexture[map_id] as Texture;

                GameObject objMap2 = GameObject.Find("Map2");
                // The second map object copies the first one's texture, so both show the same map.
                objMap2.GetComponent<Renderer>().material.mainTexture = objMap1.GetComponent<Renderer>().material.mainTexture;
                
                // Only map index 7 turns on the SecretSpot children. Clicking one calls
                // ClickSecretSpot, which grants the sky artifact.
                if(map_id == 7) {
                        objMap1.transform.Find("SecretSpot").gameObject.SetActive(true);
                        objMap2.transform.Find("SecretSpot").gameObject.SetActive(true);
                } else if(map_id == 3) {
                }

                PickupTile();

                // A 20% roll and then a 50% roll give a 10% chance of rain and 10% of snow.
                // weatherState is set even with the weather option off, so OnWeather can show it
                // later.
                if(IsChance(20)) {
                        if(IsChance(50)) {
                                weatherState = 1;
                                if(OptionManager.Instance.GetWeatherOption() == 1) {
                                        GameObject.Find("WeatherPanel").transform.Find("Rainfall").gameObject.SetActive(true);
                                        SoundManager.Instance.PlayAmbient("sfx_se_ambient_rain");
                                }
                        } else {
                                weatherState = 2;
                                if(OptionManager.Instance.GetWeatherOption() == 1) {
                                        GameObject.Find("WeatherPanel").transform.Find("Snowfall").gameObject.SetActive(true);
                                }
                        }
                }
        }

        /// <summary>
        /// Range(1,11) gives 1 to 10, so both land strips get the same sprite, tile1 to tile10.
        /// </summary>
        private void PickupTile()
        {
                UISprite tempSprite1 = GameObject.Find("Land1").GetComponent<UISprite>();
                UISprite tempSprite2 = GameObject.Find("Land2").GetComponent<UISprite>();
                int varNum = UnityEngine.Random.Range(1,11);
                tempSprite1.spriteName = "tile" + varNum.ToString();
                tempSprite2.spriteName = "tile" + varNum.ToString();
        }

        /// <summary>
        /// Spawns at most one decoration or chest at x 800 every time more than 20 units have
        /// passed. Nothing spawns inside the quiet stretch around a bonfire.
        /// </summary>
        void PickupDeco()
        {
                if(bonfireUpdateCount >= 0 && bonfireUpdateCount < 100)
                {
                        return;
                }
                else if((bonfireUpdateCount > bonfireMaxCount - 100) 
                        && (bonfireUpdateCount <= bonfireMaxCount))
                {
                        return;
                }

                decoUpdateCount += updateUnit;

                // Range(0,100) > 80 is true 19% of the time, and the inner > 90 is true 9% of the
                // time. So each roll spawns a chest with about 1.7% chance and a decoration with
                // about 17.3%.
                if(decoUpdateCount > 20) {
                        if(UnityEngine.Random.Range(0,100) > 80) {
                                if(UnityEngine.Random.Range(0,100) > 90) {
                                        // Chests always get chest texture 0 and are reset to
                                        // closed and moving, because a pooled chest may have been
                                        // opened before.
                                        objTempTreasure = treasurePool.pop();
                                        decoPos = objTempTreasure.transform.localPosition;
                                        decoPos.x = 800;
                                        decoPos.y = -155;
                                        decoPos.z = 0;
                                        objTempTreasure.transform.localPosition = decoPos;
                                        objTempTreasure.GetComponent<Renderer>().material.mainTexture = treasureTexture[0] as Texture;
                                        objTempTreasure.GetComponent<TreasureManager>().UpdateSpeed();
                                        objTempTreasure.GetComponent<TreasureManager>().SetIsOpend(false);
                                        objTempTreasure.GetComponent<TreasureManager>().SetState(TreasureManager.TreasureState.MOVE);
                                        objTempTreasure.SetActive(true);

                                        // Counts chests only while the chest artifact is missing,
                                        // so CheckChestArtifact can see the eleventh one.
                                        if(!HaveChestArtifact()) {
                                                countAppearChest++;
                                        }
                                } else {
                                        objTempDeco = decoPool.pop();
                                        decoPos = objTempDeco.transform.localPosition;
                                        decoPos.x = 800;
                                        decoPos.y = -155;
                                        decoPos.z = -1;
                                        objTempDeco.transform.localPosition = decoPos;

                                        // The chosen index goes into SetDecoType, so the
                                        // DecoManager knows which decoration texture it shows.
                                        int number = UnityEngine.Random.Range(0,decoTexture.Length);

                                        objTempDeco.GetComponent<Renderer>().material.mainTexture = decoTexture[number] as Texture;
                                        objTempDeco.GetComponent<DecoManager>().UpdateSpeed();
                                        objTempDeco.GetComponent<DecoManager>().DisableEnter();
                                        objTempDeco.GetComponent<DecoManager>().SetDecoType(number);

                                        objTempDeco.SetActive(true);
                                }
                        }
                        // Reset after every roll, whether anything spawned or not.
                        decoUpdateCount = 0;
                }
        }

        /// <summary>
        /// Runs all monster timers. The level-up counter raises the monster level every 2000 units.
        /// The elite counter spawns one enlarged elite. The regular counter spawns a group whose
        /// size grows with its distance below the current level. The angel counter rolls for an
        /// angel.
        /// </summary>
        void PickupMonster()
        {                
                // Once the boss is out, all spawning stops, including angel rolls.
                if(isBossStage) {
                        return;
                }

                // The same bonfire quiet stretch as in PickupDeco. None of the counters below move
                // during it.
                if(bonfireUpdateCount >= 0 && bonfireUpdateCount < 100)
                {
                        return;
                }
                else if((bonfireUpdateCount > bonfireMaxCount - 100) 
                        && (bonfireUpdateCount <= bonfireMaxCount))
                {
                        return;
                }

                // The regular and angel counters always move. The elite and level-up counters move
                // only in their modes.
                monsterUpdateCount -= updateUnit;
                angelUpdateCount -= updateUnit;

                if(isEliteMode) {
                        monsterEliteCount -= updateUnit;
                }

                if(isLevelupMode) {
                        monsterLevelupCount -= updateUnit;
                }

                // isBossReady stops any further rise. Past MonsterMaxLevel the level is clamped
                // back. For example, in normal mode level 30 becomes 31, is clamped to 30, and
                // CheckReadyBoss sets isBossReady. In endless mode the cap is 63 and
                // CheckReadyBoss fires only at exactly 30, so there the level is just clamped each
                // cycle.
                if(monsterLevelupCount <= 0 && isLevelupMode) {
                        if(!isBossReady) {
                                SetMonsterLevel (GetMonsterLevel() + 1);
                                SaveMonsterLv();    
                        }

                        if(GetMonsterLevel() > MonsterMaxLevel) {
                                SetMonsterLevel(MonsterMaxLevel);
                                SaveMonsterLv();
                                CheckReadyBoss();
                        }

                        monsterLevelupCount = 2000;
                }

                // Elite spawning takes priority. When an elite spawns, the regular group waits for
                // a later fixed step, because the regular branch is an else.
                if(monsterEliteCount <= 500 && isEliteMode) {
                        int number = 0;

                        // Rows are taken from the current level minus 7, but not below 0 (not
                        // below 30 in endless), up to the current level, upper bound excluded.
                        // Level 12 in normal mode picks rows 5 to 11.
                        int level = GetMonsterLevel() - 7;

                        if(level < 0) {
                                level = 0;
                        }

                        if(isEndlessMode && level < 30) {
                                level = 30;
                        }

                        if(isEndlessMode) {
                                number = UnityEngine.Random.Range(level,GetMonsterLevel());
                        } else {
                                if(GetMonsterLevel() < MonsterMaxLevel) {
                                        number = UnityEngine.Random.Range(level,GetMonsterLevel());
                                } else {
                                        // At the normal cap the upper bound drops by one. At level
                                        // 30 rows 23 to 28 are possible, which keeps out row 29,
                                        // the row ClickCallBoss uses.
                                        number = UnityEngine.Random.Range(level,GetMonsterLevel() - 1);
                                }
                        }

                        // Elite rows are capped at 58.
                        if(number >= 59) {
                                number = 58;
                        }

                        // Elites stand a little higher at y -125, use OneHalfSize and SetData mode
                        // 1, and spawn 750 to 949 units right of centre.
                        objTempMonster = monsterPool.pop();
                        monPos = objTempMonster.transform.localPosition;
                        monPos.x = UnityEngine.Random.Range(750, 950);
                        monPos.y = -125f;
                        monPos.z = -2f;
                        objTempMonster.transform.localPosition = monPos;
                        monRotation = objTempMonster.transform.localEulerAngles;
                        monRotation.z = -180;
                        objTempMonster.transform.localEulerAngles = monRotation;

                        objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;

                        objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[number], 1);
                        objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
                        objTempMonster.transform.localScale = OneHalfSize;
                        objTempMonster.SetActive(true);
                        // The HP bar is hidden after activation, so activation cannot turn it back
                        // on.
                        objTempMonster.GetComponent<MonsterManager>().DisableHpBar();

                        monsterEliteCount = 1500;
                } else if(monsterUpdateCount <= 0) {
                        // Regular groups use the same row window as elites, with the full upper
                        // bound at every level.
                        int number = 0;
                        int level = GetMonsterLevel() - 7;

                        if(level < 0) {
                                level = 0;
                        }

                        if(isEndlessMode && level < 30) {
                                level = 30;
                        }

                        number = UnityEngine.Random.Range(level,GetMonsterLevel());

                        // While a live level-60+ monster is on screen, a 90% roll narrows the
                        // window by three rows. Endless level 40 normally gives rows 33 to 39, and
                        // with a dragon mostly 33 to 36.
                        if(IsThereDragon() && IsChance(90)) {
                                number = UnityEngine.Random.Range(level,GetMonsterLevel() - 3);	
                        }

                        // Group size grows with distance below the current level, capped at 7. For
                        // example, level 20 and row 15 give val 5, so 1 to 5 monsters. A row just
                        // below the level comes alone.
                        int val = GetMonsterLevel() - number;
                        if(val > 7) {
                                val = 7;
                        }

                        // Rows above 59 always get val 2, so they come in groups of one or two.
                        if(number > 59) {
                                if(IsChance(80)) {
                                        val = 2;
                                } else {
                                        val = 2;
                                }
                        }


                        // Range with ints excludes the upper bound, so val+1 makes val itself a
                        // possible count.
                        int count = UnityEngine.Random.Range(1,val+1);

                        for(int i = 0; i < count; i++) {
                                objTempMonster = monsterPool.pop();
                                monPos = objTempMonster.transform.localPosition;
                                // The first monster stands at x 750 and each next one is offset by
                                // i times 50 to 99, so the group spreads out to the right.
                                monPos.x = 750 + (UnityEngine.Random.Range(50,100) * i);
                                monPos.y = -155;
                                monPos.z = -2f;
                                objTempMonster.transform.localPosition = monPos;
                                monRotation = objTempMonster.transform.localEulerAngles;
                                monRotation.z = -180;
                                objTempMonster.transform.localEulerAngles = monRotation;

                                objTempMonster.transform.localScale = ObjectSize;
                                objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;
                                // Pooled monsters keep their last scale and velocity, so both are
                                // reset before SetData loads the new row.
                                objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[number], 0);
                                objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();

                                // A Red Dragon is drawn double size and raised to y -90. It starts
                                // the boss stage with the warning, the sound and the boss music,
                                // and isBossStage stops further spawns.
                                if(monsterArray[number].name == "Red Dragon") {
                                        objTempMonster.transform.localScale = DoubleSize;
                                        monPos.y = -90;
                                        objTempMonster.transform.localPosition = monPos;

                                        isBossStage = true;
                                        objWarning.SetActive(true);
                                        SoundManager.Instance.Play_Effect_Sound("sfx_se_boss_appearance_effect_01");

                                        SoundManager.Instance.PlayBGM("sfx_bgm_stage_boss_01", 1.0f);
                                } else if (monsterArray[number].name.Length >= 6 && monsterArray[number].name.Substring(monsterArray[number].name.Length - 6) == "Dragon") {
                                        objTempMonster.transform.localScale = DoubleSize;
                                        monPos.y = -90;
                                        objTempMonster.transform.localPosition = monPos;
                                }

                                // UpdateHpBar runs after SetActive so the bar shows the new row's
                                // HP.
                                objTempMonster.SetActive(true);
                                objTempMonster.GetComponent<MonsterManager>().UpdateHpBar();

                        }
			
                        // The next group comes after 41 to 51 units in 10% of cases, otherwise
                        // after 41 to 322 units.
                        if(IsChance(10)) {
                                monsterUpdateCount = UnityEngine.Random.Range(41f,51f);
                        } else {
                                monsterUpdateCount = UnityEngine.Random.Range(41f,322f);
                        }
                }

                // The angel counter resets every 300 units. Only a 10% roll plays the sound and
                // shows the angel 1.5 s later.
                if(angelUpdateCount <= 0) {
                        angelUpdateCount = 300;
                        if(IsChance(10)) {
                                SoundManager.Instance.Play_Effect_Sound("sfx_se_angel_appear");
                                Invoke("ActiveAngel", 1.5f);
                        }
                }
        }

        /// <summary>
        /// Range(1,5) picks one of the flight patterns angel_pattern_1 to angel_pattern_4.
        /// </summary>
        private void ActiveAngel() {
                objAngel.SetActive(true);
                objAngel.GetComponent<Animation>().Play("angel_pattern_" + UnityEngine.Random.Range(1,5).ToString());
        }

        /// <summary>
        /// The counter falls in every mode, but only endless mode spawns bonfires and resets it. In
        /// normal mode it starts at 2000 and then goes negative, so the quiet stretches happen only
        /// at the start and around 1900 to 2000 units.
        /// </summary>
        public void PickupBonfire()
        {
                bonfireUpdateCount -= updateUnit;

                if(bonfireUpdateCount <= 0 && isEndlessMode) {
                        objTempBonfire = bonfirePool.pop();
                        bonfirePos = objTempBonfire.transform.localPosition;
                        bonfirePos.x = 800;
                        bonfirePos.y = -155;
                        bonfirePos.z = 0;
                        objTempBonfire.transform.localPosition = bonfirePos;
                        objTempBonfire.GetComponent<BonfireManager>().UpdateSpeed();
                        // isPass is cleared because a pooled bonfire may already have been passed.
                        objTempBonfire.GetComponent<BonfireManager>().isPass = false;
                        objTempBonfire.SetActive(true);
                        // The interval widens with level through integer division by 30. Level 31
                        // gives 2000 to 7000 units and level 60 gives 2000 to 10000.
                        bonfireUpdateCount = UnityEngine.Random.Range(2000f,4000f + (GetMonsterLevel()/30) * 3000);

                        // From level 63 the interval becomes 7000 to 20000 units.
                        if(GetMonsterLevel() >= 63) {
                                bonfireUpdateCount = UnityEngine.Random.Range(7000f,20000f);
                        }

                        // The quiet stretch after a bonfire is measured from this new reset value.
                        bonfireMaxCount = bonfireUpdateCount;
                }
        }

        /// <summary>
        /// Fireballs always start from the same point left of centre, and
        /// FireballManager.UpdateSpeed is called before activation.
        /// </summary>
        public void PickupFireball()
        {
                objTempFireball = fireballPool.pop();
                fireballPos = objTempFireball.transform.localPosition;
                fireballPos.x = -130;
                fireballPos.y = -150;
                fireballPos.z = -2;
                objTempFireball.transform.localPosition = fireballPos;
                objTempFireball.GetComponent<FireballManager>().UpdateSpeed();
                objTempFireball.SetActive(true);
        }

        /// <summary>
        /// Drops a food item at pos with a small upward push. Its texture and score come from the
        /// food row that GetFoodID picks.
        /// </summary>
        public void PickupFood(Vector3 pos, int type, int subType = 0)
        {
                FoodProperty food = foodArray[GetFoodID(type, subType)];
                objTempFood = foodPool.pop();
                foodPos = pos;
                foodPos.z = -3;
                objTempFood.transform.localPosition = foodPos;
                objTempFood.GetComponent<Renderer>().material.mainTexture = food.foodTexture;
                objTempFood.GetComponent<FoodManager>().SetScore(food.score);
                objTempFood.GetComponent<FoodManager>().SetState(FoodManager.FoodState.MOVE);
                objTempFood.GetComponent<FoodManager>().UpdateSpeed();
                objTempFood.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Gravity and zero velocity are set again because a pooled food object may have
                // been left in another physics state.
                objTempFood.GetComponent<Rigidbody>().useGravity = true;
                objTempFood.SetActive(true);
                power.x = 0f;
                power.y = 100f;
                objTempFood.GetComponent<Rigidbody>().AddForce(power);
        }

        /// <summary>
        /// Maps a food category to a food id and returns the id minus 3001 as the foodArray index.
        /// Types 1 to 3 pick at random from ten ids each: 3001–3010, 3011–3020, 3021–3030. Type 4
        /// uses 3030+subType with subType capped at 10, and type 5 uses 3040+subType. For example,
        /// type 4 with subType 3 gives id 3033, index 32.
        /// </summary>
        int GetFoodID(int type, int subType)
        {
                int val1 = 0;
                int val2 = 0;
                int val = 0;

                switch(type) {
                case 1:
                        val1 = 3001;
                        val2 = 3010;
                        val = UnityEngine.Random.Range(val1, val2+1);
                        break;
                case 2:
                        val1 = 3011;
                        val2 = 3020;
                        val = UnityEngine.Random.Range(val1, val2+1);
                        break;
                case 3:
                        val1 = 3021;
                        val2 = 3030;
                        val = UnityEngine.Random.Range(val1, val2+1);
                        break;
                case 4:
                        if(subType > 10) {
                                subType = 10;
                        } 
                        val =3030 + subType;
                        break;
                case 5:
                        val = 3040 + subType;
                        break;
                default:
                        break;
                }

                return val - 3001;
        }
        /// <summary>
        /// Shows a floating damage number. A critical hit adds a "CRITICAL" line and the critical
        /// colour. The number flies left above the character and right above anything else, and
        /// returns to the pool after 0.6 s.
        /// </summary>
        public void PickupDamage(int dmg, GameObject tempObj, bool bCritical = false)
        {
                objTempDamage = damagePool.pop();
                if(bCritical) {
			objTempDamage.GetComponent<UILabel>().text = "CRITICAL\n" + dmg.ToString();
			objTempDamage.GetComponent<UILabel>().color = cirticalColor;
		} else {
			objTempDamage.GetComponent<UILabel>().text = dmg.ToString();
			objTempDamage.GetComponent<UILabel>().color = Color.white;
		}
                // The number is placed at the target's local position with z -10, which puts it in
                // front of the world objects.
                temp = tempObj.transform.localPosition;
                temp.z = -10;
                objTempDamage.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempDamage.transform.localPosition = temp;
                objTempDamage.transform.localScale = Size1;
                objTempDamage.SetActive(true);
                if(tempObj.name == "Character") {
                        // Ranges are (min, max) ints, so Range(-10,-30) still gives a leftward
                        // push between -29 and -10.
                        objTempDamage.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-10, -30), UnityEngine.Random.Range(80, 150), 0);
                } else {
                        objTempDamage.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(20, 40), UnityEngine.Random.Range(80, 150), 0);
                }

                StartCoroutine(PushGO(damagePool, objTempDamage, 0.6f));
        }


        /// <summary>
        /// Waits with realtimeSinceStartup so pooled objects still return while Time.timeScale is
        /// 0. It then deactivates the object and pushes it back. The outer loop runs only once
        /// because of the break.
        /// </summary>
        public IEnumerator PushGO(ObjectPool<GameObject> pool, GameObject obj, float waitSecond)
        {
                while(true)
                {
                        float pauseEndTime = Time.realtimeSinceStartup + waitSecond;
                        while (Time.realtimeSinceStartup < pauseEndTime)
                        {    
                                yield return 0;
                        }
                        obj.SetActive(false);
                        pool.push(obj);
                        break;
                }
        }

        /// <summary>
        /// Column c of row r sits at grid[c,r], and the nine fields are read in fixed column order.
        /// The loop stops one row short of GetUpperBound(1), so the grid's last row is never read.
        /// int.Parse throws on a non-numeric cell. Textures come from
        /// texture/monster/&lt;name&gt;_1 and _2, and the name is logged if the first is missing.
        /// </summary>
        private void LoadMonsterData(string[,] grid )
        {
                monsterArray = new MonsterProperty[grid.GetUpperBound(1)];
                int cntField = 0;
                for(int i = 0; i < grid.GetUpperBound(1); i++ ) 
                {
                        cntField = 0;
                        monsterArray[i].id = int.Parse(grid[cntField++,i]);
                        monsterArray[i].name = grid[cntField++,i];
                        monsterArray[i].level = int.Parse(grid[cntField++,i]);
                        monsterArray[i].atk = int.Parse(grid[cntField++,i]);
                        monsterArray[i].p_def = int.Parse(grid[cntField++,i]);
                        monsterArray[i].m_def = int.Parse(grid[cntField++,i]);
                        monsterArray[i].hp = int.Parse(grid[cntField++,i]);
                        monsterArray[i].drop_money = int.Parse(grid[cntField++,i]);
                        monsterArray[i].up_money = int.Parse(grid[cntField++,i]);
                        monsterArray[i].texture1 = (Resources.Load("texture/monster/" + monsterArray[i].name + "_1") as Texture);
                        monsterArray[i].texture2 = (Resources.Load("texture/monster/" + monsterArray[i].name + "_2") as Texture);

                        if(monsterArray[i].texture1 == null)
                        {
                                UnityEngine.Debug.Log(monsterArray[i].name);
                        }
                }
        }

        /// <summary>
        /// Runs once per array lifetime. It returns early when itemArray already exists, which is
        /// what lets FindItem reload it on demand. The texture is loaded by item name.
        /// </summary>
        private void LoadItemData(string[,] grid )
        {
                if(itemArray != null)
                {
                        return;
                }

                itemArray = new ITEM[grid.GetUpperBound(1)];
                int cntField = 0;
                for(int i = 0; i < grid.GetUpperBound(1); i++ ) 
                {
                        cntField = 0;
                        itemArray[i].id = int.Parse(grid[cntField++,i]);
                        itemArray[i].name = grid[cntField++,i];
                        itemArray[i].type = int.Parse(grid[cntField++,i]);
                        itemArray[i].subtype = int.Parse(grid[cntField++,i]);
                        itemArray[i].data1 = int.Parse(grid[cntField++,i]);
                        itemArray[i].data2 = int.Parse(grid[cntField++,i]);
                        itemArray[i].data3 = int.Parse(grid[cntField++,i]);
                        itemArray[i].data4 = int.Parse(grid[cntField++,i]);
                        itemArray[i].data5 = int.Parse(grid[cntField++,i]);
                        itemArray[i].data6 = int.Parse(grid[cntField++,i]);
                        itemArray[i].price = int.Parse(grid[cntField++,i]);
                        itemArray[i].itemTexture = (Resources.Load("texture/item/" + itemArray[i].name) as Texture);
                }

        }

        /// <summary>
        /// Returns early when charArray already exists, so the character rows load once. Nine
        /// integer columns are read per row.
        /// </summary>
        private void LoadCharacterData(string[,] grid )
        {
                if(charArray != null)
                {
                        return;
                }

                charArray = new CharacterProperty[grid.GetUpperBound(1)];
                int cntField = 0;
                for(int i = 0; i < grid.GetUpperBound(1); i++ ) 
                {
                        cntField = 0;
                        charArray[i].level = int.Parse(grid[cntField++,i]);
                        charArray[i].p_atk = int.Parse(grid[cntField++,i]);
                        charArray[i].strMoney = int.Parse(grid[cntField++,i]);
                        charArray[i].speed = int.Parse(grid[cntField++,i]);
                        charArray[i].dexMoney = int.Parse(grid[cntField++,i]);
                        charArray[i].m_atk = int.Parse(grid[cntField++,i]);
                        charArray[i].intMoney = int.Parse(grid[cntField++,i]);
                        charArray[i].hp = int.Parse(grid[cntField++,i]);
                        charArray[i].hpMoney = int.Parse(grid[cntField++,i]);
                }
        }

        /// <summary>
        /// Unlike items and characters, food is rebuilt on every call. The texture comes from
        /// texture/food/&lt;name&gt;.
        /// </summary>
        private void LoadFoodData(string[,] grid )
        {
                foodArray = new FoodProperty[grid.GetUpperBound(1)];
                int cntField = 0;
                for(int i = 0; i < grid.GetUpperBound(1); i++ ) 
                {
                        cntField = 0;
                        foodArray[i].id = int.Parse(grid[cntField++,i]);
                        foodArray[i].name = grid[cntField++,i];
                        foodArray[i].createType = int.Parse(grid[cntField++,i]);
                        foodArray[i].dropType = int.Parse(grid[cntField++,i]);
                        foodArray[i].score = int.Parse(grid[cntField++,i]);
                        foodArray[i].foodTexture = (Resources.Load("texture/food/" + foodArray[i].name) as Texture);
                }
        }

	/// <summary>
	/// Picks Dialogue1 to Dialogue31 at random. When ads are on, 5% of calls return Dialogue99
	/// instead.
	/// </summary>
	public string PickupDialogue()
	{
                int val = UnityEngine.Random.Range(1,32);

                if(isAdmob && IsChance(5)) {
                        return Localization.Get("Dialogue99");
                }

                return Localization.Get("Dialogue" + val.ToString());
    
	}

        private Texture GetMonsterTexture()
        {
                return monsterArray[GetMonsterLevel() - 1].texture1;
        }

        /// <summary>
        /// Scales the amount by the gold bonus, then drops one coin per unit of each decimal digit.
        /// Each coin is worth the place value of its digit. For example, 123 with a 30% bonus
        /// becomes 159: one 100-coin, five 10-coins and nine 1-coins, 15 objects in all.
        /// </summary>
        public void DropCoin(int amount, Vector3 pos)
        {
                float rate = (100 + artifactAbility.getGoldRate) * 0.01f;
                int temp = (int)(amount * rate);

                string value = temp.ToString();
                int digit = value.Length;

                for(int i = 0; i < digit; i++) {
                        // The digit string comes from an int, so parsing fails only on a minus
                        // sign. In that case the inputs are logged and the count stays 0.
                        bool parsed = int.TryParse(value.Substring(i,1), out coin_count[i]);
			if(!parsed) {
				UnityEngine.Debug.Log(amount);
				UnityEngine.Debug.Log(temp);
				UnityEngine.Debug.Log(value);
			}

                        for(int j = 0; j < coin_count[i]; j++) {
                                // Digit i counted from the left has place value 10^(digit-1-i),
                                // which PickupCoin turns into the coin type.
                                PickupCoin(digit-1-i, pos);
                        }
                }
        }

        /// <summary>
        /// Coin type t uses sprite coin_(t+1) and is worth 10^t, so type 0 is worth 1 and type 2 is
        /// worth 100. Each coin gets a random sideways push and an upward push of 100 to 300.
        /// </summary>
        public void PickupCoin(int type, Vector3 pos)
        {
                objTempCoin = coinPool.pop();
                temp = pos;
                temp.z = -3;
                objTempCoin.transform.localPosition = temp;
                objTempCoin.GetComponent<UISprite>().spriteName = "coin_" + (type+1).ToString();
                objTempCoin.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempCoin.GetComponent<Rigidbody>().useGravity = true;
                objTempCoin.GetComponent<CoinManager>().SetCoinAmount((int)Mathf.Pow(10,type));
                objTempCoin.SetActive(true);
                power.x = UnityEngine.Random.Range(-100f, 100f);
                power.y = UnityEngine.Random.Range(100f, 300f);
                objTempCoin.GetComponent<Rigidbody>().AddForce(power);
        }

        /// <summary>
        /// Drops amount gems at pos, one at a time. An amount of 0 or less drops none.
        /// </summary>
        public void DropGem(int amount, Vector3 pos)
        {
                for(int i = 0; i < amount; i++) {
                        PickupGem(pos);
                }
        }

        /// <summary>
        /// Gems, keys, potions and mana potions share this drop pattern: reset velocity, turn on
        /// gravity, activate, then push up with force 100 to 250 and sideways with force -100 to
        /// 100.
        /// </summary>
        public void PickupGem(Vector3 pos)
        {
                objTempGem = gemPool.pop();
                temp = pos;
                temp.z = -3;
                objTempGem.transform.localPosition = temp;
                objTempGem.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempGem.GetComponent<Rigidbody>().useGravity = true;
                objTempGem.SetActive(true);
                power.x = UnityEngine.Random.Range(-100f, 100f);
                power.y = UnityEngine.Random.Range(100f, 250f);
                objTempGem.GetComponent<Rigidbody>().AddForce(power);
        }

        public void PickupKey(Vector3 pos)
        {
                objTempKey = keyPool.pop();
                temp = pos;
                temp.z = -3;
                objTempKey.transform.localPosition = temp;
                objTempKey.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempKey.GetComponent<Rigidbody>().useGravity = true;
                objTempKey.SetActive(true);
                power.x = UnityEngine.Random.Range(-100f, 100f);
                power.y = UnityEngine.Random.Range(100f, 250f);
                objTempKey.GetComponent<Rigidbody>().AddForce(power);
        }

        public void PickupPotion(Vector3 pos)
        {
                objTempPotion = potionPool.pop();
                temp = pos;
                temp.z = -3;
                objTempPotion.transform.localPosition = temp;
                objTempPotion.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempPotion.GetComponent<Rigidbody>().useGravity = true;
                // Init resets the potion's own state before it is shown again.
                objTempPotion.GetComponent<PotionManager>().Init();
                objTempPotion.SetActive(true);
                power.x = UnityEngine.Random.Range(-100f, 100f);
                power.y = UnityEngine.Random.Range(100f, 250f);
                objTempPotion.GetComponent<Rigidbody>().AddForce(power);
        }

        public void PickupManaPotion(Vector3 pos)
        {
                // Uses objTempPotion as its scratch field, the same one PickupPotion uses.
                objTempPotion = manaPotionPool.pop();
                temp = pos;
                temp.z = -3;
                objTempPotion.transform.localPosition = temp;
                objTempPotion.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempPotion.GetComponent<Rigidbody>().useGravity = true;
                objTempPotion.GetComponent<ManaPotionManager>().Init();
                objTempPotion.SetActive(true);
                power.x = UnityEngine.Random.Range(-100f, 100f);
                power.y = UnityEngine.Random.Range(100f, 250f);
                objTempPotion.GetComponent<Rigidbody>().AddForce(power);
        }

        /// <summary>
        /// Shows a used key that floats up briefly and returns to its pool after 0.5 s. Only the
        /// vertical part of the shared force vector is set here.
        /// </summary>
        public void PickupUsedKey(Vector3 pos)
        {
                objTempUsedKey = usedKeyPool.pop();
                temp = pos;
                temp.z = -3;
                objTempUsedKey.transform.localPosition = temp;
                objTempUsedKey.GetComponent<Rigidbody>().velocity = Vector3.zero;

                objTempUsedKey.SetActive(true);
                power.y = 30f;
                objTempUsedKey.GetComponent<Rigidbody>().AddForce(power);

                StartCoroutine(PushGO(usedKeyPool, objTempUsedKey, 0.5f));
        }

        /// <summary>
        /// Shows a pooled text popup at pos for t real seconds. Type 0 is a white notice with a
        /// background and a Korean or picked font. Type 1 is orange and type 2 is red and larger,
        /// both without a background. Type 3 is a green score number that rises faster as it grows.
        /// </summary>
        public void PickupMessage(Vector3 pos, string data, int type = 0, float t = 1.0f)
        {
                objTempMessage = messagePool.pop();
                temp = pos;
                temp.z = -3;
                objTempMessage.transform.localPosition = temp;
                objTempMessage.GetComponent<Rigidbody>().velocity = Vector3.zero;
                objTempMessage.SetActive(true);
                UILabel tempLabel = objTempMessage.transform.Find("Label").GetComponent<UILabel>();
                tempLabel.text = data;
                tempLabel.fontSize = 30;
                objTempMessage.GetComponent<UIPanel>().depth = 7;
                if(type == 0) {
			if(Localization.language == "Korean") {
				tempLabel.trueTypeFont = krFont;
			} else {
				tempLabel.trueTypeFont = pickupFont;
			}
                        tempLabel.color = whiteColor;
                        objTempMessage.transform.Find("background").gameObject.SetActive(true);
                } else if(type == 1) {
                        tempLabel.color = orangeColor;

                        objTempMessage.transform.Find("background").gameObject.SetActive(false);
                } else if(type == 2) {
                        tempLabel.color = redColor;
                        tempLabel.fontSize = 40;
                        objTempMessage.transform.Find("background").gameObject.SetActive(false);
                } else if(type == 3) {
                        // For type 3, data must be an integer string because it is parsed to size
                        // the popup. 12000 gives font 50 and an upward force of 30, 1500 gives 40
                        // and 20, and smaller values keep 30 and 10.
                        int val = 10;
                        tempLabel.depth = 4;
                        objTempMessage.transform.localPosition = temp;
                        if(int.Parse(data) >= 10000) {
                                tempLabel.fontSize = 50;
                                val = 30;
                        } else if(int.Parse(data) >= 1000) {
                                tempLabel.fontSize = 40;
                                val = 20;
                        }

                        tempLabel.color = greenColor;
                        objTempMessage.transform.Find("background").gameObject.SetActive(false);
                        objTempMessage.GetComponent<Rigidbody>().AddForce(Vector3.up * val);
                }

                // The popup returns to the pool after t real seconds, even while the game is
                // paused.
                StartCoroutine(PushGO(messagePool, objTempMessage, t));
        }

        /// <summary>
        /// Adds gold, which may be negative, and updates the label. Only gains count towards
        /// acquired gold, so spending does not raise the result statistic. Gold is written at once
        /// only while the character is dead or the shop is open; otherwise Autosave writes it.
        /// </summary>
        public void AddGold(long amount)
        {
                SetHaveGold (GetHaveGold() + amount);

                if(amount > 0) {
                        AddAcquiredGold(amount);
                }

                // The "#,###" pattern prints nothing for zero, so zero gets its own text. 12345
                // prints as "12,345 G".
                if(GetHaveGold() == 0) {
                        coinLabel.text = "0 G";
                } else {
                        coinLabel.text = string.Format("{0:#,###} G",GetHaveGold());
                }

                // Save
                if(CharacterManager.Instance.GetState() == CharacterManager.CharState.DEAD) {
                        SaveGold();
                }

                if (GetState() == GameState.SHOP) {
                        SaveGold ();
                }
        }

        /// <summary>
        /// Returns true only when money is non-zero and affordable, and then deducts it. A
        /// shortfall shows the NoGold message. A zero price fails silently.
        /// </summary>
        public bool SpendMoney(long money)
        {
                if((GetHaveGold() - money) >= 0 && money != 0) {
                        AddGold (-money);
                        return true;
                } else if(money != 0) {
                        DisplayError(Localization.Get("NoGold"));
                        return false;
                }

                return false;
        }

        /// <summary>
        /// Same test as SpendMoney, but it only checks: nothing is deducted and no message is
        /// shown.
        /// </summary>
        public bool CheckMoney(int money)
        {
                if((GetHaveGold() - money) >= 0 && money != 0) {
                        return true;
                } else if(money != 0) {
                        return false;
                }

                return false;
        }

        /// <summary>
        /// Unlike SpendMoney, an amount of 0 passes here.
        /// </summary>
        public bool SpendGem(int amount)
        {
                if(CharacterManager.Instance.GetGem()-amount >= 0) {
                        CharacterManager.Instance.AddGem(-amount);
                        return true;
                } else {
                        DisplayError(Localization.Get("NoGem"), 1.0f);
                        return false;
                }
        }

        /// <summary>
        /// Fails silently when there are too few keys.
        /// </summary>
        public bool SpendKey(int amount)
        {
                if(CharacterManager.Instance.GetKey()-amount >= 0) {
                        CharacterManager.Instance.AddKey(-amount);
                        return true;
                } else {
                        return false;
                }
        }

        /// <summary>
        /// Monster ids are 1000 plus the row index. A successful purchase enables that monster,
        /// unlocks the next id if that row exists, and raises the monster level by one.
        /// </summary>
        public bool UpMonster(int id)
        {
                if(SpendMoney(monsterArray[id-1000].up_money)) {
                        ShopManager.Instance.EnableMonster(id.ToString());	
                        ShopManager.Instance.DisableUpButton(id.ToString());

                        if(id-1000+1 < monsterArray.Length) {
                                ShopManager.Instance.UnlockMonster((id+1).ToString());
                        }

                        SetMonsterLevel(GetMonsterLevel() + 1);
                        SaveMonsterLv();

                        return true;
                }
                return false;
        }

        /// <summary>
        /// Opening is refused during an artifact pickup and while the game-over or break-time panel
        /// is still animating. Otherwise the shop opens in SHOP state with the banner shown if ads
        /// are on.
        /// </summary>
        public void OpenShop()
	{
		if(GetState() == GameState.GETARTIFACT) {
			return;
		}

		if(objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}

		if(objBreaktime.GetComponent<Animation>().isPlaying) {
			return;
		}
		
		objShop.SetActive (true);
		SetState (GameState.SHOP);

		if(isAdmob) {
			AdmobManager.Instance.bannerView.Show();
		}
		
	}
	
	/// <summary>
	/// Closing returns to BREAKTIME in endless mode and to GAMEOVER otherwise, the panels the shop
	/// is opened from. It shows a pending grade message, hides the pause panel and hides the
	/// banner.
	/// </summary>
	public void CloseShop()
	{
		objShop.SetActive (false);

		if(isEndlessMode) {
			SetState (GameState.BREAKTIME);
		} else {
			SetState (GameState.GAMEOVER);
		}
		
		if(isChangedGrade) {
			isChangedGrade = false;
			GradeChangedMessage();
		}
		
		if(objPause.activeSelf) {
			objPause.SetActive(false);
		}


		if(isAdmob) {
			AdmobManager.Instance.bannerView.Hide();
		}
	}

        /// <summary>
        /// Linear search by id. An unknown id returns a default ITEM with zero fields.
        /// </summary>
        public ITEM	FindItem(int id)
        {
                // Lazy로 돌리는 경우 Reload
                if(itemArray == null) {
                        LoadItemData(CSVReader.SplitCsvGrid(this.itemDB.text));
                }

                for(int i = 0; i < itemArray.Length; i++)
                {
                        if(id == itemArray[i].id)
                        {
                                return itemArray[i];
                        }
                }

                return new ITEM();
        }

	/// <summary>
	/// Runs after a speed change. It tells every active monster, decoration, chest and food under
	/// StagePool to re-read the speed, then refreshes updateUnit for the spawn counters.
	/// GetComponentsInChildren skips inactive pooled objects here.
	/// </summary>
	public void UpdateSpeed() 
	{
		Transform[] objTransforms = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();

		foreach(Transform tr in objTransforms) {
			// Monster
			if(tr.name == "Monster(Clone)") {
				tr.GetComponent<MonsterManager>().UpdateSpeed();
			}
			
			// Deco
			if(tr.name == "Deco(Clone)") {
				tr.GetComponent<DecoManager>().UpdateSpeed();
			}

			// Treasure
			if(tr.name == "Treasure(Clone)") {
				tr.GetComponent<TreasureManager>().UpdateSpeed();
			}

			// Food
			if(tr.name == "Food(Clone)") {
				tr.GetComponent<FoodManager>().UpdateSpeed();
			}
		}
		
		updateUnit = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();
	}

	private void DeactiveAll() {
		Transform[] objTransforms = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		 
		foreach(Transform tr in objTransforms) {
			// Monster
			if(tr.name == "Monster(Clone)") {
				tr.GetComponent<MonsterManager>().DeactiveMonster();
			}
			
			// Deco
			if(tr.name == "Deco(Clone)") {
				tr.GetComponent<DecoManager>().DeactiveDeco();
			}
		}
	}
	
	/// <summary>
	/// Finds the leftmost monster under StagePool, living or dead. It returns the living monsters
	/// within 100 units of it that are left of x 630, plus any decorations within 100 units. The
	/// returned list is the shared objList.
	/// </summary>
	public List<GameObject> GetSkillTargetMonster() {
		GameObject tempObj = null;
		Transform[] objTransforms = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		foreach(Transform tr in objTransforms) {
			if(tr.name == "Monster(Clone)") {
				tempObj = tr.gameObject;
				break;
			}
		}
		
		foreach(Transform tr in objTransforms) {
			if(tr.name == "Monster(Clone)") {
				if(tr.localPosition.x < tempObj.transform.localPosition.x) {
					tempObj = tr.gameObject;
				}
			}
		}
		
		objList.Clear ();
		
		foreach(Transform tr in objTransforms) {
			// Monster
			if(tr.name == "Monster(Clone)" && Vector3.Distance(tr.localPosition,tempObj.transform.localPosition) < 100f
				   && tr.gameObject.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD) {
				if(tr.localPosition.x < 630) {
					objList.Add (tr.gameObject);
				}
			}
			
			if(tempObj == null) {
				break;
			}

			// Deco
			if(tr.name == "Deco(Clone)" && Vector3.Distance(tr.localPosition,tempObj.transform.localPosition) < 100f) {
				objList.Add (tr.gameObject);
			}
		}


		
		return objList;
	}

	/// <summary>
	/// Collects targets within 100 units of objTmp as in GetSkillTargetMonster. A monster at
	/// distance 0, which is objTmp itself, is left out so an explosion does not hit its source
	/// again.
	/// </summary>
	public List<GameObject> GetExplosionTargetMonster(GameObject objTmp) {
		Transform[] objTransforms = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();
		
		objList.Clear ();
		
		foreach(Transform tr in objTransforms) {
			// Monster
			if(tr.name == "Monster(Clone)" && Vector3.Distance(tr.localPosition,objTmp.transform.localPosition) < 100f
				   && tr.gameObject.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD) {
				if(tr.localPosition.x < 630 && Vector3.Distance(tr.localPosition,objTmp.transform.localPosition) != 0) {
					objList.Add (tr.gameObject);
				}
			}
			
			if(objTmp == null) {
				break;
			}
			
			// Deco
			if(tr.name == "Deco(Clone)" && Vector3.Distance(tr.localPosition,objTmp.transform.localPosition) < 100f) {
				objList.Add (tr.gameObject);
			}
		}
		
		
		
		return objList;
	}

        /// <summary>
        /// True while any active, non-dead monster has level 60 or more. PickupMonster uses it to
        /// favour lower rows.
        /// </summary>
        public bool IsThereDragon()
        {
                Transform[] objTransforms = GameObject.Find("StagePool").GetComponentsInChildren<Transform>();

                foreach(Transform tr in objTransforms) {
                        if(tr.name == "Monster(Clone)" && tr.GetComponent<MonsterManager>().GetState() != MonsterManager.MonState.DEAD
                                && tr.GetComponent<MonsterManager>().lv >= 60) {
                                return true;
                        }
                }

                return false;
        }

        private void SaveMonsterLv()
        {
                EncryptedPlayerPrefs.SetInt("monLv", GetMonsterLevel());
        }

        private void SaveGold()
        {
                EncryptedPlayerPrefs.SetLong("gold", GetHaveGold());
        }

        /// <summary>
        /// A stored "GameState" of "new", or no saved state, starts a fresh run. It resets the run
        /// statistics, monster level, items, potions and distance, and saves them. Any other value
        /// continues the saved run with its grade count, score, level and gold. Equipped artifacts
        /// and high score load in both cases.
        /// </summary>
        private void LoadData()
        {
                string temp = EncryptedPlayerPrefs.GetString("GameState", "new");

                LoadResultData();

                InitArtifactAbility();
                LoadCharArtifact();

                // Result data was just loaded, and a fresh run then clears and re-saves it.
                // saveKingdom survives because InitResultData leaves it alone.
                if(temp == "new") {
                        varDistance = 0;
                        DistanceProceed(0);

                        InitResultData();
                        SaveResultData();

                        SaveMonsterLv();

                        if (isEndlessMode) {
                                CharacterManager.Instance.InitEndlessMode();
                        } else {
                                CharacterManager.Instance.ItemInit();
                        }
                        CharacterManager.Instance.SaveItemAll();
                        CharacterManager.Instance.SaveCharacterAll();
                        if(isEndlessMode) {
                                // Endless runs start with three of each potion, stage runs with
                                // one.
                                CharacterManager.Instance.SetHPPotion(3);
                                CharacterManager.Instance.SetManaPotion(3);
                        } else {
                                CharacterManager.Instance.SetHPPotion(1);
                                CharacterManager.Instance.SetManaPotion(1);
                        }
                        // CharacterManager.LoadData runs after the reset values are saved, so it
                        // reads them back.
                        CharacterManager.Instance.LoadData();
                        ProceedLunarNewYearEvent();

                } else {
                        if(isEndlessMode) {
                                ShopManager.Instance.ChangePanelForEndless();
                                // A continued endless run places its first bonfire 2000 to 7000
                                // units ahead.
                                bonfireUpdateCount = UnityEngine.Random.Range(2000f,7000f);
                                bonfireMaxCount = bonfireUpdateCount;
                        }
                        LoadGradeCount();

                        GameContinueGetData();
                }

                LoadHighscore();
        }

	private void SaveData()
	{
		SaveGold ();
		SaveMonsterLv ();
		CharacterManager.Instance.SaveCharacterAll ();
	}

	public void SetState(GameState state) 
	{
		gameState = state;
	}
	
	public GameState GetState() 
	{
		return gameState;    
	}

        /// <summary>
        /// Coins from a chest scale with the current level's drop_money. val = drop_money × 1.5 +
        /// 1, the amount is a random value from val to 2·val, and the treasure bonus is added on
        /// top. For example, drop_money 10 gives val 16, and a roll of 20 with a 20% bonus drops 24
        /// coins. A gem, a potion and a mana potion may also drop.
        /// </summary>
        public void DropTreasure(Vector3 pos)
        {
                PickupUsedKey(pos);

                int val = (int)(monsterArray[GetMonsterLevel()-1].drop_money * 1.5f)+1;
                int temp = UnityEngine.Random.Range(val,val*2+1);
                temp += (int)(temp * (artifactAbility.rateTreasureReward/100.0f));

                DropCoin(temp, pos);

                if(IsChance(30)) {
                        DropGem(1, pos);
                }

                if(IsChance(10)) {
                        PickupPotion(pos);
                }

                if(IsChance(10)) {
                        PickupManaPotion(pos);
                }
        }

        /// <summary>
        /// Range(0,100) gives 0 to 99, so rate is a whole-number percentage. A rate of 100 or more
        /// is always true and 0 or less is never true.
        /// </summary>
        public bool IsChance(int rate, int type = 0)
        {
                if(UnityEngine.Random.Range(0,100) < rate) {
                        return true;
                }

                return false;
        }

        public Texture GetTreasureTexure(int t)
        {
                return treasureTexture[t] as Texture;
        }
        
        /// <summary>
        /// Each call within 0.5 s of the previous one lengthens the burst, and a longer gap resets
        /// it. Three drops 0.2 s apart return 1, 2 and 3.
        /// </summary>
        public int GetDecoDropRate() {
                if(Time.time - timeDrop < 0.5f) {
                        countDecoDrop++;
                } else {
                        countDecoDrop = 1;
                }
                timeDrop = Time.time;

                return countDecoDrop;
        }

        /// <summary>
        /// Like GetDecoDropRate but with a one-second window; this is the kill streak.
        /// </summary>
        public int GetMonsterKillCount() {
                if(Time.time - timeKill < 1f) {
                        killCount++;
                } else {
                        killCount = 1;
                }

                timeKill = Time.time;
                return killCount;
        }

        /// <summary>
        /// One-second hit streak. DisappearHitCount resets it to 0, after which the next hit within
        /// the window counts as 1.
        /// </summary>
        public int GetMonsterHitCount() {
                if(Time.time - timeHit < 1f) {
                        hitCount++;
                } else {
                        hitCount = 1;
                }

                timeHit = Time.time;
                return hitCount;
        }

        /// <summary>
        /// Refused in the shop and while the game-over or break-time panel is animating. Saves
        /// first, maybe shows an interstitial, then DisablePause restores timeScale 1 before the
        /// menu scene loads.
        /// </summary>
        public void GotoMainMenu()
        {
		if(GetState() == GameState.SHOP) {
			return;
		}

		if(objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}
		
		if(objBreaktime.GetComponent<Animation>().isPlaying) {
			return;
		}

                GC.Collect();

                Autosave();

		if(isAdmob) {
			ShowFullBanner();
		}

                DisablePause();
                SoundManager.Instance.StopAmbient();
                Application.LoadLevel("MenuScene");
        }

        /// <summary>
        /// Korean devices prepare the interstitial through the TnkAd plugin. Other devices show the
        /// AdmobManager interstitial and request the next one.
        /// </summary>
        public void ShowFullBanner() {
		if(Application.systemLanguage.ToString() == "Korean") {
			TnkAd.Plugin.Instance.prepareInterstitialAd("gameover_ad", "tnkhandler");
		} else {
			AdmobManager.Instance.interstitial.Show();
			AdmobManager.Instance.RequestInterstitial();
		}
        }

        public void CancelMainMenu()
        {
                objGotoMenu.SetActive(false);
                SetState(GameState.PLAY);
        }

        /// <summary>
        /// Endless mode marks the save as "new" so the reloaded scene starts a fresh run. Stage
        /// mode keeps its progress but clears the score. HP is saved full before the scene reloads.
        /// </summary>
        public void Retry()
        {
		if(objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}


                GC.Collect();

		if(isAdmob) {
			ShowFullBanner();
		}

                SoundManager.Instance.StopAmbient();

                if(isEndlessMode) {
                        EncryptedPlayerPrefs.SetString("GameState", "new");
                } else {
                        SetCurScore(0);
                        SaveScore();
                }

                CharacterManager.Instance.SaveCharacter("curHp", CharacterManager.Instance.GetHPMax());
                Application.LoadLevel("MainScene");
        }

        /// <summary>
        /// Leaves break time unless its panel is animating or the shop is open, resumes play and
        /// the stage music, and shows an interstitial in 50% of cases when ads are on.
        /// </summary>
        public void Keepon()
        {
		if(objBreaktime.GetComponent<Animation>().isPlaying) {
			return;
		}

		if(GetState() == GameState.SHOP) {
			return;
		}

                objBreaktime.SetActive(false);
                SetState(GameState.PLAY);
                CharacterManager.Instance.OnPressGo();
		SoundManager.Instance.PlayBGM("sfx_bgm_stage_01", 1.0f);
		if(isAdmob) {
			if(IsChance(50)) {
				ShowFullBanner();
			}
		}
        }

        // Artifact
        public void InitArtifact()
        {
                // One '0' per artifact 1 to 20. SetArtifact flips characters to '1'.
                artifact = "00000000000000000000";
        }

        public void InitCharArtifact()
        {
                charArtifact[0] = 0;
                charArtifact[1] = 0;
                charArtifact[2] = 0;
        }

        /// <summary>
        /// Applies each equipped artifact, then fills the three icon slots packed to the left.
        /// Empty slots are skipped, so equipped [0,5,9] shows artifact 5 in slot 1 and 9 in slot 2.
        /// The caption is hidden when nothing is equipped.
        /// </summary>
        private void LoadCharArtifact()
        {
                charArtifact[0] = EncryptedPlayerPrefs.GetInt("charArtifact1",0);
                charArtifact[1] = EncryptedPlayerPrefs.GetInt("charArtifact2",0);
                charArtifact[2] = EncryptedPlayerPrefs.GetInt("charArtifact3",0);

                ApplyArtfact(charArtifact[0]);
                ApplyArtfact(charArtifact[1]);
                ApplyArtfact(charArtifact[2]);

                GameObject objTemp = GameObject.Find("Artifact");

                // Slots are cleared first, so a slot that ends up unused shows no leftover
                // texture.
                objTemp.transform.Find("1").GetComponent<UITexture>().mainTexture = null;
                objTemp.transform.Find("2").GetComponent<UITexture>().mainTexture = null;
                objTemp.transform.Find("3").GetComponent<UITexture>().mainTexture = null;

                if(charArtifact[0] == 0 && charArtifact[1] == 0 && charArtifact[2] == 0) {
                        objTemp.transform.Find("Label").gameObject.SetActive(false);
                }

                if(charArtifact[0] != 0) {
                        objTemp.transform.Find("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[0]-1] as Texture;
                }

                if(charArtifact[0] == 0 && charArtifact[1] != 0) {
                        objTemp.transform.Find("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
                }
                if(charArtifact[0] != 0 && charArtifact[1] != 0) {
                        objTemp.transform.Find("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
                }

                if(charArtifact[0] == 0 && charArtifact[1] == 0 && charArtifact[2] != 0) {
                        objTemp.transform.Find("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
                }
                if(charArtifact[0] != 0 && charArtifact[1] == 0 && charArtifact[2] != 0) {
                        objTemp.transform.Find("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
                }
                if(charArtifact[0] != 0 && charArtifact[1] != 0 && charArtifact[2] != 0) {
                        objTemp.transform.Find("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
                        objTemp.transform.Find("3").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
                }

                if(charArtifact[0] == 0 && charArtifact[1] != 0 && charArtifact[2] != 0) {
                        objTemp.transform.Find("1").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[1]-1] as Texture;
                        objTemp.transform.Find("2").GetComponent<UITexture>().mainTexture = artifactTexture[charArtifact[2]-1] as Texture;
                }
        }

        /// <summary>
        /// Artifacts 1 to 10 set a fixed bonus. Artifacts 11 to 20 compute base + (level-1) × step
        /// from their level. At level 3 the mana necklace gives chance 5+4=9 and rate 10+4=14. The
        /// destroyer book adds ceil(level/2) extra skills, 2 at level 3. Index 0, an empty slot,
        /// matches no case.
        /// </summary>
        private void ApplyArtfact(int index)
        {
                switch(index)
                {
                        case 1:
                                artifactAbility.criticalRate = 20;
                                break;
                        case 2:
                                artifactAbility.hpRecoveRate = 100;
                                break;
                        case 3:
                                artifactAbility.meleeAttackRate = 30;
                                break;
                        case 4:
                                artifactAbility.skillAttackRate = 30;
                                break;
                        case 5:
                                artifactAbility.defenceRate = 30;
                                break;
                        case 6:
                                artifactAbility.hpMaxRate = 30;
                                break;
                        case 7:
                                artifactAbility.getGoldRate = 30;
                                break;
                        case 8:
                                artifactAbility.kockbackRate = 20;
                                break;
                        case 9:
                                artifactAbility.manaRecoverRate = 30;
                                break;
                        case 10:
                                artifactAbility.manaMaxRate = 30;
                                break;
                        case 11:
                                artifactAbility.chanceManaRecover = 5 + (artifactLevel.NecklaceManaLevel - 1) * 2;
                                artifactAbility.rateManaRecover = 10 + (artifactLevel.NecklaceManaLevel - 1) * 2;
                                break;
                        case 12:
                                artifactAbility.chanceDropGem = 10 + (artifactLevel.NecklaceTreasureLevel - 1) * 3;
                                break;
                        case 13:
                                artifactAbility.chanceProtect = 5 + (artifactLevel.JewelProtectectionLevel - 1) * 2;
                                break;
                        case 14:
                                artifactAbility.chanceAirSkill = 10 + (artifactLevel.SpellBookRecluseLevel - 1) * 2;
                                break;
                        case 15:
                                artifactAbility.chanceAddSkill = 10 + (artifactLevel.SpellBookDestroyerLevel - 1) * 2;
                                artifactAbility.numAddSkill = Mathf.CeilToInt(artifactLevel.SpellBookDestroyerLevel * 0.5f);
                                break;
                        case 16:
                                artifactAbility.chanceHPRecover = 5 + (artifactLevel.RingHealthLevel - 1) * 2;
                                artifactAbility.rateHPRecover = 10 + (artifactLevel.RingHealthLevel - 1) * 2;
                                break;
                        case 17:
                                artifactAbility.chanceManaPotionRecover = 10 + (artifactLevel.RingManaLevel - 1) * 3;
                                break;
                        case 18:
                                artifactAbility.chanceCriticalKnockback = 20 + (artifactLevel.FeatherGriffonLevel - 1) * 4;
                                break;
                        case 19:
                                artifactAbility.rateTreasureReward = 20 + (artifactLevel.CandlestickLuckLevel - 1) * 4;
                                break;
                        case 20:
                                artifactAbility.chanceExplosion = 15 + (artifactLevel.LampMagicLevel - 1) * 2;
                                break;
                }
        }

        // Artifact ///////////////////////////////////////
        public void SetArtifact(int num)
        {
                string temp = artifact.Remove(num-1, 1);
                temp = temp.Insert(num-1, "1");
    
                artifact = temp;
                EncryptedPlayerPrefs.SetString ("artifact",artifact);
        }

        /// <summary>
        /// Raises one artifact's level, capped at 10. Each uncapped level is saved. A message is
        /// scheduled for every level after the first, or the max-level message once the cap was
        /// already reached. All equipped artifacts are then re-applied so the new level takes
        /// effect at once.
        /// </summary>
        public void UpgradeArtifact(int num)
        {
                switch(num)
                {
                        case 11:
                                artifactLevel.NecklaceManaLevel++;
                                // At the cap the level returns to 10 and nothing new is saved,
                                // since 10 was already stored.
                                if(artifactLevel.NecklaceManaLevel > 10) {
                                        artifactLevel.NecklaceManaLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("NecklaceManaLevel", artifactLevel.NecklaceManaLevel);
                                        if(artifactLevel.NecklaceManaLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 12:
                                artifactLevel.NecklaceTreasureLevel++;
                                if(artifactLevel.NecklaceTreasureLevel > 10) {
                                        artifactLevel.NecklaceTreasureLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("NecklaceTreasureLevel", artifactLevel.NecklaceTreasureLevel);
                                        if(artifactLevel.NecklaceTreasureLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 13:
                                artifactLevel.JewelProtectectionLevel++;
                                if(artifactLevel.JewelProtectectionLevel > 10) {
                                        artifactLevel.JewelProtectectionLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("JewelProtectectionLevel", artifactLevel.JewelProtectectionLevel);
                                        if(artifactLevel.JewelProtectectionLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 14:
                                artifactLevel.SpellBookRecluseLevel++;
                                if(artifactLevel.SpellBookRecluseLevel > 10) {
                                        artifactLevel.SpellBookRecluseLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("SpellBookRecluseLevel", artifactLevel.SpellBookRecluseLevel);
                                        if(artifactLevel.SpellBookRecluseLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 15:
                                artifactLevel.SpellBookDestroyerLevel++;
                                if(artifactLevel.SpellBookDestroyerLevel > 10) {
                                        artifactLevel.SpellBookDestroyerLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("SpellBookDestroyerLevel", artifactLevel.SpellBookDestroyerLevel);
                                        if(artifactLevel.SpellBookDestroyerLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 16:
                                artifactLevel.RingHealthLevel++;
                                if(artifactLevel.RingHealthLevel > 10) {
                                        artifactLevel.RingHealthLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("RingHealthLevel", artifactLevel.RingHealthLevel);
                                        if(artifactLevel.RingHealthLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 17:
                                artifactLevel.RingManaLevel++;
                                if(artifactLevel.RingManaLevel > 10) {
                                        artifactLevel.RingManaLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("RingManaLevel", artifactLevel.RingManaLevel);
                                        if(artifactLevel.RingManaLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 18:
                                artifactLevel.FeatherGriffonLevel++;
                                if(artifactLevel.FeatherGriffonLevel > 10) {
                                        artifactLevel.FeatherGriffonLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("FeatherGriffonLevel", artifactLevel.FeatherGriffonLevel);
                                        if(artifactLevel.FeatherGriffonLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 19:
                                artifactLevel.CandlestickLuckLevel++;
                                if(artifactLevel.CandlestickLuckLevel > 10) {
                                        artifactLevel.CandlestickLuckLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("CandlestickLuckLevel", artifactLevel.CandlestickLuckLevel);
                                        if(artifactLevel.CandlestickLuckLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.5f);    
                                        }
                                }
                                break;
                        case 20:
                                artifactLevel.LampMagicLevel++;
                                if(artifactLevel.LampMagicLevel > 10) {
                                        artifactLevel.LampMagicLevel = 10;
                                        Invoke("DisplayArtifactMessageForMaxLevel", 5.5f);
                                } else {
                                        EncryptedPlayerPrefs.SetInt("LampMagicLevel", artifactLevel.LampMagicLevel);
                                        if(artifactLevel.LampMagicLevel > 1) {
                                                Invoke("DisplayArtifactMessageForUpgrade", 5.0f);
                                        }
                                }
                                break;
                }

                // Re-applying only rewrites the fields of equipped artifacts; other fields keep
                // their earlier values.
                ApplyArtfact(charArtifact[0]);
                ApplyArtfact(charArtifact[1]);
                ApplyArtfact(charArtifact[2]);
                CharacterManager.Instance.ApplyData();
                SocialManager.Instance.UnlockProgressArtifactMasterAchievement();
        }

        private bool IsArftifactMaxLevel(int num)
        {
                switch(num)
                {
                        case 11:
                                if(artifactLevel.NecklaceManaLevel == 10) {
                                        return true;
                                }
                                break;
                        case 12:
                                if(artifactLevel.NecklaceTreasureLevel == 10) {
                                        return true;
                                }
                                break;
                        case 13:
                                if(artifactLevel.JewelProtectectionLevel == 10) {
                                        return true;
                                }
                                break;
                        case 14:
                                if(artifactLevel.SpellBookRecluseLevel == 10) {
                                        return true;
                                }
                                break;
                        case 15:
                                if(artifactLevel.SpellBookDestroyerLevel == 10) {
                                        return true;
                                }
                                break;
                        case 16:
                                if(artifactLevel.RingHealthLevel == 10) {
                                        return true;
                                }
                                break;
                        case 17:
                                if(artifactLevel.RingManaLevel == 10) {
                                        return true;
                                }
                                break;
                        case 18:
                                if(artifactLevel.FeatherGriffonLevel == 10) {
                                        return true;
                                }
                                break;
                        case 19:
                                if(artifactLevel.CandlestickLuckLevel == 10) {
                                        return true;
                                }
                                break;
                        case 20:
                                if(artifactLevel.LampMagicLevel == 10) {
                                        return true;
                                }
                                break;
                }

                return false;
        }

        /// <summary>
        /// Every level is capped at 10, so a sum of 100 means all ten endless artifacts are at max.
        /// </summary>
        public bool IsAllArifactMaxLevel()
        {
                int val = artifactLevel.CandlestickLuckLevel 
                        + artifactLevel.FeatherGriffonLevel
                        + artifactLevel.JewelProtectectionLevel
                        + artifactLevel.LampMagicLevel
                        + artifactLevel.NecklaceManaLevel
                        + artifactLevel.NecklaceTreasureLevel
                        + artifactLevel.RingHealthLevel
                        + artifactLevel.RingManaLevel
                        + artifactLevel.SpellBookDestroyerLevel
                        + artifactLevel.SpellBookRecluseLevel;
                if(val == 100) {
                        return true;
                } else {
                        return false;
                }
        }

        private void DisplayArtifactMessageForUpgrade()
        {
                DisplayError(Localization.Get("UpgradeArtifactMsg"), 2f);
        }

        private void DisplayArtifactMessageForMaxLevel()
        {
                DisplayError(Localization.Get("NoMoreUpgradeArtifact"),2f);
        }

        /// <summary>
        /// num is 1-based and must be 1 to 20. The returned digit is 1 for owned and 0 for not
        /// owned.
        /// </summary>
        public int GetArtifactState(int num)
        {
                return int.Parse(artifact.Substring(num-1,1));
        }

        /// <summary>
        /// Counts owned artifacts among the first cnt. The default 10 covers the normal artifacts,
        /// and 20 also counts the endless ones.
        /// </summary>
        public int GetArtifactCount(int cnt = 10)
        {
                int val = 0;

                for(int i = 0; i < cnt; i++) {
                        if(GetArtifactState(i+1) == 1) {
                                val++;
                        }
                }

                return val;
        }

	/// <summary>
	/// Raised by EndGame after each dragon-artifact grant and saved at once.
	/// </summary>
	public void IncreaseDragonArtifact() {
		countDragonArtifact++;
		EncryptedPlayerPrefs.SetInt("countDragonArtifact", countDragonArtifact);
	}
	
	// DragonArtifact
	private void LoadDragonArtifactCount() {
		countDragonArtifact = EncryptedPlayerPrefs.GetInt("countDragonArtifact",countDragonArtifact);
	}
	
	public int GetDragonArtifactCount() {
		return countDragonArtifact;
	}

        /// <summary>
        /// A stored string of only 10 characters is padded to 20 so artifacts 11 to 20 read as not
        /// owned. Levels load here, before LoadData applies the equipped artifacts.
        /// </summary>
        private void LoadArtifact()
        {
                artifact = EncryptedPlayerPrefs.GetString("artifact",artifact);

		if(artifact.Length == 10) {
			artifact += "0000000000";
		}
            
		LoadArtifactLevel ();

                // The collection achievement is reported when at least ten of all twenty artifacts
                // are owned.
                if(GetArtifactCount(20) >= 10)
                {
                        SocialManager.Instance.UnlockProgressArtifactAchievements(GetArtifactCount(20));
                }

		SocialManager.Instance.UnlockProgressArtifactMasterAchievement ();
        }

	// Boss
	private void ReadyCallBoss() 
	{
		objBossButton.SetActive(true);
		Vector3 temp = transform.localPosition;
		temp.Set(0,0,0);
		PickupMessage(temp, Localization.Get("End1"), 0, 3f);
		Invoke ("SecondMessage", 3);
	}
	
	private void SecondMessage() 
	{
		Vector3 temp = transform.localPosition;
		temp.Set(0,0,0);
		PickupMessage(temp, Localization.Get("End2"), 0, 3f);
	}

        /// <summary>
        /// Summons the boss from row 29 at double size at x 500. It sets the boss stage so regular
        /// spawning stops, plays a heal effect that returns to its pool after 1.1 s, starts the
        /// boss music and shakes the camera.
        /// </summary>
        public void ClickCallBoss() {
                isBossStage = true;
                objBossButton.SetActive(false);
                objTempMonster = monsterPool.pop();
                monPos = objTempMonster.transform.localPosition;
                monPos.x = 500f;
                monPos.y = -90f;
                monPos.z = -2f;
                objTempMonster.transform.localPosition = monPos;
                monRotation = objTempMonster.transform.localEulerAngles;
                monRotation.z = -180;
                objTempMonster.transform.localEulerAngles = monRotation;

                objTempMonster.GetComponent<Rigidbody>().velocity = Vector3.zero;

                objTempMonster.GetComponent<MonsterManager>().SetData(monsterArray[29], 0);
                objTempMonster.GetComponent<MonsterManager>().UpdateSpeed();
                objTempMonster.transform.localScale = DoubleSize;
                objTempMonster.SetActive(true);

                GameObject fx = FxManager.Instance.Play_Fx("FX_Heal", objTempMonster.transform.localPosition);
                Vector3 temp = objTempMonster.transform.localPosition;
                temp.z = -5;
                fx.transform.localPosition = temp;
                StartCoroutine(FxManager.Instance.PushGO("FX_Heal",fx, 1.1f));


                SoundManager.Instance.PlayBGM("sfx_bgm_stage_boss_01", 1.0f);

                Shake(0.2f, 0.005f);
        }

        /// <summary>
        /// t is the starting shake radius and d how much it shrinks each frame.
        /// </summary>
        public void Shake(float t = 0.2f, float d = 0.02f) {
                shake_intensity=t;
                shake_decay = d;   
        }

        /// <summary>
        /// Shows text as a centred type 0 popup for the given seconds.
        /// </summary>
        public void DisplayError(string data, float time = 1f) {
                temp.Set(0,0,0);
                PickupMessage(temp,data,0,time);
        }

        /// <summary>
        /// A shorter slow is ignored while a longer one is still running. Otherwise the game runs
        /// at half speed for time seconds of scaled time.
        /// </summary>
        public void TimeSlow(float time)
        {
                if(timeTerm > time)
                {
                        return;
                }

                isTimeSlow = true;
                Time.timeScale = 0.5f;
                timeTerm = time;
        }

        /// <summary>
        /// Ending sequence. After waitSecond it may grant a dragon artifact. It marks the save as
        /// fresh, stops autosave, resets run data, counts a saved kingdom and plays the clear
        /// sound. Eight seconds later it shows the good ending when all ten normal artifacts are
        /// owned, otherwise the bad ending with a hint.
        /// </summary>
        public IEnumerator EndGame(float waitSecond)
        {
		yield return new WaitForSeconds(waitSecond);
		
                // Ending bonus artifacts are limited to four per save.
                if(GetDragonArtifactCount() < 4) {
                        GetArtifact();
			IncreaseDragonArtifact();
		}
		
		// The next launch starts a fresh run.
		EncryptedPlayerPrefs.SetString("GameState", "new");
		
		// Autosave is stopped before EndingSetData so a later autosave cannot write the finished
		// run's distance or score over the reset values.
		CancelInvoke("Autosave");
		
		EndingSetData ();
                AddSaveKingdom();

		SoundManager.Instance.StopBGM();
		SoundManager.Instance.Play_Effect_Sound("sfx_bgm_stage_clear_01");
		
		yield return new WaitForSeconds(8.0f);
		if(GetArtifactCount(10) >= 10) {
			isBadEnding = false;
		}
		
		if(!isBadEnding){
			objBadEnding.SetActive(false);
			objRealEnding.SetActive(true);
			objPrincess.SetActive(true);
			
                        SoundManager.Instance.PlayBGM("sfx_bgm_good_ending_01", 1.0f);
			
                        SocialManager.Instance.UnlockProgressPrincessAchievement();
		} else {
			objEnding.SetActive(true);
			objEnding.GetComponent<Animation>().Play();
			
			Invoke ("EnableEndingTouch", 1f);
			
                        // Range(1,8) gives 1 to 7. Hints 1 to 6 replace the label text, and 7
                        // leaves the label as it is.
                        int randomHint = UnityEngine.Random.Range(1,8);

                        if( randomHint != 7) {
                                objBadEnding.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("Hint"+randomHint);
                        }
		} 
		
		objMainUI.SetActive(false);
        }

        
        /// <summary>
        /// Invoked one second after the bad ending starts, so a quick tap cannot skip it.
        /// </summary>
        private void EnableEndingTouch() {
                isCanEndingTouch = true;
        }

        // Grade
        public void AddGradeCount()
        {
                // Saved at once. UpdateGrade may mark a new title for CloseShop to announce.
                GradeCount++;
                EncryptedPlayerPrefs.SetInt("gradeCount", GradeCount);
                UpdateGrade();
        }

        public int GetGradeCount()
        {
                return GradeCount;
        }

        private void LoadGradeCount()
        {
                GradeCount = EncryptedPlayerPrefs.GetInt("gradeCount", GradeCount);
        }

        private string GetGrade()
        {
                string val = Localization.Get("Grade1");

                        
                if(GradeCount >= 10 && GradeCount < 20) {
                        val = Localization.Get("Grade2");
                } else if(GradeCount >= 20 && GradeCount < 30) {
                        val = Localization.Get("Grade3");
                } else if(GradeCount >= 30 && GradeCount < 45) {
                        val = Localization.Get("Grade4");
                } else if(GradeCount >= 45 && GradeCount < 60) {
                        val = Localization.Get("Grade5");
                } else if(GradeCount >= 60 && GradeCount < 80) {
                        val = Localization.Get("Grade6");
                } else if(GradeCount >= 80 && GradeCount < 103) {
                        val = Localization.Get("Grade7");
                } else if(GradeCount >= 103) {
                        val = Localization.Get("Grade8");
                }

                return val;
        }
        
        /// <summary>
        /// The title changes only when the count exactly equals one of the thresholds, so each
        /// threshold triggers once as the count passes it.
        /// </summary>
        private void UpdateGrade()
        {
                switch(GradeCount)
                {
                        case 10:
                                Grade = Localization.Get("Grade2");
                                isChangedGrade = true;
                                break;
                        case 20:
                                Grade = Localization.Get("Grade3");
                                isChangedGrade = true;
                                break;
                        case 30:
                                Grade = Localization.Get("Grade4");
                                isChangedGrade = true;
                                break;
                        case 45:
                                Grade = Localization.Get("Grade5");
                                isChangedGrade = true;
                                break;
                        case 60:
                                Grade = Localization.Get("Grade6");
                                isChangedGrade = true;
                                break;
                        case 80:
                                Grade = Localization.Get("Grade7");
                                isChangedGrade = true;
                                break;
                        case 103:
                                Grade = Localization.Get("Grade8");
                                isChangedGrade = true;
                                break;
                }
		
                DisplayGrade();
        }

        private void DisplayGrade()
        {
        }

        private void GradeChangedMessage()
        {
                DisplayError(Grade, 2f);
        }

        // Score
        public void AddScore(int score, Vector3 pos)
        {
                SetCurScore(GetCurScore() + score);
                if(GetCurScore() > GetHighscore()) {
                        SetHighscore(GetCurScore());
                }

                UpdateScore();

                PickupMessage(pos, score.ToString(), 3, 1.0f);
        }

        private void SaveScore()
        {
                EncryptedPlayerPrefs.SetInt("curscore", GetCurScore());
        }

        private void UpdateScore()
        {
                labelScore.text = GetCurScore().ToString();
        }

        /// <summary>
        /// Goes through SetHighscore so the checksum matches the loaded value.
        /// </summary>
        private void LoadHighscore()
        {
                SetHighscore(EncryptedPlayerPrefs.GetInt("highscore", highScore));
        }

        private void LoadCurScore()
        {
                // Also goes through the setter so the checksum matches before UpdateScore reads
                // the score.
                SetCurScore(EncryptedPlayerPrefs.GetInt("curscore", curScore));
                UpdateScore();
        }

        /// <summary>
        /// Toggles the renderer off and on every term seconds until waitTime has passed. The time
        /// is checked only at the start of each off-on cycle, so blinking can run up to one cycle
        /// past waitTime. It always finishes with the renderer on.
        /// </summary>
        public IEnumerator BlinkEffect(GameObject obj, float waitTime, float term) 
        {

                float endTime = Time.time + waitTime;

                while(Time.time < endTime) {
                        obj.GetComponent<Renderer>().enabled = false;
                        yield return new WaitForSeconds(term);

                        obj.GetComponent<Renderer>().enabled = true;
                        yield return new WaitForSeconds(term);
                }
        }

	/// <summary>
	/// Each tap moves the bad ending forward one screen: from the ending to the results (only once
	/// the touch delay has passed), then to the credits, then to the menu.
	/// </summary>
	public void OnClick() {
		if(objEnding.activeSelf == true && isCanEndingTouch == true) {
			objEnding.SetActive(false);
			objResult.SetActive(true);
			UpdateResult();
		} else if(objResult.activeSelf == true) {
			objResult.SetActive(false);
			objCredit.SetActive(true);
		} else if(objCredit.activeSelf == true) {
			Application.LoadLevel("MenuScene");
		}
	}

	/// <summary>
	/// Fills the result labels from resultData, then saves the clear time in milliseconds and posts
	/// it to the leaderboard.
	/// </summary>
	public void UpdateResult() {
		GameObject.Find("Acquired Gold").GetComponent<UILabel>().text = Localization.Get("AcquiredGold") + " " + resultData.goldAmount.ToString();
		GameObject.Find("Clear Time").GetComponent<UILabel>().text = Localization.Get("ClearTime") + " " + GetSringClearTime(resultData.playTime);
		GameObject.Find("Save Kingdom").GetComponent<UILabel>().text = Localization.Get("SaveKingdom") + " " + resultData.saveKingdom.ToString();
		GameObject.Find("Death").GetComponent<UILabel>().text = Localization.Get("Death") + " " + resultData.deathCount.ToString();
		GameObject.Find("Kill Monster").GetComponent<UILabel>().text = Localization.Get("KillMonster") + " " + resultData.killTotal.ToString();
		GameObject.Find("Max Kill").GetComponent<UILabel>().text = Localization.Get("MaxKill") + " " + resultData.maxKill.ToString();

                clearTime = GetIntClearTime(resultData.playTime);

                SocialManager.Instance.PostToLeaderboardCleartime(clearTime);

                EncryptedPlayerPrefs.SetInt("clearTime", clearTime);
	}

	/// <summary>
	/// Formats seconds as hours:minutes:seconds, so 3725.4 becomes "01:02:05". TimeSpan.Hours stays
	/// between 0 and 23, so whole days do not show.
	/// </summary>
	private string GetSringClearTime(float data) {
		TimeSpan ts = TimeSpan.FromSeconds(data);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
	}

	/// <summary>
	/// Seconds to whole milliseconds, so 3725.4 becomes 3725400.
	/// </summary>
	private int GetIntClearTime(float data) {
		return (int)TimeSpan.FromSeconds(data).TotalMilliseconds;
	}

	public void AddAcquiredGold(long gold) {
		resultData.goldAmount += gold;
	}

	private void SaveAcquiredGold() {
		EncryptedPlayerPrefs.SetLong("goldAmount", resultData.goldAmount);
	}

	/// <summary>
	/// Saved at once and reported to the achievement service.
	/// </summary>
	public void AddSaveKingdom() {
		resultData.saveKingdom++;
		EncryptedPlayerPrefs.SetInt("saveKingdom", resultData.saveKingdom);

                SocialManager.Instance.UnlockProgressBeginningAchievement ();
	}

	/// <summary>
	/// Saved at once. From 100 deaths on, each death reports the matching achievement.
	/// </summary>
	public void AddDeath() {
		resultData.deathCount++;
		EncryptedPlayerPrefs.SetInt("deathCount", resultData.deathCount);

		if(resultData.deathCount >= 100) {
			SocialManager.Instance.UnlockProgressNotAfraidAchievement();
		}
	}

	public void AddKillMonster() {
		resultData.killTotal++;
		EncryptedPlayerPrefs.SetInt("killTotal", resultData.killTotal);
	}

	public void SetMaxKill(int count) {
		resultData.maxKill = count;
		EncryptedPlayerPrefs.SetInt("maxKill", resultData.maxKill);
	}

	public int GetMaxKill() {
		return resultData.maxKill;
	}

        /// <summary>
        /// Reads the field directly, so the boss becomes ready only when the level is exactly 30.
        /// </summary>
        private void CheckReadyBoss()
        {
                if(MonsterLevel == 30) {
                        isBossReady = true;
                }
        }

        /// <summary>
        /// The decoration artifact is granted on the tenth decoration destroyed, and only if at
        /// least one normal artifact is already owned.
        /// </summary>
        public void IncreaseDestroyDeco()
        {
                countDestoryDeco++;
                if(countDestoryDeco == 10) {
                        if(GetArtifactCount(10) == 0) {
                                return;
                        }
                        
                        bHaveDecoArtifact = true;
                        EncryptedPlayerPrefs.SetInt("HaveDecoArtifact",1);
                        GetArtifact();
                }
        }

        public void InitDestroyDeco()
        {
                countDestoryDeco = 0;
        }

        public bool HaveDecoArtifact()
        {
                return bHaveDecoArtifact;
        }

        /// <summary>
        /// Like the other special-artifact setters: it does nothing until one normal artifact is
        /// owned, then marks the find as saved and grants a random normal artifact.
        /// </summary>
        public void SetDeathArtifact()
        {
                if(GetArtifactCount(10) == 0) {
                        return;
                }

                bHaveDeathArtifact = true;
                EncryptedPlayerPrefs.SetInt("HaveDeathArtifact",1);
                GetArtifact();
        }

        public bool HaveDeathArtifact()
        {
                return bHaveDeathArtifact;
        }

        /// <summary>
        /// Grants only when exactly 11 chests have appeared and the first-chest flag is still set.
        /// </summary>
        public void CheckChestArtifact()
        {
                if(countAppearChest == 11 && bFirstOpenChest) {
                        if(GetArtifactCount(10) == 0) {
                                return;
                        }

                        bHaveChestArtifact = true;
                        EncryptedPlayerPrefs.SetInt("HaveChestArtifact",1);
                        GetArtifact();    
                }
        }

        public void DisableFirstOpenChest()
        {
                bFirstOpenChest = false;
        }

        public bool HaveChestArtifact()
        {
                return bHaveChestArtifact;
        }

        public void CheckPotionArtifact()
        {
                if(GetArtifactCount(10) == 0) {
                        return;
                }

                bHavePotionArtifact = true;
                EncryptedPlayerPrefs.SetInt("HavePotionArtifact",1);
                GetArtifact();    
        }

        public bool HavePotionArtifact()
        {
                return bHavePotionArtifact;
        }

        public void SetTechicArtifact()
        {
                if(GetArtifactCount(10) == 0) {
                        return;
                }

                bHaveTechnicArtifact = true;
                EncryptedPlayerPrefs.SetInt("HaveTechnicArtifact",1);
                GetArtifact();
        }

        public bool HaveTechnicArtifact()
        {
                return bHaveTechnicArtifact;
        }

        /// <summary>
        /// Clicking the secret spot grants the sky artifact only if it has not been found yet.
        /// </summary>
        public void ClickSecretSpot()
        {
                if(!HaveSkyArtifact()) {
                        SetSkyArtifact();
                }
        }

        public void SetSkyArtifact()
        {
                if(GetArtifactCount(10) == 0) {
                        return;
                }

                bHaveSkyArtifact = true;
                EncryptedPlayerPrefs.SetInt("HaveSkyArtifact",1);
                GetArtifact();
        }

        public bool HaveSkyArtifact()
        {
                return bHaveSkyArtifact;
        }

        /// <summary>
        /// Grants a random missing normal artifact (1 to 10). The loop ends because fewer than ten
        /// are owned. With all ten owned it only reports the achievement.
        /// </summary>
        public void GetArtifact()
        {
                if(GetArtifactCount(10) >= 10)
                {
                        UnityEngine.Debug.Log("Full Normal Artifact!!");
                        SocialManager.Instance.UnlockProgressArtifactAchievements(GetArtifactCount(10));
                        return;
                }

                while(true)
                {
                        int temp = UnityEngine.Random.Range(1,11);
                        if(GetArtifactState(temp) == 0) {
                                SetArtifact (temp);
                                FindArtifactMessage();
                                GetArtifactEffect(temp);
                                break;
                        }
                }
        }

        /// <summary>
        /// Picks an endless artifact from 11 to 20. If that one is maxed it takes the first one
        /// below max in fixed order, and does nothing if all are maxed. It marks it owned if new
        /// and upgrades it, so the first time takes it from level 0 to 1.
        /// </summary>
        public void GetArtifactForEndless()
        {
                int temp = UnityEngine.Random.Range(11,21);

                if(IsArftifactMaxLevel(temp)) {
                        temp = GetArtfactNotMaxNum();
                }
                
                if(temp == 0) {
                        return;
                }

                FindArtifactMessage();

                if(GetArtifactState(temp) == 0) {
                        SetArtifact (temp);
                }

                UpgradeArtifact(temp);
                GetArtifactEffect(temp);
                SocialManager.Instance.UnlockProgressArtifactAchievements(GetArtifactCount(20));
        }

        /// <summary>
        /// Checks in fixed order from 11 to 20 and returns 0 when every level is 10.
        /// </summary>
        private int GetArtfactNotMaxNum()
        {
                if(artifactLevel.NecklaceManaLevel != 10) {
                        return 11;
                } else if(artifactLevel.NecklaceTreasureLevel != 10) {
                        return 12;
                } else if(artifactLevel.JewelProtectectionLevel != 10) {
                        return 13;
                } else if(artifactLevel.SpellBookRecluseLevel != 10) {
                        return 14;
                } else if(artifactLevel.SpellBookDestroyerLevel != 10) {
                        return 15;
                } else if(artifactLevel.RingHealthLevel != 10) {
                        return 16;
                } else if(artifactLevel.RingManaLevel != 10) {
                        return 17;
                } else if(artifactLevel.FeatherGriffonLevel != 10) {
                        return 18;
                } else if(artifactLevel.CandlestickLuckLevel != 10) {
                        return 19;
                } else if(artifactLevel.LampMagicLevel != 10) {
                        return 20;
                } else {
                        return 0;
                }
        }
        /// <summary>
        /// A missing key reads as 0, so only a stored 1 marks a find.
        /// </summary>
        private void LoadFindArtifactState()
        {
                int number = EncryptedPlayerPrefs.GetInt("HaveDecoArtifact");
                if(number == 1) {
                        bHaveDecoArtifact = true;
                }

                number = EncryptedPlayerPrefs.GetInt("HaveDeathArtifact");
                if(number == 1) {
                        bHaveDeathArtifact = true;
                }

                number = EncryptedPlayerPrefs.GetInt("HaveChestArtifact");
                if(number == 1) {
                        bHaveChestArtifact = true;
                }

                number = EncryptedPlayerPrefs.GetInt("HavePotionArtifact");
                if(number == 1) {
                        bHavePotionArtifact = true;
                }

                number = EncryptedPlayerPrefs.GetInt("HaveTechnicArtifact");
                if(number == 1) {
                        bHaveTechnicArtifact = true;
                }

                number = EncryptedPlayerPrefs.GetInt("HaveSkyArtifact");
                if(number == 1) {
                        bHaveSkyArtifact = true;
                }
        }

        private void FindArtifactMessage()
        {
                temp.Set(0,0,0);
                PickupMessage(temp, Localization.Get("GetArtifact"), 0, 3f);
        }

        /// <summary>
        /// Shows the artifact's icon, plays an effect above the centre that returns after 3.4 s,
        /// and opens the artifact panel 3.3 s later, just before the effect ends.
        /// </summary>
        private void GetArtifactEffect(int num)
        {
                objArtifact.transform.Find("Texture").GetComponent<UITexture>().mainTexture = artifactTexture[num-1] as Texture;
                temp.Set(0, 0, -3);
                GameObject objFx1 = FxManager.Instance.Play_Fx("FX_Artifact", temp);
                temp.Set(0,100,-5);
                objFx1.transform.localPosition = temp;

                StartCoroutine(FxManager.Instance.PushGO("FX_Artifact", objFx1, 3.4f));

                Invoke ("MoveArtifact", 3.3f);

                SoundManager.Instance.Play_Effect_Sound("sfx_se_get_artifact_event_01");
        }

        private void MoveArtifact()
        {
                objArtifact.SetActive(true);
        }
        
        /// <summary>
        /// Closing the artifact panel vibrates if enabled and resumes play.
        /// </summary>
        public void DisableArtifact()
        {
                Vibrate ();

                SetState(GameState.PLAY);
                objArtifact.SetActive(false);

                SoundManager.Instance.Play_Effect_Sound("sfx_se_get_artifact_01");
        }

        /// <summary>
        /// Saves, then enters game over. Endless mode marks the next run as fresh with zero
        /// distance. Stage mode clears the score and keys and resets both potions to one. In
        /// level-up mode the monster level drops by 2, but not below 31 in endless or 1 in stage
        /// mode.
        /// </summary>
        public void GameOverSetData()
        {
		Autosave ();

                SetState(GameState.GAMEOVER);
                objGameover.SetActive(true);

		// The watch-ad buttons on both panels follow whether a Unity ad is ready right now.
		if(Advertisement.IsReady()) {
			objGameover.transform.Find("WatchButton").gameObject.SetActive(true);
			objBreaktime.transform.Find("WatchButton").gameObject.SetActive(true);
		} else {
			objGameover.transform.Find("WatchButton").gameObject.SetActive(false);
			objBreaktime.transform.Find("WatchButton").gameObject.SetActive(false);
		}

                if(instance.isEndlessMode) {
                        EncryptedPlayerPrefs.SetString("GameState", "new");
                        EncryptedPlayerPrefs.SetFloat("distance", 0);
                } else {
			EncryptedPlayerPrefs.SetInt("curscore", 0);

                        EncryptedPlayerPrefs.SetInt("key", 0);
                        CharacterManager.Instance.SetHPPotion(1);
			EncryptedPlayerPrefs.SetInt("hpPotion", CharacterManager.Instance.GetHPPotion());
                        CharacterManager.Instance.SetManaPotion(1);
			EncryptedPlayerPrefs.SetInt("manaPotion", CharacterManager.Instance.GetManaPotion());
                        ShopManager.Instance.PotionUpdate();
                }

                if(Instance.isLevelupMode) {
			// For example, endless level 32 drops to 30 and is raised to 31; stage level 2 drops
			// to 0 and is raised to 1.
			SetMonsterLevel (GetMonsterLevel() - 2);
                        if(isEndlessMode) {
				if(GetMonsterLevel() < 31) {
					SetMonsterLevel (31);
				}
			} else {
				if(GetMonsterLevel() < 1) {
					SetMonsterLevel (1);
				}
			}
                        EncryptedPlayerPrefs.SetInt("monLv", GetMonsterLevel());
                }
        }

        /// <summary>
        /// Resets the stored run after an ending: score, keys and gold go to zero, the stored
        /// potions to one HP and two mana, the items to their initial set, and the monster level to
        /// 1.
        /// </summary>
        private void EndingSetData() {
                EncryptedPlayerPrefs.SetInt("curscore", 0);
                EncryptedPlayerPrefs.SetInt("key", 0);
                EncryptedPlayerPrefs.SetInt("hpPotion", 1);
                EncryptedPlayerPrefs.SetInt("manaPotion", 2);
		EncryptedPlayerPrefs.SetInt("gold", 0);
                CharacterManager.Instance.ItemInit();
                CharacterManager.Instance.SaveItemAll();
                EncryptedPlayerPrefs.SetInt("monLv", 1);
        }

        /// <summary>
        /// Continues a run from the saved score, level and gold through the checked setters, then
        /// lets CharacterManager load its own saved state.
        /// </summary>
        private void GameContinueGetData()
        {
                LoadCurScore();

                SetMonsterLevel (EncryptedPlayerPrefs.GetInt("monLv", MonsterLevel));

		SetHaveGold(EncryptedPlayerPrefs.GetLong("gold", coinAmount));
                CharacterManager.Instance.LoadData();
        }

	/// <summary>
	/// Only the exact value "Endless" selects endless mode, which always comes with elite mode.
	/// </summary>
	private void LoadMode() {
		string temp = EncryptedPlayerPrefs.GetString("GameMode");
		if(temp == "Endless") {
			isEndlessMode = true;
			isEliteMode = true;
		} else {
			isEndlessMode = false;
			isEliteMode = false;
		}
	}

	private void LoadTutorialState() {
		tutorialStart = EncryptedPlayerPrefs.GetInt("tutorialStart", tutorialStart);
                tutorialCharacter = EncryptedPlayerPrefs.GetInt("tutorialCharacter", tutorialCharacter);
                tutorialItem = EncryptedPlayerPrefs.GetInt("tutorialItem", tutorialItem);
                tutorialTipAbility = EncryptedPlayerPrefs.GetInt("tutorialTipAbility", tutorialTipAbility);
                tutorialTipPotion = EncryptedPlayerPrefs.GetInt("tutorialTipPotion", tutorialTipPotion);
                tutorialTipAngel = EncryptedPlayerPrefs.GetInt("tutorialTipAngel", tutorialTipAngel);
                tutorialTipAir = EncryptedPlayerPrefs.GetInt("tutorialTipAir", tutorialTipAir);
                tutorialTipChest = EncryptedPlayerPrefs.GetInt("tutorialTipChest", tutorialTipChest);
                tutorialTipTooltip = EncryptedPlayerPrefs.GetInt("tutorialTipTooltip", tutorialTipTooltip);
                tutorialTipShop = EncryptedPlayerPrefs.GetInt("tutorialTipShop", tutorialTipShop);
                tutorialTipDeco = EncryptedPlayerPrefs.GetInt("tutorialTipDeco", tutorialTipDeco);
                tutorialViral1 = EncryptedPlayerPrefs.GetInt("tutorialViral1", tutorialViral1);
                tutorialViral2 = EncryptedPlayerPrefs.GetInt("tutorialViral2", tutorialViral2);
                tutorialViral3 = EncryptedPlayerPrefs.GetInt("tutorialViral3", tutorialViral3);
                tutorialViral4 = EncryptedPlayerPrefs.GetInt("tutorialViral4", tutorialViral4);
                tutorialViral5 = EncryptedPlayerPrefs.GetInt("tutorialViral5", tutorialViral5);
        }

        // Tutorial
        public void ActiveTutorialStart() {
                objTutorial.SetActive(true);
                tutorialStart = 1;
                EncryptedPlayerPrefs.SetInt("tutorialStart", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }
        
        /// <summary>
        /// Like most tutorial popups, this is refused while paused, at game over or in break time.
        /// When shown, it records itself as seen and freezes the game with PAUSE and timeScale 0.
        /// </summary>
        public void ActiveTutorialCharacter() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

		objCharacterUp.SetActive(true);
                tutorialCharacter = 1;
                EncryptedPlayerPrefs.SetInt("tutorialCharacter", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialItem() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objItemUp.SetActive(true);
                tutorialItem = 1;
                EncryptedPlayerPrefs.SetInt("tutorialItem", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipAbility() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipAbility.SetActive(true);
                tutorialTipAbility = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipAbility", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipPotion() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipPotion.SetActive(true);
                tutorialTipPotion = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipPotion", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipAngel() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipAngel.SetActive(true);
                tutorialTipAngel = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipAngel", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipAir() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipAir.SetActive(true);
                tutorialTipAir = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipAir", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipChest() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipChest.SetActive(true);
                tutorialTipChest = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipChest", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        /// <summary>
        /// The tooltip tip opens without pausing, and Update closes it on the next click.
        /// </summary>
        public void ActiveTutorialTipTooltip() {
                objTipTooltip.SetActive(true);
                tutorialTipTooltip = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipTooltip", 1);
        }


        /// <summary>
        /// The shop tip has no state guard because it is shown from the game-over flow.
        /// DeactiveTutorialShop returns to GAMEOVER.
        /// </summary>
        public void ActiveTutorialTipShop() {
                objTipShop.SetActive(true);
                tutorialTipShop = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipShop", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialTipDeco() {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                objTipDeco.SetActive(true);
                tutorialTipDeco = 1;
                EncryptedPlayerPrefs.SetInt("tutorialTipDeco", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialViral1() {
                objViral1.SetActive(true);
                tutorialViral1 = 1;
                EncryptedPlayerPrefs.SetInt("tutorialViral1", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialViral2() {
                objViral2.SetActive(true);
                tutorialViral2 = 1;
                EncryptedPlayerPrefs.SetInt("tutorialViral2", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        public void ActiveTutorialViral3() {
                objViral3.SetActive(true);
                tutorialViral3 = 1;
                EncryptedPlayerPrefs.SetInt("tutorialViral3", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        /// <summary>
        /// The fourth and fifth viral popups appear only when ads are on. Their flags stay 0
        /// otherwise.
        /// </summary>
        public void ActiveTutorialViral4() {
		if(!isAdmob) {
			return;
		}
		objViral4.SetActive(true);
                tutorialViral4 = 1;
                EncryptedPlayerPrefs.SetInt("tutorialViral4", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }
        
        public void ActiveTutorialViral5() {
		if(!isAdmob) {
			return;
		}
		objViral5.SetActive(true);
                tutorialViral5 = 1;
                EncryptedPlayerPrefs.SetInt("tutorialViral5", 1);
		SetState(GameState.PAUSE);
                Time.timeScale = 0;
        }

        /// <summary>
        /// Each Deactive* method closes its popup, resumes play and restores timeScale 1.
        /// </summary>
        public void DeactiveTutorialStart() {
                objTutorial.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialCharacter() {
                objCharacterUp.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialItem() {
                objItemUp.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialTipAbility() {
                objTipAbility.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialTipPotion() {
                objTipPotion.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialTipAngel() {
                objTipAngel.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
                // Also restarts the angel's movement, which was frozen while the tip was shown.
                GameObject.Find("Angel").GetComponent<AngelManager>().ActiveSpeed();
        }

        public void DeactiveTutorialTipAir() {
                objTipAir.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialTipChest() {
                objTipChest.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialTipTooltip() {
                objTipTooltip.SetActive(false);
        }

        /// <summary>
        /// Returns to GAMEOVER and not PLAY, because the shop tip comes up from the game-over
        /// screen.
        /// </summary>
        public void DeactiveTutorialShop() {
                objTipShop.SetActive(false);
		SetState(GameState.GAMEOVER);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialDeco() {
                objTipDeco.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialViral1() {
                objViral1.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialViral2() {
                objViral2.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }
        public void DeactiveTutorialViral3() {
                objViral3.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialViral4() {
                objViral4.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        public void DeactiveTutorialViral5() {
                objViral5.SetActive(false);
		SetState(GameState.PLAY);
                Time.timeScale = 1;
        }

        /// <summary>
        /// Resumes first, so OpenShop sees a normal state, then opens the shop on the character
        /// tab.
        /// </summary>
        public void AcceptTutorialCharacter() {
                DeactiveTutorialCharacter();
                OpenShop();
                ShopManager.Instance.ClickCharTab();
        }

        public void CancelTutorialCharacter() {
                DeactiveTutorialCharacter();
        }

        /// <summary>
        /// Opens the shop on the item tab with an item already selected.
        /// </summary>
        public void AcceptTutorialItem() {
                DeactiveTutorialItem();
                OpenShop();
                ShopManager.Instance.ClickItemTab();
		ItemTabManager.Instance.AutoItemSelect();
        }

        public void CancelTutorialItem() {
                DeactiveTutorialItem();
        }

        public void AcceptTutorialPotion() {
                DeactiveTutorialTipPotion();
		CharacterManager.Instance.ClickHPPotion();
        }

        /// <summary>
        /// The viral rewards drop gems or coins at the centre for the player to collect.
        /// </summary>
        public void AcceptTutorialViral1() {
                DeactiveTutorialViral1();
                temp.Set(0,0,0);
                DropGem(1,temp);
        }

        public void AcceptTutorialViral2() {
                DeactiveTutorialViral2();
                temp.Set(0,0,0);
                DropGem(3,temp);
        }
        
        /// <summary>
        /// Opens the store listing chosen by isAdmob, then closes the popup and drops three gems.
        /// </summary>
        public void AcceptTutorialViral3() {
		if(isAdmob) {
			Application.OpenURL("http://market.android.com/details?id=com.example.ontheherofree");
		} else {
			Application.OpenURL("http://market.android.com/details?id=com.example.onthehero");
		}
		DeactiveTutorialViral3();

		temp.Set(0,0,0);
		DropGem(3,temp);
        }

        public void AcceptTutorialViral4() {
                DeactiveTutorialViral4();
                temp.Set(0,0,0);
                // Goes through DropCoin, so the gold bonus scales these 200 coins too.
                DropCoin(200,temp);
        }

        public void AcceptTutorialViral5() {
                DeactiveTutorialViral5();
        }

	public void DisableAngel() {
	}

        /// <summary>
        /// Checked every frame outside pause, game over and break time. Each viral popup opens once
        /// its monster level is reached (5, 7, 10, 15, 17) while its flag is still 0.
        /// </summary>
        private void CheckTutorialViral()
        {
		if(GetState() == GameState.PAUSE || 
		   GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.BREAKTIME) {
			return;
		}

                if(GetMonsterLevel() >= 5 && tutorialViral1 == 0) {
                        ActiveTutorialViral1();
                }

                if(GetMonsterLevel() >= 7 && tutorialViral2 == 0) {
                        ActiveTutorialViral2();
                }

                if(GetMonsterLevel() >= 10 && tutorialViral3 == 0) {
                        ActiveTutorialViral3();
                }

                if(GetMonsterLevel() >= 15 && tutorialViral5 == 0) {
                        ActiveTutorialViral5();
                }

                if(GetMonsterLevel() >= 17 && tutorialViral4 == 0) {
                        ActiveTutorialViral4();
                }

        }

	/// <summary>
	/// Called every two seconds. Gold is written when it changed outside game over and break time.
	/// Score is written when it changed outside those and the shop. Play time and high score are
	/// written every time. Distance is written except at game over, so the zero stored by
	/// GameOverSetData in endless mode is kept.
	/// </summary>
	private void Autosave()
	{
		if(prevGold != GetHaveGold() && GetState() != GameState.GAMEOVER && GetState() != GameState.BREAKTIME) {
			SaveGold ();
			SaveAcquiredGold ();
			prevGold = GetHaveGold();
		}

		if(prevScore != GetCurScore() && GetState() != GameState.GAMEOVER && GetState() != GameState.BREAKTIME && GetState() != GameState.SHOP) {
			SaveScore();
			prevScore = GetCurScore();
		}

		EncryptedPlayerPrefs.SetFloat("playTime", resultData.playTime);
		EncryptedPlayerPrefs.SetInt("highscore", GetHighscore());
		
		if(GetState() != GameState.GAMEOVER){
                        EncryptedPlayerPrefs.SetFloat("distance", varDistance);
		}
	}

	/// <summary>
	/// Options open only during play. They hide the main UI, show the banner if ads are on, and
	/// freeze the game.
	/// </summary>
	public void OpenOption() {
		if(GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.SHOP ||
		   GetState() == GameState.PAUSE || 
		   GetState() == GameState.BREAKTIME) {
			return;
		}

		objMainUI.SetActive(false);
                OptionManager.Instance.OpenOption();

		if(isAdmob) {
			AdmobManager.Instance.bannerView.Show();
		}

		SetState(GameState.PAUSE);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Always resumes PLAY at normal speed and also hides a pause panel left open behind the
	/// options.
	/// </summary>
	public void CloseOption() {
                OptionManager.Instance.CloseOption();
                objMainUI.SetActive(true);

		if(objPause.activeSelf == true) {
			objPause.SetActive(false);
		}

		if(isAdmob) {
			AdmobManager.Instance.bannerView.Hide();
		}
		
		SetState(GameState.PLAY);
		Time.timeScale = 1;
	}

	/// <summary>
	/// The purchase prompt freezes the game until it is accepted or cancelled.
	/// </summary>
	public void ActiveBuyPotion() {
		SetState(GameState.PAUSE);
                objBuyPotion.SetActive(true);
                Time.timeScale = 0;
        }

        /// <summary>
        /// Two gems buy one potion, dropped at the centre. Play resumes whether or not the purchase
        /// succeeds.
        /// </summary>
        public void AcceptBuyPotion() {
		SetState(GameState.PLAY);
                objBuyPotion.SetActive(false);
                if(SpendGem(2)) {
                        temp.Set(0,0,0);
                        PickupPotion(temp);
                }
                Time.timeScale = 1;
        }

        public void CancelBuyPotion() {
		SetState(GameState.PLAY);
            	objBuyPotion.SetActive(false);
            	Time.timeScale = 1;
        }

        /// <summary>
        /// Shows the go button; the next three helpers show or hide the go and shop buttons.
        /// </summary>
        public void EnablePlauButton()
        {
                objGoButton.SetActive(true);
        }

        public void DisablePlayButton()
        {
                objGoButton.SetActive(false);
        }

        public void EnableShopButton()
        {
                labelShop.transform.parent.gameObject.SetActive(true);
        }

        public void DisableShopButton()
        {
                labelShop.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Refused at game over, in the shop and in break time. Otherwise it runs a garbage
        /// collection, shows the pause panel and freezes time.
        /// </summary>
        public void ActivePause() 
        {
		if(GetState() == GameState.GAMEOVER ||
		   GetState() == GameState.SHOP ||
		   GetState() == GameState.BREAKTIME) {
			return;
        	}
        
        	GC.Collect();
        
                objPause.SetActive(true);
                SetState(GameState.PAUSE);
                Time.timeScale = 0;
		if(isAdmob) {
			AdmobManager.Instance.bannerView.Show();
		}
        }

        /// <summary>
        /// Always resets timeScale to 1 and the state to PLAY, whatever opened the pause.
        /// </summary>
        public void DisablePause()
        {
                objPause.SetActive(false);
                Time.timeScale = 1;
                SetState(GameState.PLAY);

		if(isAdmob) {
			AdmobManager.Instance.bannerView.Hide();
		}
        }

        private void CheckEveryPlay()
        {
        }

        /// <summary>
        /// Plays the closing animations and hides both buttons half a second later, after the
        /// animations.
        /// </summary>
        public void CloseGoAndShop()
        {
                objGoButton.GetComponent<Animation>().Play("GoButton_Close");
                labelShop.transform.parent.gameObject.GetComponent<Animation>().Play("ShopButton_Close");
                Invoke("DisablePlayButton", 0.5f);
                Invoke("DisableShopButton", 0.5f);
        }

        /// <summary>
        /// Turns the chosen weather back on, with rain sound for rain. With weatherState 0 nothing
        /// happens.
        /// </summary>
        public void OnWeather()
        {
                if(weatherState == 1) {
                        GameObject.Find("WeatherPanel").transform.Find("Rainfall").gameObject.SetActive(true);
                        SoundManager.Instance.PlayAmbient("sfx_se_ambient_rain");
                } else if (weatherState == 2) {
                        GameObject.Find("WeatherPanel").transform.Find("Snowfall").gameObject.SetActive(true);
                }
        }

        public void OffWeather()
        {
                if(weatherState == 1) {
                        GameObject.Find("WeatherPanel").transform.Find("Rainfall").gameObject.SetActive(false);
                        SoundManager.Instance.StopAmbient();
                } else if (weatherState == 2) {
                        GameObject.Find("WeatherPanel").transform.Find("Snowfall").gameObject.SetActive(false);
                }
        }

        /// <summary>
        /// Puts the four buttons back at their stored scene slots. The re-read afterwards stores
        /// the same positions again.
        /// </summary>
        public void TypeOne() {
                objMainUI.transform.Find("HPPotionButton").localPosition = hpPotionButtonPos;
                objMainUI.transform.Find("ManaPotionButton").localPosition = manaPotionButtonPos;
                objMainUI.transform.Find("WSkillButton").localPosition = wSkillButtonPos;
                objMainUI.transform.Find("SkillButton").localPosition = skillButtonPos;

                hpPotionButtonPos = objMainUI.transform.Find("HPPotionButton").localPosition;
                manaPotionButtonPos = objMainUI.transform.Find("ManaPotionButton").localPosition;
                wSkillButtonPos = objMainUI.transform.Find("WSkillButton").localPosition;
                skillButtonPos = objMainUI.transform.Find("SkillButton").localPosition;
        }
        
        /// <summary>
        /// Swaps the slots: the potion buttons take the skill slots and the skill buttons take the
        /// potion slots. The fields are then read back from the swapped buttons, so each field
        /// still holds its original slot and a second call gives the same layout.
        /// </summary>
        public void TypeTwo() {
                objMainUI.transform.Find("HPPotionButton").localPosition = wSkillButtonPos;
                objMainUI.transform.Find("ManaPotionButton").localPosition = skillButtonPos;
                objMainUI.transform.Find("WSkillButton").localPosition = hpPotionButtonPos;
                objMainUI.transform.Find("SkillButton").localPosition = manaPotionButtonPos;

                hpPotionButtonPos = objMainUI.transform.Find("WSkillButton").localPosition;
                manaPotionButtonPos = objMainUI.transform.Find("SkillButton").localPosition;
                wSkillButtonPos = objMainUI.transform.Find("HPPotionButton").localPosition;
                skillButtonPos = objMainUI.transform.Find("ManaPotionButton").localPosition;
        }

	// 스크린샷을 위한 테스트 코드
	public void ScreenshotPause() {
		Time.timeScale = 1- Time.timeScale;
	}
        /// <summary>
        /// Shows the current hit streak as "&lt;n&gt;HIT" and restarts its one-second hide timer.
        /// The streak length goes to the air-combo achievements.
        /// </summary>
        public void DisplayHitCombo()
        {
                sb.Length = 0;
                tempHitCount = GetMonsterHitCount();
                hitLabel.text = sb.AppendFormat("{0}HIT",tempHitCount.ToString()).ToString();

                // Hiding the label and cancelling the pending hide first lets the one-second timer
                // start again from this hit.
                if(hitLabel.gameObject.activeSelf) {
                        hitLabel.gameObject.SetActive(false);
                        CancelInvoke("DisappearHitCount");
                }

                hitLabel.gameObject.SetActive(true);

                Invoke ("DisappearHitCount", 1f);

                SocialManager.Instance.UnlockProgressAirAchievements(tempHitCount);
        }

        /// <summary>
        /// When the label hides, the streak pays 100 score per hit (a 5-hit streak gives 500) at
        /// the label's parent position, and the streak resets.
        /// </summary>
        private void DisappearHitCount()
        {
                int gold = 100 * hitCount;
                AddScore(gold, hitLabel.gameObject.transform.parent.localPosition);
                hitCount = 0;
                hitLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Vibrates only when the vibrate option is 1.
        /// </summary>
        public void Vibrate()
        {
                if(OptionManager.Instance.GetVibrateOption() == 1)
                {
                        Handheld.Vibrate();
                }
        }

        /// <summary>
        /// Endless mode starts at monster level 31 with a cap of 63 and shows the saved distance. A
        /// continued run later overwrites the level from the save.
        /// </summary>
        private void SetDataMode()
        {
                if(isEndlessMode)
                {
                        SetMonsterLevel(31);
                        MonsterMaxLevel = 63;
                        objDistance.SetActive(true);
                        varDistance = EncryptedPlayerPrefs.GetFloat("distance");
                        DistanceProceed(0);
                }
        }

        /// <summary>
        /// Stops the character and the scroll, enters break time, restores HP and mana with
        /// HealHP(100) and HealMana(100), and plays the break music.
        /// </summary>
        public void ActiveBreakTime() {
                GC.Collect();
                CharacterManager.Instance.Stop();
                Instance.SetScroll(false);

                SetState (GameState.BREAKTIME);
                objBreaktime.SetActive(true);

                CharacterManager.Instance.HealHP(100);
                CharacterManager.Instance.HealMana(100);

                SoundManager.Instance.PlayBGM ("sfx_bgm_breaktime");
        }

        /// <summary>
        /// Hides the lock icon on the 3x speed button when ads are off.
        /// </summary>
        private void DisableSpeedLock()
        {
                objMainUI.transform.Find("SpeedPanel").Find("3xButton").Find("Texture").gameObject.SetActive(false);
        }

        /// <summary>
        /// For each equipped slot holding artifact num, that slot's effect object flashes for one
        /// second. The slot number is the index in charArtifact.
        /// </summary>
        public void PlayEffectUseArtifact(int num)
        {
                for(int i = 0; i < 3; i++)
                {
                        if(charArtifact[i] == num)
                        {
                                if(i == 0)
                                {
                                        objEffectArtifact1.SetActive(true);
                                        Invoke("DisableEffectUseArtifact1", 1f);
                                }
                                else if(i == 1)
                                {
                                        objEffectArtifact2.SetActive(true);
                                        Invoke("DisableEffectUseArtifact2", 1f);
                                }
                                else
                                {
                                        objEffectArtifact3.SetActive(true);
                                        Invoke("DisableEffectUseArtifact3", 1f);
                                }
                        }
                }
        }

        private void DisableEffectUseArtifact1()
        {
                objEffectArtifact1.SetActive(false);
        }

        private void DisableEffectUseArtifact2()
        {
                objEffectArtifact2.SetActive(false);
        }

        private void DisableEffectUseArtifact3()
        {
                objEffectArtifact3.SetActive(false);
        }

        /// <summary>
        /// Called by the checksum getters. It shows the message with the field name and quits the
        /// app one second later.
        /// </summary>
        public void ProceedCheatUser(string temp)
        {
                DisplayError("You are cheater!! " + temp, 1f);
                Invoke("Quit", 1.0f);
        }

        private void Quit()
        {
        Application.Quit();
        }

        /// <summary>
        /// Stores gold with a checksum copy equal to the amount plus a fixed offset. Any write that
        /// skips this setter makes GetHaveGold fail its check.
        /// </summary>
        public void SetHaveGold(long amount)
        {
                coinAmount = amount;
                coinAmountCheckSum = coinAmount + 9317002;
        }

        /// <summary>
        /// A mismatch returns 0 and quits through ProceedCheatUser. The score, monster level and
        /// high score getters below follow the same pattern.
        /// </summary>
        public long GetHaveGold()
        {
                if(coinAmount + 9317002 != coinAmountCheckSum)
                {
                        ProceedCheatUser("gold");
                        return 0;
                }

                return coinAmount;
        }

        public void SetCurScore(int score)
        {
                curScore = score;
                curScoreCheckSum = score + 9317002;
        }

        public int GetCurScore()
        {
                if(curScore + 9317002 != curScoreCheckSum)
                {
                        ProceedCheatUser("curScore");
                        return 0;
                }

                return curScore;
        }

        public void SetMonsterLevel(int lv)
        {
                MonsterLevel = lv;
                MonsterLevelCheckSum = MonsterLevel + 9317002;
        }

        public int GetMonsterLevel()
        {
                if(MonsterLevel + 9317002 != MonsterLevelCheckSum)
                {
                        ProceedCheatUser("monLevel");
                        return 0;
                }

                return MonsterLevel;
        }

        public void SetHighscore(int data) 
        {
                highScore = data;
                highScoreCheckSum = highScore + 9317002;
        }

        public int GetHighscore()
        {
                if(highScore + 9317002 != highScoreCheckSum)
                {
                        ProceedCheatUser("highscore");
                        return 0;
                }

                return highScore;
        }

        /// <summary>
        /// True once at least one kingdom has been saved, that is, after any completed ending.
        /// </summary>
        public bool IsItBeginning()
        {
                if(resultData.saveKingdom > 0) {
                        return true;
                }
                return false;
        }

        public bool IsGoldStone()
        {
                return bFirstOpenChest;
        }

        public bool IsAngelStone()
        {
                return bAngelStone;
        }

        /// <summary>
        /// Adds dist to the running total and shows it as whole meters at five units per meter, so
        /// 1234 units show "246m".
        /// </summary>
        private void DistanceProceed(float dist)
        {
                varDistance+= dist;
                int temp = (int)(varDistance / 5.0f);
                objDistance.GetComponent<UILabel>().text = temp.ToString() + "m";
        }

        public void DisableAngelStone()
        {
                bAngelStone = false;
        }

        public void ClickOfferwall_1() {
        }

        /// <summary>
        /// Only the second offerwall button opens the ad plugin's list.
        /// </summary>
        public void ClickOfferwall_2() {
                TnkAd.Plugin.Instance.showAdList();
        }

        public void ClickOfferwall_3() {
        }

	/// <summary>
	/// Going to the background pauses the game and lets the four buttons re-anchor on return.
	/// Coming back asks the ad plugin for points, re-reads the anchored positions into the fields
	/// for the current layout, and applies the layout again. It then freezes the anchors and grants
	/// any pending reward.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
			UnityEngine.Debug.Log("go to Background");
                        ActivePause();
   			objMainUI.transform.Find("HPPotionButton").GetComponent<UIAnchor>().runOnlyOnce = false;
			objMainUI.transform.Find("ManaPotionButton").GetComponent<UIAnchor>().runOnlyOnce = false;
			objMainUI.transform.Find("WSkillButton").GetComponent<UIAnchor>().runOnlyOnce = false;
			objMainUI.transform.Find("SkillButton").GetComponent<UIAnchor>().runOnlyOnce = false;
		} else {
                	UnityEngine.Debug.Log("go to Foreground");
			TnkAd.Plugin.Instance.queryPoint("tnkhandler");


		if(OptionManager.Instance.GetButtonOption() == 1) {
			hpPotionButtonPos = objMainUI.transform.Find("HPPotionButton").localPosition;
			manaPotionButtonPos = objMainUI.transform.Find("ManaPotionButton").localPosition;
			wSkillButtonPos = objMainUI.transform.Find("WSkillButton").localPosition;
			skillButtonPos = objMainUI.transform.Find("SkillButton").localPosition;
			TypeOne ();
		} else {
			// In the swapped layout each button sits in another's slot, so the positions are read
			// crosswise before TypeTwo swaps them back.
			wSkillButtonPos = objMainUI.transform.Find("HPPotionButton").localPosition;
			skillButtonPos = objMainUI.transform.Find("ManaPotionButton").localPosition;
			hpPotionButtonPos = objMainUI.transform.Find("WSkillButton").localPosition;
			manaPotionButtonPos = objMainUI.transform.Find("SkillButton").localPosition;
			TypeTwo();
		}

			objMainUI.transform.Find("HPPotionButton").GetComponent<UIAnchor>().runOnlyOnce = true;
			objMainUI.transform.Find("ManaPotionButton").GetComponent<UIAnchor>().runOnlyOnce = true;
			objMainUI.transform.Find("WSkillButton").GetComponent<UIAnchor>().runOnlyOnce = true;
			objMainUI.transform.Find("SkillButton").GetComponent<UIAnchor>().runOnlyOnce = true;
                        GetReward();
		}
	}

        /// <summary>
        /// Starts the "removeads" purchase. Only a successful callback turns ads off.
        /// </summary>
        public void ClickRemoveAds() {
            _unityIAPListener.Purchase ("removeads", DoOnCallBackPurchased);
        }

	void DoOnCallBackPurchased (bool myIsSuccess) {
		if (myIsSuccess) {
			DoSuccessRemoveAds();
		} else {
			
		}
	}

	/// <summary>
	/// Hides the remove-ads offer and, if ads are still on, the banner.
	/// </summary>
	public void DisableRemoveAds() {
		objRemoveAds.SetActive(false);
		if(isAdmob) {
			AdmobManager.Instance.bannerView.Hide();
		}
	}

	/// <summary>
	/// Turns ads off for this session and saves the purchase so Awake turns them off on later
	/// launches.
	/// </summary>
	private void DoSuccessRemoveAds() {
		DisableRemoveAds();
		DisableSpeedLock();
		isAdmob = false;
		EncryptedPlayerPrefs.SetInt("RemoveAds", 1);
	}


	/// <summary>
	/// Refused in the shop and during panel animations. It prefers a loaded AdmobManager rewarded
	/// video, otherwise a ready Unity ad. The Unity callback always calls GetReward, which pays
	/// only if AdmobManager reports a reward.
	/// </summary>
	public void ShowUnityAds() {
		if(GetState() == GameState.SHOP) {
			return;
		}
		
		if(objGameover.GetComponent<Animation>().isPlaying) {
			return;
		}
		
		if(objBreaktime.GetComponent<Animation>().isPlaying) {
			return;
		}

		if(AdmobManager.Instance.rewardBasedVideo.IsLoaded()) {
			AdmobManager.Instance.rewardBasedVideo.Show();
		} else if(Advertisement.IsReady()) {
			Advertisement.Show("rewardedVideo", new ShowOptions
			                   {
				resultCallback = delegate(ShowResult result){
                                        GetReward();
				}
			});
		}
	}

        /// <summary>
        /// Pays five gems once per reward: it checks the reward flag, hides both watch buttons,
        /// saves the gems, shows a message and clears the flag through FinishRewarded.
        /// </summary>
        public void GetReward() {
		if(!AdmobManager.Instance.IsRewarded()) {
			return;
		}

                objGameover.transform.Find("WatchButton").gameObject.SetActive(false);
                objBreaktime.transform.Find("WatchButton").gameObject.SetActive(false);

                CharacterManager.Instance.AddGem(5);
                CharacterManager.Instance.SaveItem("gem", CharacterManager.Instance.GetGem());

                DisplayError(Localization.Get("GetGems"),2f);

		AdmobManager.Instance.FinishRewarded();
        }

        private void onAdEndedEvent()
        {
                objGameover.transform.Find("WatchButton").gameObject.SetActive(false);
                objBreaktime.transform.Find("WatchButton").gameObject.SetActive(false);

                CharacterManager.Instance.AddGem(5);
                CharacterManager.Instance.SaveItem("gem", CharacterManager.Instance.GetGem());

                DisplayError(Localization.Get("GetGems"),2f);
        }

        // 설날 이벤트 특별 보상
        private void ProceedLunarNewYearEvent() {
                // Grants 20 gems to a fresh run only inside a fixed calendar window read from the
                // device clock. On the window's first day an hour check applies as well.
                if( System.DateTime.Now.Year == 2015 ) {
                        if( System.DateTime.Now.Month == 2 ) {
                                if( System.DateTime.Now.Day >= 16 && System.DateTime.Now.Day <= 23 ) {
                                        if( System.DateTime.Now.Day == 16 && System.DateTime.Now.Hour < 15) {
                                                return;
                                        }

                                        CharacterManager.Instance.AddGem(20);
                                        DisplayError(Localization.Get("LunarEventReward"), 2f);
                                }
                        }
                }
        }

        private void OnEnable () {

        }

        private void OnDisable () {
        }

        /// <summary>
        /// Play time in seconds, including any loaded from earlier sessions.
        /// </summary>
        public float getPlayTime(){
                return resultData.playTime;
        }

}
