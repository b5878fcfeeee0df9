/*
 * Drives the game scene end to end through the Play harness. Each test opens a Play in a using
 * block, so it is disposed when the test ends. A run is set up either with NewGame or by saving
 * preferences and continuing from the menu. Command strings are then passed to Run, and the test
 * checks active objects, labels, saved preferences and the static manager instances. Continue is
 * the shared setup for continued story runs. StoreController.AnswerPaid and the managers' Instance
 * fields are static, so the steps within each test must stay in the order written.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// The first frame runs before any Save call. ClickContinue comes only after the story
    /// defaults, the caller's key/value pairs and SeeAllTips are in place, so the continued run
    /// starts from those values.
    /// </summary>
    static void Continue(Play play, params string[] saved)
    {
        play.Run("frames 1");
        play.Save("GameState", "continue", "GameMode", "Story", "SelectCharacter", "1");
        play.Save(saved);
        play.SeeAllTips();
        play.Run("call MainMenuManager ClickContinue", "seconds 1");
    }

    [Fact]
    public void GameOverOffersAVideoDropsTwoLevelsAndRetryStartsAgainAtFullHp()
    {
        using var play = new Play();
        // The run starts at monster level 5 with 800 points. After death the saved level is
        // expected to be "3" (5 minus 2) and the saved score "0".
        Continue(play, "monLv", "5", "curscore", "800");
        play.Die();
        Assert.NotNull(Play.Active("GameOver/WatchButton"));
        Assert.Equal("3", play.Pref("monLv"));
        Assert.Equal("0", play.Pref("curscore"));
        // Retry's output must report an interstitial. The new attempt then shows score 0, keeps
        // the lowered level 3 and starts at full HP "100/100".
        Assert.Contains("[AdMob] interstitial shown", play.Run("call GameManager Retry", "frames 2"));
        Assert.Equal("0", play.Label("MainUI/Score"));
        Assert.Equal(3, GameManager.Instance.GetMonsterLevel());
        Assert.Equal("100/100", play.Label("MainUI/HP"));
    }

    [Fact]
    public void GoingToTheMenuAutosavesShowsAnInterstitialAndTheQuestionCanBeCancelled()
    {
        using var play = new Play();
        play.NewGame();
        // The question object is switched on directly, so CancelMainMenu has something to close.
        GameManager.Instance.objGotoMenu.SetActive(true);
        play.Run("call GameManager CancelMainMenu");
        Assert.Null(Play.Active("objGotoMenu"));
        // Gold is added before GotoMainMenu, so a "gold" pref of "77" proves that leaving for the
        // menu saved the run.
        play.Run("call GameManager AddGold 77");
        string output = play.Run("call GameManager GotoMainMenu", "frames 1");
        Assert.Contains("[AdMob] interstitial shown", output);
        Assert.Equal("77", play.Pref("gold"));
        Assert.Equal("MenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsTimeAndEscapeClosesWhatIsOpenInOrder()
    {
        using var play = new Play();
        play.NewGame();
        // While paused, timeScale is 0. The first Escape closes the pause and returns the state to
        // PLAY. A second Escape, with nothing else open, opens the pause again.
        play.Run("pause");
        Assert.NotNull(Play.Active("objPause"));
        Assert.Equal(0f, Time.timeScale);
        play.Run("key Escape");
        Assert.Null(Play.Active("objPause"));
        Assert.Equal(GameManager.GameState.PLAY, GameManager.Instance.GetState());
        play.Run("key Escape");
        Assert.NotNull(Play.Active("objPause"));
        // DisablePause runs before OpenOption, so this Escape closes the option panel rather than
        // the pause, and timeScale must be back at 1.
        play.Run("call GameManager DisablePause", "call GameManager OpenOption", "key Escape");
        Assert.Null(Play.Active("OptionPanel"));
        Assert.Equal(1f, Time.timeScale);
        play.Run("call GameManager OpenShop", "key Escape");
        Assert.Null(Play.Active("Shop"));
    }

    [Fact]
    public void TheBonfireBreaksTheEndlessRunAndKeeponGoesOn()
    {
        using var play = new Play();
        play.NewGame("EndlessNewGame");
        // HP max and current HP are both set to 1,000,000, so the run survives the long scroll
        // without dying.
        CharacterManager.Instance.SetHPMax(1000000);
        play.Run("call Character SetCurHP 1000000");
        play.Run("call Character ClickGoStop", "seconds 10");
        // The distance label must be digits followed by "m", and at least 90 after ten seconds of
        // running.
        Assert.Matches(@"^\d+m$", play.Label("MainUI/Distance"));
        Assert.True(int.Parse(play.Label("MainUI/Distance").TrimEnd('m')) >= 90);
        // Polls in one-second steps for at most 60 steps and stops early once BREAKTIME is
        // reached. The assert below catches the case where it never arrives.
        for (int i = 0; i < 60 && GameManager.Instance.GetState() != GameManager.GameState.BREAKTIME; i++) play.Run("seconds 1");
        Assert.Equal(GameManager.GameState.BREAKTIME, GameManager.Instance.GetState());
        Assert.NotNull(Play.Active("BreakTime"));
        Assert.False(GameManager.Instance.IsScroll());
        // Break time refills HP to its maximum and swaps the camera music; Keepon then hides the
        // panel and scrolling resumes.
        Assert.Equal(CharacterManager.Instance.GetHPMax(), CharacterManager.Instance.GetCurHP());
        Assert.Equal("sfx_bgm_breaktime", Play.Find<AudioSource>("Camera").clip.name);
        play.Run("call GameManager Keepon");
        Assert.Null(Play.Active("BreakTime"));
        Assert.True(GameManager.Instance.IsScroll());
    }

    [Fact]
    public void AnEndlessGameOverStartsANewEndlessRun()
    {
        using var play = new Play();
        play.NewGame("EndlessNewGame");
        // Gems are added before dying, so a count of 0 after Retry shows the new endless run does
        // not carry them over.
        play.Run("call Character AddGem 4");
        play.Die();
        // An endless death saves GameState as "new" rather than "continue".
        Assert.Equal("new", play.Pref("GameState"));
        play.Run("call GameManager Retry", "frames 2");
        Assert.True(GameManager.Instance.isEndlessMode);
        Assert.Equal(0, CharacterManager.Instance.GetGem());
        Assert.Equal(31, GameManager.Instance.GetMonsterLevel());
    }

    [Fact]
    public void AtLevelThirtyTheRedDragonComesAndHisDeathEndsTheStoryBadly()
    {
        using var play = new Play(seed: 2);
        // Continues at monster level 30 with only the first character of the artifact string set
        // to '1'.
        Continue(play, "monLv", "30", "artifact", "10000000000000000000");
        CharacterManager.Instance.SetHPMax(1000000);
        play.Run("call Character SetCurHP 1000000");
        play.Run("call Character ClickGoStop");
        MonsterManager dragon = null;
        // Polls up to 120 half-second steps (60 seconds) for a monster named "Red Dragon". The
        // loop stops as soon as one is found.
        for (int i = 0; i < 120 && dragon == null; i++)
        {
            play.Run("seconds 0.5");
            dragon = Play.All<MonsterManager>().FirstOrDefault(m => m.mon_name == "Red Dragon");
        }
        Assert.NotNull(dragon);
        Assert.NotNull(Play.Active("objWarning"));
        Assert.Equal("sfx_bgm_stage_boss_01", Play.Find<AudioSource>("Camera").clip.name);

        // With hp forced to 1, the single Hitted call ends the fight.
        dragon.hp = 1;
        dragon.Hitted(3);
        play.Run("seconds 3");
        // After the kill the artifact count is 2, starting from the one owned artifact, and the
        // pref "saveKingdom" is "1".
        Assert.Equal(2, GameManager.Instance.GetArtifactCount());
        Assert.Equal("1", play.Pref("saveKingdom"));
        play.Run("seconds 9");
        Assert.NotNull(Play.Active("objEnding"));
        Assert.StartsWith("Hint ", play.Label("objBadEnding/Label"));
        // Each click on GameManager moves the ending on one step: result labels, then credits,
        // then the menu scene.
        play.Run("click GameManager");
        Assert.Equal("Kingdoms saved 1", play.Label("Save Kingdom"));
        Assert.StartsWith("Clear Time 00:", play.Label("Clear Time"));
        // The leaderboard output must hold the board id followed by the saved clearTime pref, so
        // the posted time is the stored one.
        Assert.Contains("CgkI8riwgNoBEAIQCw " + play.Pref("clearTime"), play.Run("call SocialManager ShowLeaderboardUI"));
        play.Run("click GameManager");
        Assert.NotNull(Play.Active("objCredit"));
        play.Run("click GameManager", "frames 1");
        Assert.Equal("MenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void WithAllTenArtifactsThePrincessEndsTheStoryWell()
    {
        using var play = new Play();
        // The first ten artifact characters are '1' and countDragonArtifact is 4; this is the
        // setup in which the good ending is expected.
        Continue(play, "monLv", "30", "artifact", "11111111110000000000", "countDragonArtifact", "4");
        MonsterManager dragon = Play.Monster(300, 29);
        dragon.hp = 1;
        dragon.Hitted(3);
        play.Run("seconds 11");
        // Eleven seconds after the kill the Princess appears. The real ending object is active,
        // the bad one is not, and the good-ending music plays.
        Assert.NotNull(Play.Active("Princess"));
        Assert.True(GameManager.Instance.objRealEnding.activeSelf);
        Assert.False(GameManager.Instance.objBadEnding.activeSelf);
        Assert.Equal("sfx_bgm_good_ending_01", Play.Find<AudioSource>("Camera").clip.name);
        // After Jump and 5.5 seconds the ending shows. One more second and a click open the result
        // panel.
        play.Run("call Princess Jump", "seconds 5.5");
        Assert.NotNull(Play.Active("objEnding"));
        play.Run("seconds 1", "click GameManager");
        Assert.NotNull(Play.Active("objResult"));
    }

    [Fact]
    public void SavedKingdomsMakeTheDragonStrongerAndHisHpBarCountsFromHisFullHp()
    {
        using var play = new Play();
        Continue(play, "monLv", "30", "saveKingdom", "2");
        MonsterManager dragon = Play.Monster(300, 29);
        // With saveKingdom 2, dragon hp must be 12/10 of the base entry. Multiplying before
        // dividing matters in integer math: for base 1005, 1005*12/10 gives 1206, while 12/10
        // alone would truncate to 1. The test expects the dragon's hp to equal this value.
        Assert.Equal(GameManager.Instance.monsterArray[29].hp * 12 / 10, dragon.hp);
        dragon.Hitted(0);
        float fill = dragon.transform.Find("miniHpUI").Find("miniHpBar").GetComponent<UISprite>().fillAmount;
        // The bar fill must fall between 0.9 and 0.9999 after this hit.
        Assert.InRange(fill, 0.9f, 0.9999f);
    }

    [Fact]
    public void ADragonsDeathEffectGoesBackToItsOwnPool()
    {
        using var play = new Play();
        play.NewGame();
        play.Run("call GameManager ClickCallBoss");
        // Single also asserts that ClickCallBoss produced exactly one monster.
        MonsterManager dragon = Play.All<MonsterManager>().Single();
        dragon.hp = 1;
        dragon.Hitted(3);
        // Exactly one FX_BossDeath clone must exist right after the kill. It is kept so its
        // identity can be compared later.
        GameObject effect = Play.All<Transform>().Single(t => t.name == "FX_BossDeath(Clone)").gameObject;
        play.Run("seconds 1.2");
        Assert.False(effect.activeSelf);
        // Forty FX_Ghost requests must never hand back the boss effect. The next FX_BossDeath
        // request must return that same instance, so the effect is reused from its own pool.
        for (int i = 0; i < 40; i++) Assert.NotSame(effect, FxManager.Instance.Play_Fx("FX_Ghost"));
        Assert.Same(effect, FxManager.Instance.Play_Fx("FX_BossDeath"));
    }

    [Fact]
    public void TipsOpenOnceAtTheirTriggerPauseAndTheirHandlersActAndSave()
    {
        using var play = new Play();
        // Tips are left on here, unlike Continue, which marks them all seen.
        play.NewGame(tips: true);
        play.Run("call Character ClickGoStop", "seconds 8");
        // The deco tip opens within eight seconds and sets timeScale to 0. Closing it saves
        // "tutorialTipDeco" as "1" and restores timeScale to 1.
        Assert.NotNull(Play.Active("objTipDeco"));
        Assert.Equal(0f, Time.timeScale);
        play.Run("call GameManager DeactiveTutorialDeco");
        Assert.Equal("1", play.Pref("tutorialTipDeco"));
        Assert.Equal(1f, Time.timeScale);

        play.Run("call GameManager ActiveTutorialCharacter", "call GameManager AcceptTutorialCharacter");
        Assert.NotNull(Play.Active("CharPanel"));
        Assert.Equal("1", play.Pref("tutorialCharacter"));
        // CloseShop and DisablePause clear the panel and pause opened by the previous accept
        // before the next tip is triggered.
        play.Run("call GameManager CloseShop", "call GameManager DisablePause", "call GameManager ActiveTutorialItem", "call GameManager AcceptTutorialItem");
        Assert.NotNull(Play.Active("ItemPanel"));
        play.Run("call GameManager CloseShop", "call GameManager DisablePause");
        // HP is lowered to 50 first, so the potion tip's accept visibly refills it to "100/100".
        play.Run("call Character SetCurHP 50");
        play.Run("call GameManager ActiveTutorialTipPotion", "call GameManager AcceptTutorialPotion");
        Assert.Equal("100/100", play.Label("MainUI/HP"));
        Assert.Equal("1", play.Pref("tutorialTipPotion"));
    }

    [Fact]
    public void ViralPopupsAtTheirLevelsGiveTheirRewards()
    {
        using var play = new Play();
        play.Run("frames 1");
        // Saved inline instead of through Continue, so SeeAllTips is not called and the viral
        // popups can open at level 7.
        play.Save("GameState", "continue", "GameMode", "Story", "SelectCharacter", "1", "monLv", "7");
        play.Run("call MainMenuManager ClickContinue", "frames 3");
        Assert.NotNull(Play.Active("objViral1"));
        play.Run("call GameManager AcceptTutorialViral1", "frames 2");
        Assert.NotNull(Play.Active("objViral2"));
        // Accepting the second popup gives a gem label of "4" after four seconds. The third popup
        // must not open.
        play.Run("call GameManager AcceptTutorialViral2", "seconds 4");
        Assert.Equal("4", play.Label("Gem/Label"));
        Assert.Null(Play.Active("objViral3"));
    }

    [Fact]
    public void AWatchedVideoGivesFiveGems()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        string output = play.Run("call GameManager ShowUnityAds");
        // The finished video gives 5 gems, shown in the label and saved as the "gem" pref, and the
        // watch button is hidden afterwards.
        Assert.Contains("rewarded video played to the end", output);
        Assert.Contains("You got gems!", play.Messages());
        Assert.Equal("5", play.Label("Gem/Label"));
        Assert.Null(Play.Active("GameOver/WatchButton"));
        Assert.Equal("5", play.Pref("gem"));
    }

    [Fact]
    public void TheUnpaidStoreUnlocksNothingAndAPaidOneRemovesTheAds()
    {
        using var play = new Play();
        play.NewGame();
        // Before AnswerPaid is set, the purchase changes nothing: both ad-related buttons stay
        // visible and no RemoveAds pref is written.
        play.Run("call GameManager ClickRemoveAds");
        Assert.NotNull(Play.Active("RemoveAdsButton"));
        Assert.NotNull(Play.Active("3xButton/Texture"));
        Assert.Null(play.Pref("RemoveAds"));

        // AnswerPaid is static, so the purchase below is answered as paid. Afterwards both buttons
        // are gone, and the 3x speed click saves a speed pref of "15".
        StoreController.AnswerPaid = true;
        play.Run("call GameManager DisablePause", "call GameManager ClickRemoveAds");
        Assert.Null(Play.Active("RemoveAdsButton"));
        Assert.Null(Play.Active("3xButton/Texture"));
        play.Run("call GameManager DisablePause", "call Character ClickSpeed3x");
        Assert.Equal("15", play.Pref("speed"));
    }

    [Fact]
    public void KoreanDevicesOfferFreeGemsTheOfferWallAndTnkAndNasRewards()
    {
        // The Korean language setting is what makes FreeGem1 appear on the game-over screen;
        // OtherDevicesHideTheFreeGems checks the opposite case.
        using var play = new Play(language: "Korean");
        play.NewGame();
        play.Die();
        Assert.NotNull(Play.Active("GameOver/FreeGem1"));
        Assert.Contains("[Tnk] offer wall opened", play.Run("call GameManager ClickOfferwall_2"));
        // The expected 8 gems are the 3 returned points plus the 5 that a finished video gives in
        // AWatchedVideoGivesFiveGems. The watch button is hidden afterwards.
        play.Run("call tnkhandler onReturnQueryPoint 3", "call tnkhandler onVideoCompleted False");
        Assert.Equal(8, CharacterManager.Instance.GetGem());
        Assert.Null(Play.Active("GameOver/WatchButton"));
        // A purchase callback for 2 raises the gem count from 8 to 10.
        Play.Find<NasManager>("NasManager").OnPurchaseItemSuccess("397", 2, 0, "gem");
        Assert.Equal(10, CharacterManager.Instance.GetGem());

        // After Retry, onShow opens the pause and onClose closes it again.
        play.Run("call GameManager Retry", "frames 2", "call tnkhandler onShow");
        Assert.NotNull(Play.Active("objPause"));
        play.Run("call tnkhandler onClose 0");
        Assert.Null(Play.Active("objPause"));
    }

    [Fact]
    public void OtherDevicesHideTheFreeGems()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        Assert.Null(Play.Active("GameOver/FreeGem1"));
    }

    [Fact]
    public void AContinuedGameRestoresPotionsAndStats()
    {
        using var play = new Play();
        play.NewGame();
        // 20 gems are added, and 14 must remain after the restore, so UpStr and BuyHPPotion
        // together cost 6 gems.
        play.Run("call Character AddGem 20");
        play.Run("call Character UpStr", "call Character BuyHPPotion", "call GameManager AddGold 300", "call GameManager AddScore 0", "seconds 2.5");
        play.Run("call GameManager GotoMainMenu", "frames 1");
        // Restart runs between leaving to the menu and continuing, so the restored strength,
        // potions, gold and gems must come from the saved prefs.
        play.Restart();
        play.Run("frames 2", "call MainMenuManager ClickContinue", "frames 2");
        Assert.Equal(1, CharacterManager.Instance.GetStr());
        Assert.Equal("2", play.Label("HPPotionButton/Label"));
        Assert.Equal("300 G", play.Label("GoldLabel"));
        Assert.Equal(14, CharacterManager.Instance.GetGem());
    }

    [Fact]
    public void ATamperedValueShowsTheCheatMessageAndQuits()
    {
        using var play = new Play();
        play.NewGame();
        // The gold field is written directly instead of through AddGold. Within 1.2 seconds the
        // cheat message names gold, and 1.1 seconds later the host stops.
        GameManager.Instance.coinAmount = 99999;
        play.Run("seconds 1.2");
        Assert.Contains("You are cheater!! gold", play.Messages());
        play.Run("seconds 1.1");
        Assert.False(play.Host.Running);
    }

    [Fact]
    public void TheRecordingPanelSwitchesItsChildren()
    {
        using var play = new Play();
        play.NewGame();
        // StartRecord shows the Recording child and hides RecordStart. StopRecord hides Recording,
        // shows RecordReplay and sets isReplay.
        play.Run("call EveryplayManager StartRecord");
        Assert.NotNull(Play.Active("EveryplayPanel/Recording"));
        Assert.Null(Play.Active("EveryplayPanel/RecordStart"));
        play.Run("call EveryplayManager StopRecord");
        Assert.Null(Play.Active("EveryplayPanel/Recording"));
        Assert.NotNull(Play.Active("EveryplayPanel/RecordReplay"));
        Assert.True(EveryplayManager.Instance.isReplay);
    }
}
