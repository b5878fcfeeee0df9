/*
 * Packs the progress values named in saveKeys into tab-separated key/value lines and writes them
 * as UTF-8 to one Google Play Games saved game. Loading writes each line back into
 * EncryptedPlayerPrefs. Each direction opens the save with conflicts settled by the longest
 * playtime, then chains the write or read inside the open callback. So the outcome reaches
 * MainMenuManager's OnCloudSaveState or OnCloudLoadState only later. When Play Games is not the
 * active social platform, both report failure at once.
 */
using UnityEngine;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

// Saves the player's progress to the Google Play Games saved game and restores it from there,
// then tells the menu how it went.
public class CloudManager : MonoBehaviour {
	private static CloudManager instance;

	private const string saveName = "savegame";

	// Every saved value of the player's progress; a purchase is the store's to restore.
	private static readonly string[] saveKeys = {
		"GameState", "GameMode", "SelectCharacter", "artifact", "highscore", "curscore", "monLv", "gold", "goldAmount",
		"gem", "key", "hpPotion", "manaPotion", "str", "dex", "int", "end", "curHp", "curMp", "speed",
		"armor", "weapon", "shield", "shoes", "gloves", "helmet", "pants",
		"armorOption1", "armorOption2", "weaponOption1", "weaponOption2", "shieldOption1", "shieldOption2",
		"shoesOption1", "shoesOption2", "glovesOption1", "glovesOption2", "helmetOption1", "helmetOption2",
		"pantsOption1", "pantsOption2", "charArtifact1", "charArtifact2", "charArtifact3",
		"NecklaceManaLevel", "NecklaceTreasureLevel", "JewelProtectectionLevel", "SpellBookRecluseLevel",
		"SpellBookDestroyerLevel", "RingHealthLevel", "RingManaLevel", "FeatherGriffonLevel",
		"CandlestickLuckLevel", "LampMagicLevel", "countDragonArtifact", "gradeCount",
		"HaveDecoArtifact", "HaveDeathArtifact", "HaveChestArtifact", "HavePotionArtifact", "HaveTechnicArtifact",
		"HaveSkyArtifact", "deathCount", "maxKill", "killTotal", "saveKingdom", "playTime", "clearTime", "distance"
	};

	public static CloudManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (CloudManager)FindObjectOfType(typeof(CloudManager));
				if(instance == null)
				{
					GameObject go = new GameObject("CloudManager");
					instance = go.AddComponent(typeof(CloudManager)) as CloudManager;
				}
			}
			return instance;
		}
	}

	private ISavedGameClient SavedGame
	{
		// This casts Social.Active, so it is only read after SaveToCloud or LoadFromCloud has
		// checked the platform.
		get { return ((PlayGamesPlatform)Social.Active).SavedGame; }
	}

	public void SaveToCloud()
	{
		if(!(Social.Active is PlayGamesPlatform))
		{
			MainMenuManager.Instance.OnCloudSaveState(false);
			return;
		}

		StringBuilder sb = new StringBuilder();
		foreach(string key in saveKeys)
		{
			// A key that reads as null is left out of the save, so a later load leaves that key's
			// local value as it is.
			string value = EncryptedPlayerPrefs.GetString(key, null);
			if(value != null)
			{
				sb.Append(key).Append('\t').Append(value).Append('\n');
			}
		}
		byte[] data = Encoding.UTF8.GetBytes(sb.ToString());

		// The data is built before the open starts, so the callback writes the values as they
		// stood when SaveToCloud was called.
		SavedGame.OpenWithAutomaticConflictResolution(saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if(status != SavedGameRequestStatus.Success)
				{
					MainMenuManager.Instance.OnCloudSaveState(false);
					return;
				}
				SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data,
					(SavedGameRequestStatus written, ISavedGameMetadata meta) => {
						MainMenuManager.Instance.OnCloudSaveState(written == SavedGameRequestStatus.Success);
					});
			});
	}

	// bSilent: restore without telling the menu.
	public void LoadFromCloud(bool bSilent)
	{
		if(!(Social.Active is PlayGamesPlatform))
		{
			Report(bSilent, false);
			return;
		}

		SavedGame.OpenWithAutomaticConflictResolution(saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if(status != SavedGameRequestStatus.Success)
				{
					Report(bSilent, false);
					return;
				}
				SavedGame.ReadBinaryData(game, (SavedGameRequestStatus read, byte[] data) => {
					if(read != SavedGameRequestStatus.Success || data == null || data.Length == 0)
					{
						Report(bSilent, false);
						return;
					}
					foreach(string line in Encoding.UTF8.GetString(data).Split('\n'))
					{
						int tab = line.IndexOf('\t');
						// Requiring tab > 0 skips the empty piece after the final newline and any
						// line with no key before its tab. Everything after the first tab, tabs
						// included, becomes the value.
						if(tab > 0)
						{
							EncryptedPlayerPrefs.SetString(line.Substring(0, tab), line.Substring(tab + 1));
						}
					}
					// A read that set no key still reports success, as long as the data was not
					// empty.
					Report(bSilent, true);
				});
			});
	}

	private void Report(bool bSilent, bool bResult)
	{
		if(!bSilent)
		{
			MainMenuManager.Instance.OnCloudLoadState(bResult);
		}
	}
}
