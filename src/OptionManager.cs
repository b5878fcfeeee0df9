using UnityEngine;

public class OptionManager : MonoBehaviour {

	private static OptionManager instance;

	private int optionBGM = 1;
	private int optionSFX = 1;
	private int optionMove;
	private int optionWeather = 1;
	private int optionButton = 1;
	private int optionVibrate;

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
		objOptionPanel.SetActive(true);

		UpdateOption();
	}

	public void CloseOption() {
		objOptionPanel.SetActive(false);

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

	void UpdateOption() {
		Transform tOn = GameObject.Find("BGMOnButton").transform.Find("Background");
		Transform ftOn = GameObject.Find("BGMOffButton").transform.Find("Background");
		if(optionBGM == 1) {
			tOn.GetComponent<UISprite>().color = OnColor;
			ftOn.GetComponent<UISprite>().color = OffColor;
		}
		else {
			tOn.GetComponent<UISprite>().color = OffColor;
			ftOn.GetComponent<UISprite>().color = OnColor;
		}

		Transform ts = GameObject.Find("SFXOnButton").transform.Find("Background");
		Transform ss = GameObject.Find("SFXOffButton").transform.Find("Background");
		if(optionSFX == 1) {
			ts.GetComponent<UISprite>().color = OnColor;
			ss.GetComponent<UISprite>().color = OffColor;
		}
		else {
			ts.GetComponent<UISprite>().color = OffColor;
			ss.GetComponent<UISprite>().color = OnColor;
		}

		Transform tw = GameObject.Find("WeatherOnButton").transform.Find("Background");
		Transform fw = GameObject.Find("WeatherOffButton").transform.Find("Background");
		if(optionWeather == 1) {
			tw.GetComponent<UISprite>().color = OnColor;
			fw.GetComponent<UISprite>().color = OffColor;
		}
		else {
			tw.GetComponent<UISprite>().color = OffColor;
			fw.GetComponent<UISprite>().color = OnColor;
		}
			
		Transform tt = GameObject.Find("LPRSButton").transform.Find("Background");
		Transform ft = GameObject.Find("LSRPButton").transform.Find("Background");
		if(optionButton == 1) {
			tt.GetComponent<UISprite>().color = OnColor;
			ft.GetComponent<UISprite>().color = OffColor;
		}
		else {
			tt.GetComponent<UISprite>().color = OffColor;
			ft.GetComponent<UISprite>().color = OnColor;
		}

		Transform tv = GameObject.Find("VibrateOnButton").transform.Find("Background");
		Transform fv = GameObject.Find("VibrateOffButton").transform.Find("Background");
		if(optionVibrate == 1) {
			tv.GetComponent<UISprite>().color = OnColor;
			fv.GetComponent<UISprite>().color = OffColor;
		}
		else {
			tv.GetComponent<UISprite>().color = OffColor;
			fv.GetComponent<UISprite>().color = OnColor;
		}
	}

	/*		Save&Load		*/
	
	public void SaveOption() {
		EncryptedPlayerPrefs.SetInt("optionBGM", optionBGM);
		EncryptedPlayerPrefs.SetInt("optionSFX", optionSFX);
		EncryptedPlayerPrefs.SetInt("optionMove", optionMove);
		EncryptedPlayerPrefs.SetInt("optionWeather", optionWeather);
		EncryptedPlayerPrefs.SetInt("optionButton", optionButton);
		EncryptedPlayerPrefs.SetInt("optionVibrate", optionVibrate);
	}
	
	public void LoadOption() {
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
		return objOptionPanel.activeSelf;
	}
}
