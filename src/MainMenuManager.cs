/*
 * Runs the title menu. On start it reads the game state, mode, owned artifacts and high score from
 * EncryptedPlayerPrefs, sets fonts for the system language, fills the artifact grid and starts the
 * title music; after that it answers button callbacks and the Escape key. Each panel is a
 * GameObject switched on or off, and CanUseMenu blocks the main buttons while certain dialogs are
 * open. A new game goes from the mode panel to the character panel, then to the artifact equip
 * panel if any artifact is owned, then to the prologue (Story) or straight to MainScene. Continue
 * goes to the equip panel or straight to MainScene. Owned artifacts are a 20-character '0'/'1'
 * string, and equipped ones are three slot numbers where 0 means empty; both are written to prefs
 * together with the state and mode just before MainScene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake with no duplicate check, so the most recently awakened instance is the one the
	/// static property returns.
	/// </summary>
	private static MainMenuManager instance;
	
	public GameObject objMap1;
	public GameObject objMap2;
	
	public UILabel labelTitle;
	public GameObject objContinue;
	
	public GameObject objDialogNew;
	public GameObject objDialogExit;
	
	public GameObject objDialogSaveCloud;
	public GameObject objArtifactPanel;
	public GameObject objCredit;
	public GameObject objMenu;
	public GameObject objPrologue;

	public GameObject objArtifactItem;
	public GameObject objArtifactLabel;
	public GameObject objOptionWindow;
	public GameObject objOptionPanel;
	
	public GameObject objCloudPanel;
	public GameObject objCloudIcon;
	
	public GameObject objCharacterPanel;

	public UILabel labelTooltip;
	public UILabel labelErrorLock;
	public UILabel labelErrorEndless;
	public UILabel labelErrorCheat;
	public UILabel labelMessage;
	
	/// <summary>
	/// Equipped artifact numbers for the three slots, each 1..20, with 0 meaning an empty slot; the
	/// numbers index artifactTexture as n-1.
	/// </summary>
	public int charArtifact1 = 0;
	public int charArtifact2 = 0;
	public int charArtifact3 = 0;
	
	public UITexture textureArtifact1;
	public UITexture textureArtifact2;
	public UITexture textureArtifact3;
	
	public UILabel lvArtfact1;
	public UILabel lvArtfact2;
	public UILabel lvArtfact3;
	
	/// <summary>
	/// Artifact icons; artifact n is at index n-1 and is loaded from "texture/artifact/n".
	/// </summary>
	UnityEngine.Object[] artifactTexture = new UnityEngine.Object[20];
	private Color32 lerpedColor;
	private Color32 originColor;
	private Color32 targetColor;
	/// <summary>
	/// Lerp parameter for the title colour cycle; FixedUpdate adds 0.01 per step and resets it to 0
	/// when the target colour is reached.
	/// </summary>
	private float colorOffset = 0.0f;
	
	private Texture mapTexture;
	
	/// <summary>
	/// Takes "new" or "continue"; "new" hides the Continue button in LoadGameState.
	/// </summary>
	public string gameState = "new";
	public string gameMode = "Story";
	/// <summary>
	/// Holds the mode from before a Story/Endless choice, so that EquipArtifactCancel can put it
	/// back.
	/// </summary>
	public string prevGameMode;
	
	/// <summary>
	/// One character per artifact: artifact n is owned when character n-1 is '1'.
	/// </summary>
	private string artifact = "00000000000000000000";
	public UILabel gameStateLabel;
	
	public Font krFont;
	public Font enFont;
	public Font jaFont;
	public Font chFont;
	public Font ruFont;
	public Font vnFont;
	public Font pickupFont;
	public Font unicodeFont;
	
	public UILabel labelArtifact;
	public UILabel labelEquip;
	public UILabel labelPrologue;
	public UILabel labelTouch;
	public UILabel labelArtifactOk;
	public UILabel labelArtifactCancel;
	
	public GameObject exitGame;
	public GameObject newGame;
	
	public GameObject objModePanel;
	public GameObject objArtifactLock;
	public GameObject objGooglePanel;
	
	public GameObject gridArtifact;
	public GameObject prefabArtifact;
	public bool bInit;
	
	int highscore;
	/// <summary>
	/// Always highscore XOR 932722040 after SetHighscore; GetHighscore compares the two to detect a
	/// changed value.
	/// </summary>
	int highscoreCheckSum;
	
	/// <summary>
	/// 0 when the equip panel was reached through New Game and 1 when reached through Continue;
	/// EquipArtifactOK branches on it.
	/// </summary>
	int clickType = 0;
	
	public bool isAdmob;
	
	public static MainMenuManager Instance 
	{
		get {return instance;}
	}
	
	void Awake()
	{
		instance = this;
		
		// The keys are filled in before the GetInt below, so every encrypted read in this class
		// runs after they are set.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

		
		// If the inspector flag is on, all stored prefs are wiped before anything is read.
		if(bInit)
			PlayerPrefs.DeleteAll();
		
		// A stored RemoveAds value of 1 turns off isAdmob; while isAdmob stays true the cloud icon
		// is hidden.
		int remove = EncryptedPlayerPrefs.GetInt("RemoveAds", 0);
		if(remove == 1)
			isAdmob = false;
		if(isAdmob)
			DisableCloud();
	}

	// Use this for initialization
	void Start ()
	{
		// Title colour starts at one random colour and fades toward a second random colour.
		originColor.r = GetRandColor();
		originColor.g = GetRandColor();
		originColor.b = GetRandColor();
		originColor.a = 255;
		
		targetColor.r = GetRandColor();
		targetColor.g = GetRandColor();
		targetColor.b = GetRandColor();
		targetColor.a = 255;
		
		labelTitle.color = targetColor;
		
		// The order matters: textures and the owned-artifact string must be loaded before
		// UpdateArtifact builds the grid, and game state must be loaded before the Continue button
		// is shown or hidden.
		LoadArtifactResources();
		LoadMap();
		LoadGameState();
		LoadArtifact();

		SetLanguage();

		UpdateArtifact();
		UpdateHighscore();
		
		OptionManager.Instance.LoadOption();
		SoundManager.Instance.ApplySFXOption();
		SoundManager.Instance.LoadSounds();
		SoundManager.Instance.PlayBGM("sfx_bgm_title_01", 1);
	}
	
	void QueryPaid()
	{
		
	}
	
	public void DisableCloud()
	{
		objCloudIcon.SetActive(false);
	}
	
	public void EnableCloud()
	{
		objCloudIcon.SetActive(true);
	}
	
	void Update()
	{
		// Escape closes the first open panel in this priority order; when none is open it shows
		// the exit dialog.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(objDialogNew.activeSelf)
				CancelNewGame();
			else if(objDialogExit.activeSelf)
				CancelExit();
			else if(objCredit.activeSelf)
			{
				objCredit.SetActive(false);
				objMenu.SetActive(true);
			}
			else if(objOptionPanel.activeSelf)
			{
				CloseOption();
			}
			else if(objModePanel.activeSelf)
			{
				objModePanel.SetActive(false);
			}
			else if(objGooglePanel.activeSelf)
			{
				objGooglePanel.SetActive(false);
			}
			else if(objCloudPanel.activeSelf)
			{
				objCloudPanel.SetActive(false);
			}
			else if(objDialogSaveCloud.activeSelf)
			{
				objDialogSaveCloud.SetActive(false);
			}
			else if(objCharacterPanel.activeSelf)
			{
				objCharacterPanel.SetActive(false);
				// Reloads the saved state and mode so that a half-finished Story/Endless choice is
				// dropped.
				LoadGameState();
			}
			else
				objDialogExit.SetActive(true);
		}
	}

	void FixedUpdate() 
	{
		// Color32.Lerp clamps t to 0..1, so once colorOffset passes 1 (about 100 fixed steps) the
		// result equals targetColor and the match check below triggers.
		lerpedColor = Color32.Lerp(originColor, targetColor, colorOffset);
        colorOffset += 0.01f;
		labelTitle.color = lerpedColor;
        
		if(IsSameColor(lerpedColor, targetColor))
		{
			// The colour just reached becomes the new start point and a fresh random target is
			// drawn, so the title cycles colours with no end.
			colorOffset = 0;
			originColor = lerpedColor;
			
			targetColor.r = GetRandColor();
			targetColor.g = GetRandColor();
			targetColor.b = GetRandColor();
			targetColor.a = 255;
		}
	}
	
	void SetLanguage()
	{
		// Uses the enum name of the device language; for example SystemLanguage.SerboCroatian
		// gives "SerboCroatian", which maps to "Croatian" below.
		string language = Application.systemLanguage.ToString();
		
		TextAsset wordData = Resources.Load("Localization") as TextAsset;
		
		Localization.Load(wordData);
		
		switch(language) 
		{
		case "Korean":
			Localization.language = "Korean";
	
			pickupFont = krFont;
			
			LocalizeProceed();
			break;
			
		case "Japanese":
			Localization.language = "Japanese";
			
			pickupFont = jaFont;
			
			LocalizeProceed();
			break;
			
		case "ChineseTraditional":
			Localization.language = "ChineseTraditional";
			
			pickupFont = chFont;
			
			LocalizeProceed();
			break;
			
		case "Portuguese":
			Localization.language = "Portuguese";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			
			break;
		
		case "German":
			Localization.language = "German";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			break;
			
		case "Russian":
			Localization.language = "Russian";
			
			pickupFont = ruFont;
			
			LocalizeProceed();
			break;
			
		case "Vietnamese":
			Localization.language = "Vietnamese";
			
			pickupFont = vnFont;
			
			LocalizeProceed();
			
			// Only Vietnamese widens the prologue line spacing, and it does so after the font
			// swap.
			labelPrologue.spacingY = 25;
			break;
		
		case "Spanish":
			Localization.language = "Spanish";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			break;
			
		case "Italian":
			Localization.language = "Italian";
		
			pickupFont = enFont;
			
			LocalizeProceed();
			break;
		
		case "Turkish":
			Localization.language = "Turkish";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			break;
		
		case "SerboCroatian":
			Localization.language = "Croatian";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			break;
			
		case "French":
			Localization.language = "French";
			
			pickupFont = enFont;
			
			LocalizeProceed();
			break;	
			
		// English and any unlisted language skip LocalizeProceed, so the fonts set in the scene
		// stay as they are.
		default:
			Localization.language = "English";
			
			break;
		}
	}
	
	/// <summary>
	/// Applies pickupFont to every text label in the menu. GameObject.Find returns only active
	/// objects, and transform.Find returns only direct children, so each name path must match the
	/// scene hierarchy exactly.
	/// </summary>
	private void LocalizeProceed()
	{
		// title
		GameObject.Find("Title").GetComponent<UILabel>().trueTypeFont = pickupFont;
		GameObject.Find("Title").GetComponent<UILabel>().fontSize = 120;
		
		// main menu
		GameObject.Find("NewGame").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objContinue.GetComponent<UILabel>().trueTypeFont = pickupFont;
		GameObject.Find("Credit").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objArtifactLabel.GetComponent<UILabel>().trueTypeFont = pickupFont;
		objArtifactLabel.GetComponent<UILabel>().fontSize = 30;
		
		// Mode panel
		objModePanel.transform.Find("StoryMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.Find("EndlessMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// character panel
		objCharacterPanel.transform.Find("SelectLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.Find("Knight").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.Find("Sorceress").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// messge label
		labelTooltip.trueTypeFont = pickupFont;
		labelTooltip.fontSize = 35;
		
		labelArtifact.trueTypeFont = pickupFont;
		labelEquip.trueTypeFont = pickupFont;
		labelPrologue.trueTypeFont = pickupFont;
		labelTouch.trueTypeFont = pickupFont;
		labelArtifactOk.trueTypeFont = pickupFont;
		labelArtifactCancel.trueTypeFont = pickupFont;
		labelErrorLock.trueTypeFont = pickupFont;
		labelErrorEndless.trueTypeFont = pickupFont;
		
		// exit dialog
		exitGame.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		exitGame.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		exitGame.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// new game dialog
		newGame.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		newGame.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		newGame.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// save cloud dialog
		objDialogSaveCloud.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find("Accept").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find("Cancel").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// option panel
		objOptionWindow.transform.Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("labelWeather").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("labelMusic").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("labelSound").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("labelButton").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("labelVibrate").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// google panel
		objGooglePanel.transform.Find("Ranking").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGooglePanel.transform.Find("Achievement").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGooglePanel.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// cloud panel
		objCloudPanel.transform.Find("Save").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCloudPanel.transform.Find("Load").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCloudPanel.transform.Find("CloseButton").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// menu Panel button
		objMenu.transform.Find("Cloud").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.Find("Option").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.Find("Nanoo").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.Find("Share").Find("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

	}
	
	/// <summary>
	/// Alpha is ignored here; both colours always have alpha 255.
	/// </summary>
	private bool IsSameColor(Color32 a, Color32 b)
	{
		if(a.r == b.r && a.g == b.g && a.b == b.b)
			return true;
		else
			return false;
	}
	
	private byte GetRandColor()
	{
		// The int overload of Random.Range excludes the upper bound, so the result is 0..255.
		return (byte)UnityEngine.Random.Range(0, 256);
	}

	private void LoadMap()
	{
		// Random.Range with ints excludes 13, so index is 1..12. For example, 7 gives
		// "oryx_16bit_background_007" and 12 gives "oryx_16bit_background_012".
		int index = UnityEngine.Random.Range(1, 13);
		string text = "oryx_16bit_background_"; 
		if(index < 10)
			text += "00" + index.ToString();
		else
			text += "0" + index.ToString();
		
		mapTexture = Resources.Load("texture/map_nocolor/" + text) as Texture;
	
		// Both map objects share the same loaded texture.
		objMap1.GetComponent<Renderer>().material.mainTexture = mapTexture;
		objMap2.GetComponent<Renderer>().material.mainTexture = mapTexture;
	}
	
	public void ClickNewGame()
	{
		if(!CanUseMenu())
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false);
		clickType = 0;
		
		// If a saved game exists, the user must first confirm in the new-game dialog;
		// ActiveSelectMode then opens the mode panel.
		if(gameState == "continue")
		{
			objDialogNew.SetActive(true);
		}	
		else
		{
			objModePanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Called after a character is chosen. If any artifact is owned, the equip panel opens with the
	/// third slot unlocked; otherwise Story shows the prologue and Endless loads the game at once.
	/// </summary>
	private void RunNewGame()
	{
		if(GetCountArtifact() > 0)
		{
			objMenu.SetActive(false);
			objArtifactPanel.SetActive(true);
			objArtifactLock.SetActive(false);
			UpdateHaveArtifact();
		}
		else
		{
			if(gameMode == "Story")
			{
				objMenu.SetActive(false);
				objPrologue.SetActive(true);
			}
			else
				NewGame();
		}
	}

	public void EquipArtifactOK()
	{
		// clickType 0 starts a new game: Story passes through the prologue, and Endless loads at
		// once.
		if(clickType == 0)
		{
			if(gameMode != "Endless")
			{
				objArtifactPanel.SetActive(false);
				objPrologue.SetActive(true);
			}
			else
				NewGame();
		}
		else
		{
			ContinueGame();
		}
	}

	public void EquipArtifactCancel()
	{
		objArtifactPanel.SetActive(false);
		objModePanel.SetActive(false);
		objMenu.SetActive(true);
		
		// Clears the equipped slots, then sets the mode back to the value from before the
		// Story/Endless choice.
		InitCharaterArtifact();
		
		gameMode = prevGameMode;
		// Stored values win here, because LoadGameState uses the current fields only as defaults.
		LoadGameState();
	}

	public void NewGame()
	{
		gameState = "new";
		// State, mode and equipped artifacts are written to prefs before MainScene loads.
		SaveGameState();
		SaveCharArtifact();
		
		Application.LoadLevel("MainScene"); 
	}

	public void ContinueGame()
	{
		gameState = "continue";
		SaveGameState();
		SaveCharArtifact();
		
		Application.LoadLevel("MainScene"); 
	}
	
	public void ClickContinue()
	{
		
		if(!CanUseMenu())
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false);
		
		clickType = 1;
		
		// As in RunNewGame, owned artifacts cause a stop at the equip panel first, with clickType
		// 1 so that OK continues the game.
		if(GetCountArtifact() > 0)
		{
			objMenu.SetActive(false);
			objArtifactPanel.SetActive(true);
			objArtifactLock.SetActive(false);
			UpdateHaveArtifact();
		}
		else
			ContinueGame();
	}	  

	public void ClickCredit()
	{
		if(!CanUseMenu())
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false);
		objCredit.SetActive(true);
		objMenu.SetActive(false);
	}
	
	/// <summary>
	/// The two checks are independent: a click closes the credits and, if the prologue is showing,
	/// also starts the new game.
	/// </summary>
	public void OnClick()
	{
		if(objCredit.activeSelf)
		{
			objCredit.SetActive(false);
			objMenu.SetActive(true);
		}
		
		if(objPrologue.activeSelf)
		{
			NewGame();
		}
	}
	
	//Story New Game
	public void StoryNewGame()
	{
		gameState = "new";
		// Keeps the old mode so that cancelling on the equip panel can restore it.
		prevGameMode = gameMode;
		gameMode = "Story";
		
		ActiveSelectCharacter();
	}
	
	//Endless New Game
	public void EndlessNewGame()
	{
		gameState = "new";
		prevGameMode = gameMode;
		gameMode = "Endless";
		ActiveSelectCharacter();
	}
	
	public void CancelNewGame()
	{
		objDialogNew.SetActive(false);
	}
	
	public void AcceptExit()
	{
		objDialogExit.SetActive(false);
		TnkAd.Plugin.Instance.prepareInterstitialAd("exit_full_banner", "testhandler");
		Application.Quit();
	}
	
	public void CancelExit()
	{
		objDialogExit.SetActive(false);
	}
	
	private void SaveGameState()
	{
		EncryptedPlayerPrefs.SetString("GameState", gameState);
		EncryptedPlayerPrefs.SetString("GameMode", gameMode);
	}
	
	private void LoadGameState()
	{
		// Each stored value falls back to the current field when missing, so the first run keeps
		// "new" and "Story".
		gameState = EncryptedPlayerPrefs.GetString("GameState", gameState);
		gameMode = EncryptedPlayerPrefs.GetString("GameMode", gameMode);
		prevGameMode = gameMode;
	
		if(gameState == "new")
			objContinue.SetActive(false);
		else
			objContinue.SetActive(true);
	}
	
	public void LoadArtifact()
	{
		artifact = EncryptedPlayerPrefs.GetString("artifact", artifact);
		
		// A 10-character string is padded with ten '0's so that indexes 11..20 exist.
		if(artifact.Length == 10)
			artifact = artifact + "0000000000";
	}
	
	/// <summary>
	/// num is 1-based: SetArtifact(3) replaces character 2 with '1'. Only the in-memory string
	/// changes; nothing is saved here.
	/// </summary>
	public void SetArtifact(int num)
	{
		string temp = artifact.Remove(num - 1,1);
		temp = temp.Insert(num - 1,"1");
		
		artifact = temp;
	}
	
	public int GetArtifactState(int num)
	{
		// 1-based like SetArtifact; returns 0 or 1 after parsing the single character.
		return(int.Parse(artifact.Substring(num -1, 1)));
	}
	
	private void LoadArtifactResources()
	{
		for(int i = 0; i < 20; i++)
		{
			artifactTexture[i] = Resources.Load("texture/artifact/" + (i + 1).ToString(),typeof(Texture));
		}
	}
	
	/// <summary>
	/// Uses prefabArtifact as a template: its texture, level label and name are set for artifact i,
	/// and it is cloned into the grid only if owned. For example, with 7 artifacts owned the
	/// counter reads "7/20" and 7 clones are added.
	/// </summary>
	private void UpdateArtifact()
	{
		UILabel artifactsNum = GameObject.Find("ArtifactsNum").GetComponent<UILabel>();
		artifactsNum.text = GetCountArtifact().ToString() + "/20";
		
		for(int i = 1; i <= 20; i++)
		{
			prefabArtifact.GetComponent<UITexture>().mainTexture = artifactTexture[i - 1] as Texture;

			GameObject label = prefabArtifact.transform.Find("Label").gameObject;
			
			// Only artifacts 11..20 have levels; GetArtifactLevel returns 0 for the rest.
			if( i > 10 )
				label.GetComponent<UILabel>().text = "Lv." + GetArtifactLevel(i);
			else
				label.GetComponent<UILabel>().text = string.Empty;
			
			prefabArtifact.name = i.ToString();
			
			if(isHaveArtifact(i-1))
			{
				NGUITools.AddChild(gridArtifact, prefabArtifact);
			}
			
		}
		// Lays out the added clones in the grid.
		gridArtifact.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Unlike GetArtifactState, num here is a 0-based index into the string.
	/// </summary>
	private bool isHaveArtifact(int num)
	{
		if(artifact.Substring(num,1) == "1")
			return true;
			
		return false;
	}
	
	private int GetCountArtifact()
	{
		int cnt = 0;
		// Counts the '1' characters along the whole string, so after padding the maximum is 20.
		for(int i = 0; i < artifact.Length; i++)
		{
			if(artifact.Substring(i, 1) == "1")
				cnt++;
		}
		
		return cnt;
	}
	
	/// <summary>
	/// Goes through the active transforms under the equip panel. Each one named "1".."20" shows its
	/// Texture child only if that artifact is owned, and owned artifacts 11..20 also get a level
	/// label.
	/// </summary>
	private void UpdateHaveArtifact()
	{
		Transform[] objects = objArtifactPanel.GetComponentsInChildren<Transform>();		
		
		foreach(Transform t in objects)
		{
			for(int i = 1; i <= 20; i++)
			{
				if(t.name == i.ToString())
				{
					if(GetArtifactState(i) == 1)
					{
						t.transform.Find("Texture").gameObject.SetActive(true);
						if( i > 10 )
						{
							t.transform.Find("Texture").Find("Label").GetComponent<UILabel>().text = 
								"Lv." + GetArtifactLevel(i);
						}
					}
					else
					{
						t.transform.Find("Texture").gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	private UITexture GetArtifactTexture(int num)
	{
		// Looks up the equip panel's direct child named after the artifact number, then its
		// "Texture" child.
		return (objArtifactPanel.transform.Find(num.ToString()).transform.Find("Texture").gameObject.GetComponent<UITexture>());
	}
	
	/// <summary>
	/// Shows each slot's icon, or clears it when the slot is 0.
	/// </summary>
	private void UpdateCharArtifact()
	{
		if(charArtifact1 > 0)
			textureArtifact1.mainTexture = artifactTexture[charArtifact1 - 1] as Texture;
		else
			textureArtifact1.mainTexture = null;
		
		if(charArtifact2 > 0)
			textureArtifact2.mainTexture = artifactTexture[charArtifact2 - 1] as Texture;
		else
			textureArtifact2.mainTexture = null;
		
		if(charArtifact3 > 0)
			textureArtifact3.mainTexture = artifactTexture[charArtifact3 - 1] as Texture;
		else
			textureArtifact3.mainTexture = null;
	}
	
	public void Click_1()
	{
		CharacterArtifactProcess(1);
	}
	
	public void Click_2()
	{
		CharacterArtifactProcess(2);
	}
	
	public void Click_3()
	{
		CharacterArtifactProcess(3);
	}
	
	public void Click_4()
	{
		CharacterArtifactProcess(4);
	}
	
	public void Click_5()
	{
		CharacterArtifactProcess(5);
	}
	
	public void Click_6()
	{
		CharacterArtifactProcess(6);
	}
	
	public void Click_7()
	{
		CharacterArtifactProcess(7);
	}
	
	public void Click_8()
	{
		CharacterArtifactProcess(8);
	}
	
	public void Click_9()
	{
		CharacterArtifactProcess(9);
	}
	
	public void Click_10()
	{
		CharacterArtifactProcess(10);
	}
	
	public void Click_11()
	{
		CharacterArtifactProcess(11);
	}
	
	public void Click_12()
	{
		CharacterArtifactProcess(12);
	}
	
	public void Click_13()
	{
		CharacterArtifactProcess(13);
	}
	
	public void Click_14()
	{
		CharacterArtifactProcess(14);
	}
	
	public void Click_15()
	{
		CharacterArtifactProcess(15);
	}
	
	public void Click_16()
	{
		CharacterArtifactProcess(16);
	}
	
	public void Click_17()
	{
		CharacterArtifactProcess(17);
	}
	
	public void Click_18()
	{
		CharacterArtifactProcess(18);
	}
	
	public void Click_19()
	{
		CharacterArtifactProcess(19);
	}
	
	public void Click_20()
	{
		CharacterArtifactProcess(20);
	}
	
	/// <summary>
	/// Shared handler for Click_1..Click_20. An artifact that is not owned is ignored. Otherwise it
	/// goes into the first empty slot and its icon in the panel is hidden; if all allowed slots are
	/// full, nothing is assigned.
	/// </summary>
	private void CharacterArtifactProcess(int num)
	{
		if(GetArtifactState(num) == 0)
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_item_select_01", false);
		
		if(charArtifact1 == 0)
		{
			charArtifact1 = num;
			
			if( num > 10 )
				lvArtfact1.text = "Lv." + GetArtifactLevel(num);
			
			GetArtifactTexture(num).gameObject.SetActive(false);
		}
		else if(charArtifact2 == 0)
		{
			charArtifact2 = num;
			
			if( num > 10 )
				lvArtfact2.text = "Lv." + GetArtifactLevel(num);
			
			GetArtifactTexture(num).gameObject.SetActive(false);
		}
		else if(charArtifact3 == 0 && objArtifactLock.activeSelf == false)
		{
			charArtifact3 = num;
			
			if( num > 10 )
				lvArtfact3.text = "Lv." + GetArtifactLevel(num);
			
			GetArtifactTexture(num).gameObject.SetActive(false);
		}
		
		UpdateCharArtifact();
	}
	
	
	/// <summary>
	/// Empties slot 1 and shows its artifact again in the panel; ClickCharArtifact_2 and _3 do the
	/// same for their slots.
	/// </summary>
	public void ClickCharArtifact_1()
	{
		if(charArtifact1 == 0)
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false);
		
		textureArtifact1.mainTexture = null;
		GetArtifactTexture(charArtifact1).gameObject.SetActive(true);
		charArtifact1 = 0;
		lvArtfact1.text = string.Empty;
	}
	
	public void ClickCharArtifact_2()
	{
		if(charArtifact2 == 0)
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false);
		
		textureArtifact2.mainTexture = null;
		GetArtifactTexture(charArtifact2).gameObject.SetActive(true);
		charArtifact2 = 0;
		lvArtfact2.text = string.Empty;
	}
	
	public void ClickCharArtifact_3()
	{
		if(charArtifact3 == 0)
			return;
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false);
		
		textureArtifact3.mainTexture = null;
		GetArtifactTexture(charArtifact3).gameObject.SetActive(true);
		charArtifact3 = 0;
		lvArtfact3.text = string.Empty;
	}
	
	private void SaveCharArtifact()
	{
		EncryptedPlayerPrefs.SetInt("charArtifact1", charArtifact1);
		EncryptedPlayerPrefs.SetInt("charArtifact2", charArtifact2);
		EncryptedPlayerPrefs.SetInt("charArtifact3", charArtifact3);
	}
	
	
	private void UpdateHighscore()
	{
		// GetInt is called with no default, and the value passes through SetHighscore so the
		// checksum matches.
		SetHighscore(EncryptedPlayerPrefs.GetInt("highscore"));
		GameObject.Find("highscoreLabel").GetComponent<UILabel>().text = GetHighscore().ToString();
	}
	
	public void ConnectEveryplay()
    {
		
    }
	
	public void OpenOption()
	{
		if(!CanUseMenu())
			return;
		
		objMenu.SetActive(false);
		OptionManager.Instance.OpenOption();
	}
	
	public void CloseOption()
	{
		OptionManager.Instance.CloseOption();
		objMenu.SetActive(true);
	}
	
	private int GetIntClearTime(float data)
	{
		// Converts seconds to whole milliseconds, for example 12.5 gives 12500.
		return (int)System.TimeSpan.FromSeconds(data).TotalMilliseconds;
	}
	
	private void CheckEveryPlay()
	{
	}
	
	public void DisplayErrorLock()
	{
		labelErrorLock.gameObject.SetActive(true);
		
		// Cancelling first restarts the 1.5 s timer, so repeated calls keep the label up until 1.5
		// s after the last call.
		CancelInvoke("DisableErrorLock");
		Invoke("DisableErrorLock", 1.5f);
	}
	
	private void DisableErrorLock()
	{
		labelErrorLock.gameObject.SetActive(false);
	}
	
	public void DisplayErrorEndless()
	{
		labelErrorEndless.gameObject.SetActive(true);
		
		CancelInvoke("DisableErrorEndless");
		Invoke("DisableErrorEndless", 1.5f);
	}
	
	private void DisableErrorEndless()
	{
		labelErrorEndless.gameObject.SetActive(false);
	}
	
	public void ActiveSelectMode()
	{
		objDialogNew.SetActive(false);
		objModePanel.SetActive(true);
	}
	
	/// <summary>
	/// Maps artifacts 11..20 to their stored level keys; any other number returns 0.
	/// </summary>
	private int GetArtifactLevel(int num)
	{
		int lv = 0;
		
		switch(num)
		{
		case 11:
			lv = EncryptedPlayerPrefs.GetInt("NecklaceManaLevel");
			break;
			
		case 12:
			lv = EncryptedPlayerPrefs.GetInt("NecklaceTreasureLevel");
			break;
			
		case 13:
			lv = EncryptedPlayerPrefs.GetInt("JewelProtectectionLevel");
			break;
			
		case 14:
			lv = EncryptedPlayerPrefs.GetInt("SpellBookRecluseLevel");
			break;
			
		case 15:
			lv = EncryptedPlayerPrefs.GetInt("SpellBookDestroyerLevel");
			break;
			
		case 16:
			lv = EncryptedPlayerPrefs.GetInt("RingHealthLevel");
			break;
			
		case 17:
			lv = EncryptedPlayerPrefs.GetInt("RingManaLevel");
			break;
		
		case 18:
			lv = EncryptedPlayerPrefs.GetInt("FeatherGriffonLevel");
			break;
			
		case 19:
			lv = EncryptedPlayerPrefs.GetInt("CandlestickLuckLevel");
			break;
			
		case 20:
			lv = EncryptedPlayerPrefs.GetInt("LampMagicLevel");
			break;
		}
		
		return lv;
	}
	
	public void CloseMode()
	{
		objModePanel.SetActive(false);
	}
	
	/// <summary>
	/// Empties all three slots and their level labels, then clears the slot icons.
	/// </summary>
	private void InitCharaterArtifact()
	{
		charArtifact1 = 0;
		charArtifact2 = 0;
		charArtifact3 = 0;
		
		lvArtfact1.text = string.Empty;
		lvArtfact2.text = string.Empty;
		lvArtfact3.text = string.Empty;
		
		UpdateCharArtifact();
	}
	
	private void SetHighscore(int data)
	{
		highscore	 		= 	data;
		highscoreCheckSum 	= 	highscore ^ 932722040;
	}
	
	private int GetHighscore()
	{
		// A mismatch means highscore changed without SetHighscore. The menu then reports a cheat,
		// quits, and returns 0.
		if(( highscore ^ 932722040 ) != highscoreCheckSum)
		{
			ProceedCheatUser("highscore");
			return 0;
		}
		
		return highscore;
	}
	
	private void ProceedCheatUser(string temp)
	{
		labelErrorCheat.gameObject.SetActive(true);
		Application.Quit();
	}
	
	public void OpenGooglePlay()
	{
		if(!CanUseMenu())
			return;
		
		objGooglePanel.SetActive(true);
	}
	
	public void CloseGooglePlay()
	{
		objGooglePanel.SetActive(false);
	}
	
	public void ClickRanking()
	{
		// Leaderboard index 1 is used for Endless and 0 for any other mode.
		if(gameMode == "Endless")
			SocialManager.Instance.PostToLeaderboardHighscore(GetHighscore(), 1);
		else
			SocialManager.Instance.PostToLeaderboardHighscore(GetHighscore(), 0);
		
		int cleat = EncryptedPlayerPrefs.GetInt("clearTime", 0);
		
		// Clear time and save-kingdom values are posted only when they are non-zero.
		if(cleat != 0)
			SocialManager.Instance.PostToLeaderboardCleartime(cleat);
		
		int save = EncryptedPlayerPrefs.GetInt("saveKingdom", 0);
		
		if(save != 0)
			SocialManager.Instance.PostToLeaderboardSavetime(save);
		
		SocialManager.Instance.ShowRanking();
	}
	
	public void ClickAchivement()
	{
		SocialManager.Instance.ShowAchievementsUI();
	}
	
	public void OpenCloud()
	{
		if(!CanUseMenu())
			return;
		
		objCloudPanel.SetActive(true);
	}
	
	public void CloseCloud()
	{
		objCloudPanel.SetActive(false);
	}
	
	public void SaveToCloud()
	{
		CloudManager.Instance.SaveToCloud();
	}
	
	public void LoadFromCloud()
	{
		CloudManager.Instance.LoadFromCloud(false);
		objCloudPanel.SetActive(false);
	}
	
	/// <summary>
	/// After a successful load, MenuScene is reloaded so that every field is read again from prefs.
	/// </summary>
	public void OnCloudLoadState(bool bResult)
	{
		if(bResult)
		{
			DisplayMessage("Load from cloud completed.");
			Application.LoadLevel("MenuScene");
		}
		else
		{
			DisplayMessage("Load from cloud failed.");
		}
	}
	
	public void OnCloudSaveState(bool bResult)
	{
		if(bResult)
		{
			DisplayMessage("Save to cloud completed.");
		}
		else
		{
			DisplayMessage("Save to cloud Failed.");
		}
	}
	
	/// <summary>
	/// Shows the text for 1.5 s; a new call replaces the text and restarts the timer.
	/// </summary>
	public void DisplayMessage(string text)
	{
		labelMessage.text = text;
		labelMessage.gameObject.SetActive(true);
		
		CancelInvoke("DisableMessage");
		Invoke("DisableMessage", 1.5f);
	}
	
	private void DisableMessage()
	{
		labelMessage.gameObject.SetActive(false);
	}
	
	public void AcceptSaveCloud()
	{
		DeactiveSaveCloudDialog();
		SaveToCloud();
	}
	
	public void ActiveSaveCloudDialog()
	{
		objCloudPanel.SetActive(false);
		objDialogSaveCloud.SetActive(true);
	}
	
	public void DeactiveSaveCloudDialog()
	{
		objDialogSaveCloud.SetActive(false);
	}
	
	/// <summary>
	/// The main buttons are blocked while any of these dialogs or panels is active; the credits and
	/// option panels are not checked here.
	/// </summary>
	private bool CanUseMenu()
	{
		if(objDialogNew.activeSelf || objDialogExit.activeSelf || objGooglePanel.activeSelf
		|| objModePanel.activeSelf || objCloudPanel.activeSelf || objDialogSaveCloud.activeSelf
		|| objCharacterPanel.activeSelf)
			return false;
		else
			return true;
	}
	
	public void SelectKnight()
	{
		// The chosen character is stored as 1 for the knight and 2 for the sorcerer.
		EncryptedPlayerPrefs.SetInt("SelectCharacter", 1);
		CloseSelectCharacter();
		RunNewGame();
	}
	
	public void SelectSorcerer()
	{
		EncryptedPlayerPrefs.SetInt("SelectCharacter", 2);
		CloseSelectCharacter();
		RunNewGame();
	}
	
	public void CloseSelectCharacter()
	{
		objCharacterPanel.SetActive(false);
	}
	
	public void ActiveSelectCharacter()
	{
		objModePanel.SetActive(false);
		objCharacterPanel.SetActive(true);
	}
	
	// nanoo sdk
	public void OpenNanoo()
	{
		// Opens a fixed web page in the external browser.
		Application.OpenURL("https://game.nanoo.so/mygame");
	}
	
	/// <summary>
	/// Android only: returns the current Unity activity through JNI.
	/// </summary>
	internal AndroidJavaObject GetActivity()
	{
		using (var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	/// <summary>
	/// Posts the action to the Android UI thread wrapped as a Java Runnable; the activity reference
	/// is disposed after the call.
	/// </summary>
	internal void RunOnUiThread( Action action)
	{
		using (AndroidJavaObject activity = GetActivity())
		{
			activity.Call("runOnUiThread",
							new AndroidJavaRunnable(action.Invoke)
							);
		}
	}
	
	public void ClickShare()
    {
		using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var viewContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Builds the share plugin with the current activity and passes the localized title
				// twice, then the localized message with a link appended.
				AndroidJavaObject buffPluginClass = new AndroidJavaObject("com.dravitix.ontheherofree.BuffPluginClass", viewContext);
				buffPluginClass.Call("OpenShared", Localization.Get("Onthehero"), Localization.Get("Onthehero"), Localization.Get("ShareMent") + " http://share.example/game");
			}
		}
    }
}
