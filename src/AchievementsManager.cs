/*
 * Keeps the counters behind the progress achievements and passes each new count to SocialManager.
 * Dragon kills, deaths by skill and danger heals are stored in EncryptedPlayerPrefs, so they keep
 * growing across runs. Angel touches live only in a field that InitTouchAngel resets. The
 * angel-stone and gold-stone calls carry no count.
 */
using UnityEngine;
using System.Collections.Generic;

// Counts what the play achievements are about and hands each count to SocialManager.
public class AchievementsManager : MonoBehaviour {
	private static AchievementsManager instance;

	public int countAddOption = 0;

	private int countTouchAngel = 0;
	private List<string> unlocked = new List<string>();

	public static AchievementsManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (AchievementsManager)FindObjectOfType(typeof(AchievementsManager));
				if(instance == null)
				{
					GameObject go = new GameObject("AchievementsManager");
					instance = go.AddComponent(typeof(AchievementsManager)) as AchievementsManager;
				}
			}
			return instance;
		}
	}

	void Start()
	{
		DontDestroyOnLoad(this);
	}

	// Kept counts add up across runs.
	private int AddCount(string key)
	{
		// A key never set reads as the default 0, so the first call stores and returns 1.
		int count = EncryptedPlayerPrefs.GetInt(key, 0) + 1;
		EncryptedPlayerPrefs.SetInt(key, count);
		return count;
	}

	public void AddKillDragon()
	{
		SocialManager.Instance.UnlockProgressDragonAchievements(AddCount("countKillDragon"));
	}

	public void AddDeathBySkill()
	{
		SocialManager.Instance.UnlockProgressMagicAchievements(AddCount("countDeathBySkill"));
	}

	public void AddDangerHeal()
	{
		SocialManager.Instance.UnlockProgressCandleAchievements(AddCount("countDangerHeal"));
	}

	// The angel counts touches within one flight.
	public void InitTouchAngel()
	{
		countTouchAngel = 0;
	}

	public void AddTouchAngel()
	{
		// Each touch reports the running total, so three touches in one flight report 1, 2, then
		// 3.
		countTouchAngel++;
		SocialManager.Instance.UnlockProgressAngelAchievements(countTouchAngel);
	}

	public void AddPassAngel()
	{
		SocialManager.Instance.UnlockProgressAngelStoneAchievements();
	}

	public void AddPassTreasure()
	{
		SocialManager.Instance.UnlockProgressGoldStoneAchievement();
	}

	/// <summary>
	/// A duplicate id is ignored, so the list holds each id at most once.
	/// </summary>
	public void SetAchievements(string achId)
	{
		if(!unlocked.Contains(achId))
		{
			unlocked.Add(achId);
		}
	}
}
