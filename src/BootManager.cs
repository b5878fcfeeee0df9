/*
 * Boot scene: sets the save-encryption keys, requests the interstitial and a hidden banner unless
 * ads were removed, starts Tnk Ad on Korean devices, loads sounds, then opens MenuScene.
 */
using UnityEngine;

public class BootManager : MonoBehaviour {

	void Start () {

		//private key 설정 ( 혹시 모를 우회방지를 위해서..)
		EncryptedPlayerPrefs.keys = new string[5];
		// Keys are assigned before the first EncryptedPlayerPrefs read below.
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";

		//광고제거가 불린적없다면
		int isRemoveAds = EncryptedPlayerPrefs.GetInt( "RemoveAds" , 0 );
		if( isRemoveAds == 0 ){
			//인터스티셜 광고받음
			AdmobManager.Instance.RequestInterstitial();

			//배너광고 받음
			AdmobManager.Instance.RequestBanner();
			// The banner loads hidden and is shown from elsewhere.
			AdmobManager.Instance.bannerView.Hide();
		}



		//한국어라면 TnkAdPluginMsgObj 필요
		if( Application.systemLanguage.ToString() == "Korean" )
		{
			TnkAd.Plugin.Instance.initInstance();              
			TnkAd.Plugin.Instance.setUserName(SystemInfo.deviceUniqueIdentifier);
		}

		//사운드 초기화
		SoundManager.Instance.LoadSounds();

		// Runs last, after all setup; AdmobManager outlives the scene change through
		// DontDestroyOnLoad.
		Application.LoadLevel("MenuScene");
	}

}
