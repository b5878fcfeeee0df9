/*
 * Shop and artifact tests on the same Play harness. Most reach the shop by killing the hero and
 * calling OpenShop from the game-over state, then pay with gems or gold added by command. They
 * check saved prefs, HUD and panel labels, and sprite tints. Artifact tests first write the
 * artifact pref after one boot frame so the run starts owning some, then trigger each finding rule
 * directly: a potion in rain, a secret spot on a seeded map, an airborne kill, ten kills at once,
 * a chest counter and a repeat find in endless mode. Where possible, expected stat values are read
 * from the charArray table rather than written as literals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The sprite tint is converted to Color32 so its ToString shows exact byte values, which
    /// compare reliably with the constants below.
    /// </summary>
    static string Color(string path) { return ((Color32)Play.Active(path).GetComponent<UISprite>().color).ToString(); }
    /// <summary>
    /// Tints of the selected and unselected shop tabs.
    /// </summary>
    const string Active = "RGBA(83, 167, 171, 255)", Inactive = "RGBA(98, 95, 95, 255)";

    [Fact]
    public void TheShopOpensFromTheGameOverSwitchesTabsAndClosesWithEscape()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        // OpenShop from game over sets the SHOP state. The Escape key later closes the shop and
        // must restore GAMEOVER rather than PLAY.
        play.Run("call GameManager OpenShop");
        Assert.Equal(GameManager.GameState.SHOP, GameManager.Instance.GetState());
        play.Run("call ShopManager ClickItemTab");
        Assert.NotNull(Play.Active("ItemPanel"));
        Assert.Null(Play.Active("CharPanel"));
        Assert.Equal(Active, Color("Shop/ItemTab"));
        Assert.Equal(Inactive, Color("Shop/CharTab"));
        play.Run("call ShopManager ClickPotionTab");
        Assert.NotNull(Play.Active("PotionPanel"));
        // The potion panel shows one HP potion owned, an HP price of 3 gems and a mana price of 2.
        Assert.Equal("1", play.Label("hpLabel/HPPotion/Label"));
        Assert.Equal("3", play.Label("hpLabel/Money/Label"));
        Assert.Equal("2", play.Label("manaLabel/Money/Label"));
        play.Run("call ShopManager ClickCharTab");
        Assert.NotNull(Play.Active("CharPanel"));
        play.Run("key Escape");
        Assert.Null(Play.Active("Shop"));
        Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.Instance.GetState());
    }

    [Fact]
    public void StatsCostGemsRaiseTheStatAndItsPriceAndColourThePips()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        play.Run("call GameManager OpenShop");
        // The first strength buy fails without gems. Then, with 100 gems, each of the four stats
        // is bought once.
        play.Run("call Character UpStr");
        Assert.Contains("Not enough gems.", play.Messages());
        play.Run("call Character AddGem 100");
        play.Run("call Character UpStr", "call Character UpDex", "call Character UpInt", "call Character UpEnd");
        var c = CharacterManager.Instance;
        var table = GameManager.Instance.charArray;
        // Gems left equal 100 minus the four prices from table row 1, and each stat now has its
        // row 1 value. Critical goes from a base of 5 (see the option test) to 6.
        Assert.Equal(100 - table[1].strMoney - table[1].dexMoney - table[1].intMoney - table[1].hpMoney, c.GetGem());
        Assert.Equal(table[1].p_atk, c.normalAtk);
        Assert.Equal(6, c.GetRateCritical());
        Assert.Equal(table[1].m_atk, c.GetSkillAtk());
        Assert.Equal(table[1].hp, c.GetHPMax());
        Assert.Equal("1", play.Pref("str"));
        // The strength price now shows row 2, the first pip turns green, and gradeCount counts one
        // per purchase, giving 4.
        Assert.Equal(table[2].strMoney.ToString(), play.Label("CharPanel/strLabel/Money/Label"));
        Assert.Equal("RGBA(19, 249, 0, 255)", Color("CharPanel/strLabel/1"));
        Assert.Equal("4", play.Pref("gradeCount"));
    }

    [Fact]
    public void AStatAtTheTopLevelHasNoButtonAndNoPrice()
    {
        using var play = new Play();
        play.Run("frames 1");
        // Strength is saved at 10 along with a continue state, so continuing in Story mode opens a
        // shop where that stat shows a price of "0" and has no button.
        play.Save("str", "10", "GameState", "continue", "GameMode", "Story");
        play.Run("call MainMenuManager ClickContinue", "frames 2", "call GameManager OpenShop");
        Assert.Equal("0", play.Label("CharPanel/strLabel/Money/Label"));
        Assert.Null(Play.Active("CharPanel/strLabel/Button"));
    }

    [Fact]
    public void ItemsShowTheirNextUpgradeAndGoldBuysIt()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        // With no gold the weapon upgrade fails. With 13,500 gold it buys weapon 2001 for 2,000,
        // leaving 11,500. The panel then offers Weapon2002 for 3,000 and an option for 4,000.
        play.Run("call GameManager OpenShop", "call ShopManager ClickItemTab", "call ItemTabManager SelectWeapon", "call ItemTabManager ClickUp");
        Assert.Contains("Not enough gold.", play.Messages());
        play.Run("call GameManager AddGold 13500", "call ItemTabManager ClickUp");
        Assert.Equal(2001, CharacterManager.Instance.GetWeaponID());
        Assert.Equal("11,500 G", play.Label("GoldLabel"));
        Assert.Equal("Weapon2002", Play.Active("UpgradeItem/Texture").GetComponent<UITexture>().mainTexture.name);
        Assert.Equal("3,000 G", play.Label("ItemPanel/Money/Label"));
        Assert.Equal("4,000 G", play.Label("OptionMoney/Label"));
        Assert.Equal("Attack : 10 - 20", play.Label("ItemInfo/Label"));
        Assert.Equal("2001", play.Pref("weapon"));
        Assert.Equal("1", play.Pref("gradeCount"));

        // AddOption rolls weaponOption1 between 1 and 6, saves it and shows it as Knockback.
        // weaponOption2 is added to the base critical rate of 5.
        play.Run("call ItemTabManager AddOption");
        Assert.Contains("Options added.", play.Messages());
        var c = CharacterManager.Instance;
        Assert.InRange(c.weaponOption1, 1, 6);
        Assert.Equal(c.weaponOption1.ToString(), play.Pref("weaponOption1"));
        Assert.Contains("Knockback +" + c.weaponOption1 + "%", play.Label("ItemInfo/Label"));
        Assert.Equal(5 + c.weaponOption2, c.GetRateCritical());
        // Presses on the selected item and on the strength row print their tooltips, which the
        // test reads from the output.
        Assert.Contains("[Tooltip] Attack : 10 - 20 | Knockback +", play.Run("press SelectedItem/Texture"));
        Assert.Contains("[Tooltip] STR raises melee attack.", play.Run("call ShopManager ClickCharTab", "press CharPanel/strLabel"));
    }

    [Fact]
    public void TheLastItemOfALineSaysThereIsNoMore()
    {
        using var play = new Play();
        play.NewGame();
        // The weapon is set to 2010 before dying, so the upgrade only reports that there is
        // nothing better and the price label reads "0 G".
        CharacterManager.Instance.SetWeaponID(2010);
        play.Die();
        play.Run("call GameManager OpenShop", "call ShopManager ClickItemTab", "call ItemTabManager SelectWeapon", "call ItemTabManager ClickUp");
        Assert.Contains("No better item.", play.Messages());
        Assert.Equal("0 G", play.Label("ItemPanel/Money/Label"));
    }

    [Fact]
    public void TenUpgradesRaiseTheGradeAnnouncedWhenTheShopCloses()
    {
        using var play = new Play();
        play.NewGame();
        play.Die();
        play.Run("call Character AddGem 100");
        play.Run("call GameManager OpenShop");
        // Ten stat purchases raise gradeCount to 10. The new grade, "Squire", is announced only
        // when CloseShop runs.
        foreach (string up in new[] { "UpStr", "UpStr", "UpStr", "UpStr", "UpDex", "UpDex", "UpDex", "UpInt", "UpInt", "UpInt" })
            play.Run("call Character " + up);
        Assert.Equal("10", play.Pref("gradeCount"));
        play.Run("call GameManager CloseShop");
        Assert.Contains("Squire", play.Messages());
    }

    /// <summary>
    /// Writes the artifact pref after one boot frame, as Play.Save requires; callers then start the
    /// game so the run begins with that artifact owned.
    /// </summary>
    static void OwnFirstArtifact(Play play)
    {
        play.Run("frames 1");
        play.Save("artifact", "10000000000000000000");
    }

    [Fact]
    public void APotionAtFullHpInTheRainFindsAnArtifactWhosePopupTheClipEventCloses()
    {
        // Seed 2 gives rain, as in the weather test. An HP potion used at full HP in the rain
        // finds the potion artifact, bringing the count to 2. Its popup appears within 3.5 seconds
        // and closes through the StopArtifact clip event, leaving the game in PLAY.
        using var play = new Play(seed: 2);
        OwnFirstArtifact(play);
        play.NewGame();
        play.Run("call Character ClickHPPotion");
        Assert.True(GameManager.Instance.HavePotionArtifact());
        Assert.Contains("You found an artifact!", play.Messages());
        Assert.Equal(2, GameManager.Instance.GetArtifactCount());
        play.Run("seconds 3.5");
        Assert.NotNull(Play.Active("objArtifact"));
        play.Run("call objArtifact StopArtifact");
        Assert.Null(Play.Active("objArtifact"));
        Assert.Equal(GameManager.GameState.PLAY, GameManager.Instance.GetState());
    }

    [Fact]
    public void TheSecretSpotOnMapSevenHoldsAnArtifact()
    {
        // Seed 16 picks the map that has the SecretSpot under Map1; a click there grants the sky
        // artifact and saves its flag.
        using var play = new Play(seed: 16);
        OwnFirstArtifact(play);
        play.NewGame();
        Assert.NotNull(Play.Active("Map1/SecretSpot"));
        play.Run("call GameManager ClickSecretSpot");
        Assert.True(GameManager.Instance.HaveSkyArtifact());
        Assert.Equal("1", play.Pref("HaveSkyArtifact"));
    }

    [Fact]
    public void ThePharaohKilledByAnAirHitAndTenKillsAtOnceFindArtifacts()
    {
        using var play = new Play();
        OwnFirstArtifact(play);
        play.NewGame();
        CharacterManager.Instance.weaponOption1 = 90;
        // Row 14 of the monster table is thrown into the air by the knockback option set to 90.
        // Its HP is set to 1 only after the throw, so the following tap kills it in the air.
        MonsterManager pharaoh = Play.Monster(300, 14);
        play.Run("call Monster(Clone) Hitted");
        pharaoh.hp = 1;
        play.Run("press Monster(Clone)");
        Assert.True(GameManager.Instance.HaveTechnicArtifact());

        play.Run("seconds 1.5");
        // After a 1.5-second pause, ten monsters at 1 HP are killed in the same frame. This grants
        // the death artifact; the count of 3 is the owned one plus the two found here.
        var group = Enumerable.Range(0, 10).Select(i => Play.Monster(200 + 20 * i)).ToList();
        foreach (MonsterManager m in group) { m.hp = 1; m.Hitted(3); }
        Assert.True(GameManager.Instance.HaveDeathArtifact());
        Assert.Equal(3, GameManager.Instance.GetArtifactCount());
    }

    [Fact]
    public void TheEleventhChestOpenedFirstHoldsAnArtifact()
    {
        using var play = new Play();
        OwnFirstArtifact(play);
        play.NewGame();
        // Reflection sets the non-public chest counter to 11, so the chest opened next meets the
        // test's eleventh-chest condition.
        typeof(GameManager).GetField("countAppearChest", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameManager.Instance, 11);
        play.Run("call Character AddKey 1");
        Play.Chest(300);
        play.Run("press Treasure(Clone)");
        Assert.True(GameManager.Instance.HaveChestArtifact());
    }

    [Fact]
    public void AnEndlessArtifactFoundAgainGrowsALevel()
    {
        using var play = new Play();
        play.Run("frames 1");
        // The other nine level prefs are set to 10 and NecklaceManaLevel to 1. The test expects
        // the endless run, after the Tab key and six seconds, to raise only that one to 2 with a
        // message.
        play.Save("artifact", "00000000001111111111");
        foreach (string level in new[] { "NecklaceTreasureLevel", "JewelProtectectionLevel", "SpellBookRecluseLevel", "SpellBookDestroyerLevel",
            "RingHealthLevel", "RingManaLevel", "FeatherGriffonLevel", "CandlestickLuckLevel", "LampMagicLevel" })
            play.Save(level, "10");
        play.Save("NecklaceManaLevel", "1");
        play.NewGame("EndlessNewGame");
        play.Run("key Tab", "seconds 6");
        Assert.Equal("2", play.Pref("NecklaceManaLevel"));
        Assert.Contains("Your artifact grew stronger!", play.Messages());
    }

    [Fact]
    public void EquippedArtifactsApplyShowOnTheHudAndExplainThemselves()
    {
        using var play = new Play();
        play.Run("frames 1");
        // The saved artifacts and a mana necklace at level 2 are equipped through the main menu's
        // continue path. This yields a 30% melee bonus, a 7% mana-recovery chance, and a tooltip
        // with those numbers.
        play.Save("artifact", "00100000001000000000", "NecklaceManaLevel", "2");
        play.NewGame();
        play.Run("call GameManager GotoMainMenu", "frames 2", "call MainMenuManager ClickContinue", "call MainMenuManager Click_3",
            "call MainMenuManager Click_11", "call MainMenuManager EquipArtifactOK", "frames 2");
        Assert.Equal(30, GameManager.Instance.artifactAbility.meleeAttackRate);
        Assert.Equal(7, GameManager.Instance.artifactAbility.chanceManaRecover);
        Assert.Equal("3", Play.Active("Artifact/1").GetComponent<UITexture>().mainTexture.name);
        Assert.Contains("[Tooltip] 7% chance to recover 12% MP on a hit.", play.Run("press Artifact/2"));

        // A strength point bought with the melee artifact on raises the attack by that bonus once.
        play.Run("call Character AddGem 10", "call Character UpStr");
        // Minimum attack is (row 1 p_atk + the weapon's data1) × 130 / 100 with integer division.
        // For example, a sum of 11 gives 1430 / 100 = 14, so the bonus is applied once to the
        // whole sum.
        int weaponMin = GameManager.Instance.FindItem(CharacterManager.Instance.GetWeaponID()).data1;
        Assert.Equal((GameManager.Instance.charArray[1].p_atk + weaponMin) * 130 / 100, CharacterManager.Instance.GetMinNoramlAtk());
    }
}
