/*
 * Holds six option values as ints, where 1 and 0 pick one of two choices, and drives the option
 * panel. Each button handler sets one value, repaints the panel's button pairs through
 * UpdateOption, passes sound, weather and button-type changes on to SoundManager or GameManager,
 * and plays a touch sound. OpenOption shows the panel and repaints it. CloseOption hides it and
 * writes every value to EncryptedPlayerPrefs, and LoadOption reads them back.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so Instance is null until this component wakes, and a later copy replaces an
	/// earlier one.
	/// </summary>
	private static OptionManager instance;

	/// <summary>
	/// These initial values are the first-run defaults, because LoadOption passes each field's
	/// current value as the fallback to GetInt.
	/// </summary>
	private int optionBGM = 1;
	private int optionSFX = 1;
	private int optionMove;
	private int optionWeather = 1;
	private int optionButton = 1;
	private int optionVibrate;

	/// <summary>
	/// Background tint for the chosen button of a pair; OffColor tints the other button.
	/// </summary>
	private Color OnColor = new Color32(255,174,0,255);
	private Color OffColor = new Color32(98,95,95,255);

	public GameObject objOptionPanel;

	public static OptionManager Instance {
		get {
			return OptionManager.instance;
		}
	}

	void Awake () {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OpenOption() {
		// The panel is activated before UpdateOption because GameObject.Find returns only active
		// objects, so the button lookups would fail on a hidden panel.
		objOptionPanel.SetActive(true);

		UpdateOption();
	}

	public void CloseOption() {
		objOptionPanel.SetActive(false);

		// Within this class, values are written to storage only here, so changes made while the
		// panel is open are not stored until it closes.
		SaveOption();
	}

	public void OnBGM() {
		optionBGM = 1;
		UpdateOption();

		SoundManager.Instance.OnBGM();

		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OffBGM() {
		optionBGM = 0;
		UpdateOption();
		
		SoundManager.Instance.OffBGM();

		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OnSFX() {
		optionSFX = 1;
		UpdateOption();

		SoundManager.Instance.OnSFX();
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OffSFX() {
		optionSFX = 0;
		UpdateOption();
		
		SoundManager.Instance.OffSFX();
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void MovePress() {
		// Only the field changes here: no manager is told, and UpdateOption has no button pair for
		// this value.
		optionMove = 1;
		UpdateOption();
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void MoveToggle() {
		optionMove = 0;
		UpdateOption();
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OnWeather() {
		optionWeather = 1;
		UpdateOption();

		// GameManager is told only when its Instance tests true, so the option can still be
		// switched in a scene without one.
		if(GameManager.Instance) {
			GameManager.Instance.OnWeather();
		}
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OffWeather() {
		optionWeather = 0;
		UpdateOption();
		
		if(GameManager.Instance) {
			GameManager.Instance.OffWeather();
		}


		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OnVibrate() {
		optionVibrate = 1;
		UpdateOption();
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	public void OffVibrate() {
		optionVibrate = 0;
		UpdateOption();

		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}
	
	public void TypeOne() {
		// UpdateOption highlights LPRSButton for 1 and LSRPButton for 0.
		optionButton = 1;
		UpdateOption();

		if(GameManager.Instance) {
			GameManager.Instance.TypeOne();
		}
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}
	
	public void TypeTwo() {
		optionButton = 0;
		UpdateOption();
		
		if(GameManager.Instance) {
			GameManager.Instance.TypeTwo();
		}
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01");
	}

	/// <summary>
	/// Finds each button pair by name on every call and tints the UISprite on its Background child:
	/// a value of 1 gives the On button OnColor and the Off button OffColor, and any other value
	/// swaps them. For example, optionSFX 0 paints SFXOnButton with OffColor and SFXOffButton with
	/// OnColor.
	/// </summary>
	void UpdateOption() {
		Transform bgmOn = GameObject.Find("BGMOnButton").transform.Find("Background");
		Transform bgmOff = GameObject.Find("BGMOffButton").transform.Find("Background");
		if(optionBGM == 1) {
			bgmOn.GetComponent<UISprite>().color = OnColor;
			bgmOff.GetComponent<UISprite>().color = OffColor;
		}
		else {
			bgmOn.GetComponent<UISprite>().color = OffColor;
			bgmOff.GetComponent<UISprite>().color = OnColor;
		}

		Transform sfxOn = GameObject.Find("SFXOnButton").transform.Find("Background");
		Transform sfxOff = GameObject.Find("SFXOffButton").transform.Find("Background");
		if(optionSFX == 1) {
			sfxOn.GetComponent<UISprite>().color = OnColor;
			sfxOff.GetComponent<UISprite>().color = OffColor;
		}
		else {
			sfxOn.GetComponent<UISprite>().color = OffColor;
			sfxOff.GetComponent<UISprite>().color = OnColor;
		}

		Transform weatherOn = GameObject.Find("WeatherOnButton").transform.Find("Background");
		Transform weatherOff = GameObject.Find("WeatherOffButton").transform.Find("Background");
		if(optionWeather == 1) {
			weatherOn.GetComponent<UISprite>().color = OnColor;
			weatherOff.GetComponent<UISprite>().color = OffColor;
		}
		else {
			weatherOn.GetComponent<UISprite>().color = OffColor;
			weatherOff.GetComponent<UISprite>().color = OnColor;
		}
			
		Transform typeOne = GameObject.Find("LPRSButton").transform.Find("Background");
		Transform typeTwo = GameObject.Find("LSRPButton").transform.Find("Background");
		if(optionButton == 1) {
			typeOne.GetComponent<UISprite>().color = OnColor;
			typeTwo.GetComponent<UISprite>().color = OffColor;
		}
		else {
			typeOne.GetComponent<UISprite>().color = OffColor;
			typeTwo.GetComponent<UISprite>().color = OnColor;
		}

		Transform vibrateOn = GameObject.Find("VibrateOnButton").transform.Find("Background");
		Transform vibrateOff = GameObject.Find("VibrateOffButton").transform.Find("Background");
		if(optionVibrate == 1) {
			vibrateOn.GetComponent<UISprite>().color = OnColor;
			vibrateOff.GetComponent<UISprite>().color = OffColor;
		}
		else {
			vibrateOn.GetComponent<UISprite>().color = OffColor;
			vibrateOff.GetComponent<UISprite>().color = OnColor;
		}
	}

	/*		Save&Load		*/
	
	public void SaveOption() {
		// These keys must match the ones LoadOption reads, or a stored value is lost on the next
		// load.
		EncryptedPlayerPrefs.SetInt("optionBGM", optionBGM);
		EncryptedPlayerPrefs.SetInt("optionSFX", optionSFX);
		EncryptedPlayerPrefs.SetInt("optionMove", optionMove);
		EncryptedPlayerPrefs.SetInt("optionWeather", optionWeather);
		EncryptedPlayerPrefs.SetInt("optionButton", optionButton);
		EncryptedPlayerPrefs.SetInt("optionVibrate", optionVibrate);
	}
	
	public void LoadOption() {
		// A missing key falls back to the field's current value, so that option stays unchanged.
		optionBGM = EncryptedPlayerPrefs.GetInt("optionBGM", optionBGM);
		optionSFX = EncryptedPlayerPrefs.GetInt("optionSFX", optionSFX);
		optionMove = EncryptedPlayerPrefs.GetInt("optionMove", optionMove);
		optionWeather = EncryptedPlayerPrefs.GetInt("optionWeather", optionWeather);
		optionButton = EncryptedPlayerPrefs.GetInt("optionButton", optionButton);
		optionVibrate = EncryptedPlayerPrefs.GetInt("optionVibrate", optionVibrate);
	}

	public int GetBGMOption() {
		return optionBGM;
	}

	public int GetSFXOption() {
		return optionSFX;
	}

	public int GetMoveType() {
		return optionMove;
	}

	public int GetWeatherOption() {
		return optionWeather;
	}

	public int GetButtonOption() {
		return optionButton;
	}

	public int GetVibrateOption() {
		return optionVibrate;
	}

	public bool IsOpend() {
		// Reports the panel's own active flag, not whether it is active in the hierarchy.
		return objOptionPanel.activeSelf;
	}
}
