/*
 * Wraps Unity's Social API, backed here by Google Play Games, in a lazily created singleton that
 * signs the user in, opens the leaderboard and achievement screens, posts scores and unlocks
 * achievements by fixed ids. Start keeps the object across scene loads and begins sign-in; every
 * score, achievement and screen call then checks Authenticated and does nothing until sign-in has
 * succeeded. Several unlock checks read game state from GameManager, and unlocks are also recorded
 * with AchievementsManager.
 */
using UnityEngine;
using System;

public class SocialManager : MonoBehaviour {
    private static volatile SocialManager instance;
	/// <summary>
	/// True only from the start of a sign-in request until its callback, so Authenticate calls in
	/// between are ignored.
	/// </summary>
	private bool mAuthenticating = false;

	public static SocialManager Instance
	{
		get
		{
			// Looks for an existing SocialManager in the scene first and creates a new GameObject
			// with one only if none is found.
			if(instance == null)
			{
				instance = (SocialManager)FindObjectOfType(typeof(SocialManager));
				if(instance == null)
				{
					GameObject go = new GameObject("SocialManager");
					instance = go.AddComponent(typeof(SocialManager)) as SocialManager;
				}
			}
			return instance;
		}	
	}

	void Awake()
	{
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

    // Use this for initialization
    void Start()
    {
		// Keeps this manager alive across scene loads before sign-in starts.
		DontDestroyOnLoad(this);
		Authenticate();
    }

	public void ShowRanking()
	{
        if( Authenticated )
            ShowLeaderboardUI();
    }

	///////////////////////////////////////////////////////////
	// LOGIN
	///////////////////////////////////////////////////////////
	public void Authenticate ()
	{
		// Repeat calls only log a warning, so the platform setup below runs once per sign-in
		// attempt.
		if( Authenticated || mAuthenticating )
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}

		// Enable debugging output (recommended)
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Google Play Games platform. This will make it the default
		// implementation of Social.Active
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config =
			new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
				.EnableSavedGames().Build();

		// Initialized with the saved-games configuration before activation, so the Social calls in
		// this class reach Google Play Games.
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.Activate();

		// Sign in to Google Play Games
		mAuthenticating = true;
		// The flag is cleared on success and failure alike, so a failed sign-in can be retried
		// with another Authenticate call.
		Social.localUser.Authenticate((bool success) => {
			mAuthenticating = false;
			if (success)
			{
				Debug.Log("Login successful!");
			}
			else
			{
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}
		});
	}

	/// <summary>
	/// Gets a value indicating whether the device/user is authenticated.
	/// </summary>
	/// <value><c>true</c> if authenticated; otherwise, <c>false</c>.</value>
	public bool Authenticated
	{
        get
        {
            return UnityEngine.Social.Active.localUser.authenticated;
        }
	}

    #region LeaderBoard
    public void ShowLeaderboardUI()
    {
        if (Authenticated)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Sends the raw integer as the score for the given leaderboard id; the result of the report is
    /// ignored.
    /// </summary>
    public void PostToLeaderboard(int data, string id)
    {
        if (Authenticated)
        {
            UnityEngine.Social.ReportScore(data, id, (bool success) =>
            {
                return;
            });
        }
    }

    public void PostToLeaderboardAll()
    {
    }

    public void PostToLeaderboardHighscore(int data, int type = 0)
    {
        // Type 0 goes to the jump board; any other value, not just 1, goes to dash.
        if (type == 0)
        {
            PostToLeaderboard(data, "CgkI8riwgNoBEAIQCg"); //jump
        }
        else
        {
            PostToLeaderboard(data, "CgkI8riwgNoBEAIQDQ");  //dash
        }
    }

    public void PostToLeaderboardCleartime(int data)
    {
        PostToLeaderboard(data, "CgkI8riwgNoBEAIQCw"); //cleartime
    }

    public void PostToLeaderboardSavetime(int data)
    {
        PostToLeaderboard(data, "CgkI8riwgNoBEAIQDA"); //playtime
    }

    #endregion


    #region ACHIEVEMENT
    public void UnlockProgressDragonAchievements(int num)
    {
        // At-or-above rule: every entry whose requirement is at most num is reported, so with
        // requirements 10 and 50, num 60 unlocks both and num 30 only the first. DragonRequired
        // must be at least as long as ForDragon; the artifact loop below works the same way.
        for (int i = 0; i < Achievements.ForDragon.Length; ++i)
        {
            int finish = Achievements.DragonRequired[i];
            if (num >= finish)
            {
                UnlockAchievement(Achievements.ForDragon[i]);
            }
        }
    }
    public void UnlockProgressArtifactAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForArtifact.Length; ++i)
        {
            int finish = Achievements.ArtifactRequired[i];
            if (num >= finish)
            {
                UnlockAchievement(Achievements.ForArtifact[i]);
            }
        }
    }
    public void UnlockProgressArtifactMasterAchievement()
    {
        if (GameManager.Instance.IsAllArifactMaxLevel())
        {
            UnlockAchievement("CgkI8riwgNoBEAIQDw");
        }
    }
    public void UnlockProgressOptionAchievements(int num)
    {
        // Exact-match rule, unlike the dragon and artifact loops: with a requirement of 5, num 5
        // unlocks it but a count that goes from 4 straight to 6 never does. The magic, air, kill,
        // angel and candle loops below follow the same rule.
        for (int i = 0; i < Achievements.ForOption.Length; ++i)
        {
            int finish = Achievements.OptionRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForOption[i]);
            }
        }
    }
    public void UnlockProgressBeginningAchievement()
    {
        if (GameManager.Instance.IsItBeginning())
        {
            UnlockAchievement("CgkI8riwgNoBEAIQEw");
        }
    }
    /// <summary>
    /// Unconditional, like the pacifist and not-afraid unlocks; the caller decides when the
    /// condition holds.
    /// </summary>
    public void UnlockProgressPrincessAchievement()
    {
        UnlockAchievement("CgkI8riwgNoBEAIQFA");
    }
    public void UnlockProgressMagicAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForMagic.Length; ++i)
        {
            int finish = Achievements.MagicRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForMagic[i]);
            }
        }
    }
    public void UnlockProgressAirAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForAir.Length; ++i)
        {
            int finish = Achievements.AirRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForAir[i]);
            }
        }
    }
    public void UnlockProgressMonsterKillAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForKill.Length; ++i)
        {
            int finish = Achievements.KillRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForKill[i]);
            }
        }
    }
    public void UnlockProgressPacifistAchievement()
    {
        UnlockAchievement("CgkI8riwgNoBEAIQHg");
    }
    public void UnlockProgressGoldStoneAchievement()
    {
        if (GameManager.Instance.IsGoldStone())
        {
            UnlockAchievement("CgkI8riwgNoBEAIQHw");
        }
    }
    public void UnlockProgressAngelAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForAngel.Length; ++i)
        {
            int finish = Achievements.AngelRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForAngel[i]);
            }
        }
    }
    public void UnlockProgressAngelStoneAchievements()
    {
        if (GameManager.Instance.IsAngelStone())
        {
            UnlockAchievement("CgkI8riwgNoBEAIQIg");
        }
    }
    public void UnlockProgressCandleAchievements(int num)
    {
        for (int i = 0; i < Achievements.ForCandle.Length; ++i)
        {
            int finish = Achievements.CandleRequired[i];
            if (num == finish)
            {
                UnlockAchievement(Achievements.ForCandle[i]);
            }
        }
    }
    public void UnlockProgressNotAfraidAchievement()
    {
        UnlockAchievement("CgkI8riwgNoBEAIQJg");
    }
    /// <summary>
    /// Reports progress 100, which completes the achievement, and records the id with
    /// AchievementsManager; when not signed in both steps are skipped and nothing is kept for
    /// later.
    /// </summary>
    public void UnlockAchievement(String achId)
    {
        if (Authenticated)
        {
            Social.ReportProgress(achId, 100.0f, (bool success) => {
                return;
            });

            AchievementsManager.Instance.SetAchievements(achId);
        }
    }

    public void ShowAchievementsUI()
    {
        if (Authenticated)
        {
            UnityEngine.Social.ShowAchievementsUI();
        }
    }
    #endregion
}
