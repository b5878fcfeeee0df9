/*
 * Shows an artifact's tooltip while it is pressed and hides it on release; presses in the shop
 * state are ignored. The artifact id is the integer name of its UITexture's texture. The id picks
 * a localized description whose [%1]/[%2] placeholders are filled from saved levels. In MainScene
 * a description is built only when the sibling Label is active. In other scenes an empty texture
 * gives empty text.
 */
using UnityEngine;

public class ArtifactTooltip : MonoBehaviour {

	/// <summary>
	/// Rebuilt on each press; when SetDescription skips building, it keeps the previous text.
	/// </summary>
	string description = string.Empty;

	// Use this for initialization
	void Start (){
	
	}
	
	// Update is called once per frame
	void Update (){
	
	}

	public void OnPress(bool isDown){

		if( GameManager.Instance && GameManager.Instance.GetState() == GameManager.GameState.SHOP ){
			return;
		}

		if(isDown){
			SetDescription();
			UITooltip.ShowText(description);
		}else{
			// Passing null on release clears the tooltip.
			UITooltip.ShowText(null);
		}
		
	}

	void SetDescription(){

		if( Application.loadedLevelName == "MainScene" ){

			if( transform.parent.Find("Label").gameObject.activeSelf ){

				// The texture name must be an integer string, or int.Parse throws.
				int key = int.Parse( gameObject.GetComponent<UITexture>().mainTexture.name );
				description = Localization.Get("Artifact"+key+"_Desc");
				//desc추가
				AddDescription( key );
			}

		}else{

			if(gameObject.GetComponent<UITexture>().mainTexture == null){
				description = string.Empty;
				return;
			}

			int key = int.Parse( gameObject.GetComponent<UITexture>().mainTexture.name );
			description = Localization.Get("Artifact"+key+"_Desc");
			//desc추가
			AddDescription( key );

		}

	}

	void AddDescription(int num){

		// Each value is base + (level-1)*step, so level 1 shows the base. Case 11 at level 3 gives
		// 5+2*2=9 and 10+2*2=14. Case 15 at level 3 gives 14 and CeilToInt(1.5)=2. Ids outside
		// 11–20 leave the text unchanged.
		switch( num ){
			
			//AD_Artifact11_Amu_Mana_1
		case 11:
			description = description.Replace("[%1]",(5+(EncryptedPlayerPrefs.GetInt("NecklaceManaLevel")-1)*2).ToString());
			description = description.Replace("[%2]",(10+(EncryptedPlayerPrefs.GetInt("NecklaceManaLevel")-1)*2).ToString());

				break;

			//AD_Artifact12_Amu_Treasure_1
		case 12:
			description = description.Replace("[%1]",(10+(EncryptedPlayerPrefs.GetInt("NecklaceTreasureLevel")-1)*3).ToString());

				break;
			
			//AD_Artifact13_Jewel_Prote_1
		case 13:
			description = description.Replace("[%1]",(5+(EncryptedPlayerPrefs.GetInt("JewelProtectectionLevel")-1)*2).ToString());

				break;

			//AD_Artifact14_Book_Recl_1
		case 14:
			description = description.Replace("[%1]",(10+(EncryptedPlayerPrefs.GetInt("SpellBookRecluseLevel")-1)*2).ToString());

				break;

			//AD_Artifact15_Book_Dest_1
		case 15:

			int lev = EncryptedPlayerPrefs.GetInt("SpellBookDestroyerLevel");
			description = description.Replace("[%1]",(10+(lev-1)*2).ToString());
			description = description.Replace("[%2]",Mathf.CeilToInt(lev*0.5f).ToString());

				break;

			//AD_Artifact16_Ring_HP_1
		case 16:
			description = description.Replace("[%1]",(5+(EncryptedPlayerPrefs.GetInt("RingHealthLevel")-1)*2).ToString());
			description = description.Replace("[%2]",(10+(EncryptedPlayerPrefs.GetInt("RingHealthLevel")-1)*2).ToString());

				break;

			//AD_Artifact17_Ring_Mana_1
		case 17:
			description = description.Replace("[%1]",(10+(EncryptedPlayerPrefs.GetInt("RingManaLevel")-1)*3).ToString());

				break;

			//AD_Artifact18_Feather_Grif_1
		case 18:
			description = description.Replace("[%1]",(20+(EncryptedPlayerPrefs.GetInt("FeatherGriffonLevel")-1)*4).ToString());

				break;

			//AD_Artifact19_Candle_Luck_1
		case 19:
			description = description.Replace("[%1]",(20+(EncryptedPlayerPrefs.GetInt("CandlestickLuckLevel")-1)*4).ToString());

				break;

			//AD_Artifact20_Lamp_Magic_1
		case 20:
			description = description.Replace("[%1]",(15+(EncryptedPlayerPrefs.GetInt("LampMagicLevel")-1)*2).ToString());

				break;
			
		}

	}


}
