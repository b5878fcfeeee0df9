/*
 * Checks the title menu through the Play harness: boot state, the new-game and continue paths,
 * artifact slots, options, rankings, cloud saves, credits and exit. Several tests save prefs and
 * then call Restart, so the menu is built again from the stored values rather than from memory.
 * Play.NewStoryKnight is the step list used to reach the game scene before GameManager calls are
 * made. StoreController.AnswerPaid is set in a test before a purchase that must be paid.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BootRequestsAdsLoadsSoundsAndOpensTheMenu()
    {
        using var play = new Play();
        play.Run("frames 2");
        Assert.Equal("MenuScene", Application.loadedLevelName);
        // Two frames after boot the menu scene is loaded. The interstitial is loaded, the banner
        // is not shown, and the title music plays.
        Assert.True(AdmobManager.Instance.interstitial.IsLoaded());
        Assert.False(AdmobManager.Instance.bannerView.IsShown);
        Assert.Equal("sfx_bgm_title_01", Play.Find<AudioSource>("Camera").clip.name);
    }

    [Fact]
    public void ARemovalBoughtInGameHoldsAtTheNextBootUnderTheSameKeys()
    {
        using var play = new Play();
        play.Run(Play.NewStoryKnight);
        StoreController.AnswerPaid = true;
        play.Run("call GameManager ClickRemoveAds");
        Assert.Equal("1", play.Pref("RemoveAds"));

        // After Restart the stored removal still holds: no interstitial exists and the Cloud
        // object is active.
        play.Restart();
        play.Run("frames 2");
        Assert.Null(AdmobManager.Instance.interstitial);
        Assert.True(Play.Active("Cloud").activeSelf);
    }

    [Fact]
    public void MenuShowsHighscoreOwnedArtifactsWithLevelsAndVersion()
    {
        using var play = new Play();
        play.Run("frames 1");
        // The artifact string has '1' only at its first and eleventh characters. The menu counts
        // "2/20" and creates grid items "1(Clone)" and "11(Clone)"; the label on "11(Clone)" reads
        // "Lv.3" from NecklaceManaLevel 3.
        play.Save("highscore", "1234", "artifact", "10000000001000000000", "NecklaceManaLevel", "3");
        play.Restart();
        play.Run("frames 2");
        Assert.Equal("1234", play.Label("highscoreLabel"));
        Assert.Equal("2/20", play.Label("ArtifactsNum"));
        Assert.Equal("Lv.3", play.Label("ArtifactGrid/11(Clone)/Label"));
        Assert.NotNull(Play.Active("1(Clone)"));
        Assert.Equal("Ver 1.0 (0)!", play.Label("versionLabel"));
    }

    [Fact]
    public void NewGameAsksToOverwriteBacksOutAndStartsTheChosenModeAndHero()
    {
        using var play = new Play();
        play.Run(Play.NewStoryKnight);
        // A run already exists, so ClickNewGame opens the overwrite dialog. Cancel, CloseMode and
        // CloseSelectCharacter each back out one level.
        play.Run("seconds 1", "call GameManager GotoMainMenu", "frames 2", "call MainMenuManager ClickNewGame");
        Assert.NotNull(Play.Active("objDialogNew"));
        play.Run("call MainMenuManager CancelNewGame");
        Assert.Null(Play.Active("objDialogNew"));

        play.Run("call MainMenuManager ClickNewGame", "call MainMenuManager ActiveSelectMode", "call MainMenuManager CloseMode");
        Assert.Null(Play.Active("objModePanel"));
        play.Run("call MainMenuManager ClickNewGame", "call MainMenuManager ActiveSelectMode", "call MainMenuManager EndlessNewGame");
        Assert.NotNull(Play.Active("objCharacterPanel"));
        play.Run("call MainMenuManager CloseSelectCharacter");
        Assert.Null(Play.Active("objCharacterPanel"));

        // Choosing the sorcerer in endless mode saves SelectCharacter "2", GameMode "Endless" and
        // GameState "continue". The run starts with weapon 3011 and a distance label of "0m".
        play.Run("call MainMenuManager ClickNewGame", "call MainMenuManager ActiveSelectMode", "call MainMenuManager EndlessNewGame",
            "call MainMenuManager SelectSorcerer", "frames 2");
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Equal("Endless", play.Pref("GameMode"));
        Assert.Equal("2", play.Pref("SelectCharacter"));
        Assert.Equal("continue", play.Pref("GameState"));
        Assert.True(GameManager.Instance.isEndlessMode);
        Assert.Equal(3011, CharacterManager.Instance.GetWeaponID());
        Assert.Equal("0m", play.Label("MainUI/Distance"));
    }

    [Fact]
    public void ContinueResumesScoreLevelGoldAndGear()
    {
        using var play = new Play();
        play.Run(Play.NewStoryKnight);
        // Gold reaches 5000 and is saved on the way to the menu. Score, level and weapon are then
        // written straight to prefs before ClickContinue, and the gold label shows "5,000 G" with
        // a thousands separator.
        play.Run("call GameManager AddGold 5000", "call GameManager GotoMainMenu", "frames 2");
        play.Save("curscore", "700", "monLv", "4", "weapon", "2003");
        play.Run("call MainMenuManager ClickContinue", "frames 2");
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Equal("5,000 G", play.Label("GoldLabel"));
        Assert.Equal("700", play.Label("MainUI/Score"));
        Assert.Equal(4, GameManager.Instance.GetMonsterLevel());
        Assert.Equal(2003, CharacterManager.Instance.GetWeaponID());
    }

    [Fact]
    public void EquippedArtifactsFillTheSlotsAndAreSavedForTheRun()
    {
        using var play = new Play();
        play.Run("frames 1");
        play.Save("artifact", "11000000001000000000", "NecklaceManaLevel", "2");
        play.Restart();
        play.Run("frames 2", "call MainMenuManager ClickNewGame", "call MainMenuManager StoryNewGame", "call MainMenuManager SelectKnight");
        Assert.NotNull(Play.Active("ArtifactPanel"));
        // Slots are filled in the order 1, 11, 2. Clearing slot 1 afterwards sets charArtifact1 to
        // 0 and removes its texture, so the saved prefs become "0", "11" and "2".
        play.Run("call MainMenuManager Click_1", "call MainMenuManager Click_11", "call MainMenuManager Click_2");
        var menu = MainMenuManager.Instance;
        Assert.Equal("1", menu.textureArtifact1.mainTexture.name);
        Assert.Equal("Lv.2", menu.lvArtfact2.text);
        play.Run("call MainMenuManager ClickCharArtifact_1");
        Assert.Null(menu.textureArtifact1.mainTexture);
        Assert.Equal(0, menu.charArtifact1);

        play.Run("call MainMenuManager EquipArtifactOK", "click MainMenuManager", "frames 2");
        Assert.Equal("0", play.Pref("charArtifact1"));
        Assert.Equal("11", play.Pref("charArtifact2"));
        Assert.Equal("2", play.Pref("charArtifact3"));
        Assert.Equal(7, GameManager.Instance.artifactAbility.chanceManaRecover);
    }

    [Fact]
    public void EquipCancelClearsTheSlots()
    {
        using var play = new Play();
        play.Run("frames 1");
        // Only artifact 1 is owned. Cancelling the equip screen after choosing it resets slot 1 to
        // 0 and returns to the Menu object.
        play.Save("artifact", "10000000000000000000");
        play.Restart();
        play.Run("frames 2", "call MainMenuManager ClickNewGame", "call MainMenuManager StoryNewGame", "call MainMenuManager SelectKnight",
            "call MainMenuManager Click_1", "call MainMenuManager EquipArtifactCancel");
        Assert.Equal(0, MainMenuManager.Instance.charArtifact1);
        Assert.NotNull(Play.Active("Menu"));
    }

    [Fact]
    public void OptionsColourTheirButtonsMuteAndAreSavedByEscapeAndLoadedAtStart()
    {
        using var play = new Play();
        play.Run("frames 2", "call MainMenuManager OpenOption", "call OptionManager OffBGM", "call OptionManager OffSFX",
            "call OptionManager MovePress");
        // The "off" colour is compared through Color32's string form, "RGBA(98, 95, 95, 255)".
        Color32 off = Play.Active("BGMOnButton").transform.Find("Background").GetComponent<UISprite>().color;
        Assert.Equal("RGBA(98, 95, 95, 255)", off.ToString());
        Assert.True(Play.Find<AudioSource>("Camera").mute);
        // Escape closes the options and saves them: optionBGM "0" and optionMove "1". After
        // Restart, the camera is muted and move type 1 is loaded at start.
        play.Run("key Escape");
        Assert.Null(Play.Active("OptionPanel"));
        Assert.NotNull(Play.Active("Menu"));
        Assert.Equal("0", play.Pref("optionBGM"));
        Assert.Equal("1", play.Pref("optionMove"));

        play.Restart();
        play.Run("frames 2");
        Assert.True(Play.Find<AudioSource>("Camera").mute);
        Assert.Equal(1, OptionManager.Instance.GetMoveType());
    }

    [Fact]
    public void RankingPostsScoresAndAchievementsShowWhatPlayUnlocked()
    {
        using var play = new Play();
        play.Run("frames 1");
        // Prefs for highscore 900, clearTime 61000 and saveKingdom 2 are saved. The ranking output
        // must hold each board id followed by its value, which shows that the stored values are
        // posted.
        play.Save("highscore", "900", "clearTime", "61000", "saveKingdom", "2");
        play.Restart();
        string board = play.Run("frames 2", "call MainMenuManager OpenGooglePlay", "call MainMenuManager ClickRanking");
        Assert.True(SocialManager.Instance.Authenticated);
        Assert.Contains("CgkI8riwgNoBEAIQCg 900", board);
        Assert.Contains("CgkI8riwgNoBEAIQCw 61000", board);
        Assert.Contains("CgkI8riwgNoBEAIQDA 2", board);

        AchievementsManager.Instance.AddKillDragon();
        // A single AddKillDragon is enough for the dragon achievement to report 100%.
        Assert.Contains("achievement_dragon_1 100%", play.Run("call MainMenuManager ClickAchivement"));
    }

    [Fact]
    public void CloudSaveAndLoadRestoreTheProgressOnceAdsAreRemoved()
    {
        using var play = new Play();
        play.Run(Play.NewStoryKnight);
        StoreController.AnswerPaid = true;
        play.Run("call GameManager ClickRemoveAds", "call GameManager GotoMainMenu", "frames 2");
        Assert.NotNull(Play.Active("Cloud"));
        play.Save("highscore", "321");
        // Cloud is visible only after the paid removal. Saving captures highscore 321; the local
        // value is then changed to 5, and loading must bring 321 back to the label two frames
        // later.
        play.Run("call MainMenuManager OpenCloud", "call MainMenuManager ActiveSaveCloudDialog", "call MainMenuManager AcceptSaveCloud");
        Assert.Equal("Save to cloud completed.", play.Label("labelMessage"));

        play.Save("highscore", "5");
        play.Run("call MainMenuManager OpenCloud", "call MainMenuManager LoadFromCloud");
        Assert.Equal("Load from cloud completed.", play.Label("labelMessage"));
        play.Run("frames 2");
        Assert.Equal("321", play.Label("highscoreLabel"));
    }

    [Fact]
    public void CloudIsHiddenWhileAdsShow()
    {
        using var play = new Play();
        play.Run("frames 2");
        // transform.Find is used because GameObject.Find only returns active objects, and Cloud is
        // expected to be inactive while ads show.
        Assert.False(GameObject.Find("Menu").transform.Find("Cloud").gameObject.activeSelf);
    }

    [Fact]
    public void CreditsExitNanooAndShare()
    {
        using var play = new Play();
        play.Run("frames 2", "call MainMenuManager ClickCredit");
        // The credits close both on a click and on Escape.
        Assert.NotNull(Play.Active("objCredit"));
        play.Run("click MainMenuManager");
        Assert.Null(Play.Active("objCredit"));
        play.Run("call MainMenuManager ClickCredit", "key Escape");
        Assert.NotNull(Play.Active("Menu"));

        // OpenNanoo and ClickShare are checked only by the text they write to Run's output.
        Assert.Contains("OpenURL https://game.nanoo.so/mygame", play.Run("call MainMenuManager OpenNanoo"));
        Assert.Contains("BuffPluginClass.OpenShared(", play.Run("call MainMenuManager ClickShare"));

        // With nothing open, Escape shows the exit dialog. Cancelling keeps the host running;
        // accepting stops it within a frame.
        play.Run("key Escape");
        Assert.NotNull(Play.Active("objDialogExit"));
        play.Run("call MainMenuManager CancelExit");
        Assert.True(play.Host.Running);
        play.Run("key Escape", "call MainMenuManager AcceptExit", "frames 1");
        Assert.False(play.Host.Running);
    }

    [Fact]
    public void ATamperedHighscoreShowsTheCheatLabelAndQuits()
    {
        using var play = new Play();
        play.Run("frames 2");
        // Reflection writes the private highscore field, bypassing prefs. The ranking click then
        // shows labelErrorCheat and stops the host.
        typeof(MainMenuManager).GetField("highscore", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(MainMenuManager.Instance, 999999);
        play.Run("call MainMenuManager ClickRanking", "frames 1");
        Assert.NotNull(Play.Active("labelErrorCheat"));
        Assert.False(play.Host.Running);
    }
}
