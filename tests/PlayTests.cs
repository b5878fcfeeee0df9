/*
 * Each test builds its own Play harness, a fresh engine with a temporary prefs file, and boots a
 * new game through the menu commands. It then drives the game with text commands ("call", "press",
 * "swipe", "key", "seconds", "frames") or by calling manager methods directly. Finally it checks
 * HUD labels, saved prefs and manager state. Monsters, decorations and chests are popped from the
 * game's pools by the Play helpers at a chosen x instead of waiting for spawns, which keeps
 * positions and counts fixed. Disposing each Play through `using` fails the test if any printed
 * output contained "Exception", and deletes the prefs files.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Local x of the Land1 ground sprite, used as a gauge of scrolling: while the hero walks it
    /// falls, as the first GoStop test checks (more than 300 units in one second).
    /// </summary>
    static float LandX() { return GameObject.Find("Land1").transform.localPosition.x; }

    [Fact]
    public void ARunLoadsTheDataPicksTheWorldFillsTheHudAndAutosaves()
    {
        using var play = new Play();
        play.NewGame();
        // Row counts of the loaded monster and food tables; other tests index into them, such as
        // food row 31 here and monster row 14 in the shop tests.
        Assert.Equal(63, GameManager.Instance.monsterArray.Length);
        Assert.Equal(40, GameManager.Instance.foodArray.Length);
        Assert.StartsWith("map_", GameObject.Find("Map1").GetComponent<Renderer>().material.mainTexture.name);
        Assert.StartsWith("tile", GameObject.Find("Land1").GetComponent<UISprite>().spriteName);
        // A new story game starts with no gold, full HP, one potion of each kind, and no gems or
        // keys.
        Assert.Equal("0 G", play.Label("GoldLabel"));
        Assert.Equal("100/100", play.Label("MainUI/HP"));
        Assert.Equal("1", play.Label("HPPotionButton/Label"));
        Assert.Equal("1", play.Label("ManaPotionButton/Label"));
        Assert.Equal("0", play.Label("Gem/Label"));
        Assert.Equal("0", play.Label("Key/Label"));
        Assert.Equal("sfx_bgm_stage_01", Play.Find<AudioSource>("Camera").clip.name);
        // The 2.1 seconds let the autosave run. The saved gold is the bare number "1234" while the
        // label adds a thousands separator and " G".
        play.Run("call GameManager AddGold 1234", "seconds 2.1");
        Assert.Equal("1,234 G", play.Label("GoldLabel"));
        Assert.Equal("1234", play.Pref("gold"));
        // The prefs hold text, so the play time is parsed with the invariant culture to keep the
        // check independent of the machine's decimal separator.
        Assert.True(float.Parse(play.Pref("playTime"), System.Globalization.CultureInfo.InvariantCulture) > 2);
    }

    [Fact]
    public void GoStopTogglesTheHeroAndTheWorldScrollsOnlyWhileHeMoves()
    {
        using var play = new Play();
        play.NewGame();
        float x = LandX();
        // The first GoStop call starts the walk and the second stops it. After stopping, a second
        // of frames must leave the ground exactly where it was.
        play.Run("call Character ClickGoStop", "seconds 1");
        Assert.True(LandX() < x - 300);
        play.Run("call Character ClickGoStop");
        x = LandX();
        play.Run("seconds 1");
        Assert.Equal(x, LandX());
        Assert.False(GameManager.Instance.IsScroll());
    }

    [Fact]
    public void CloseGoAndShopHidesBothButtonsAndThePlayGoesOn()
    {
        using var play = new Play();
        play.NewGame();
        // Both buttons are hidden, yet GameManager stays active. EnableShopButton brings back only
        // the shop button, which is what the last assert checks.
        play.Run("call GameManager CloseGoAndShop", "seconds 1");
        Assert.Null(Play.Active("GoButton"));
        Assert.Null(Play.Active("ShopButton"));
        Assert.NotNull(Play.Active("GameManager"));
        play.Run("call GameManager EnableShopButton");
        Assert.NotNull(Play.Active("ShopButton"));
    }

    [Fact]
    public void HoldToMoveMovesWhilePressedAndStopsOnRelease()
    {
        using var play = new Play();
        play.NewGame();
        // The option call comes before the press. After half a second the world is scrolling; on
        // release the hero is back in READY and the scroll stops.
        play.Run("call OptionManager MovePress", "call Character OnPressGo", "seconds 0.5");
        Assert.True(GameManager.Instance.IsScroll());
        play.Run("call Character OnReleaseGo");
        Assert.Equal(CharacterManager.CharState.READY, CharacterManager.Instance.GetState());
        Assert.False(GameManager.Instance.IsScroll());
    }

    [Fact]
    public void SpeedButtonsSetAndSaveTheSpeedAndThreeTimesNeedsTheRemoval()
    {
        using var play = new Play();
        play.NewGame();
        // Speed 1x gives a land speed of 0.7 and saves "7". 3x only prints the store log for the
        // unpaid removeads purchase and leaves the pref at "7". 2x, after DisablePause, saves
        // "10".
        play.Run("call Character ClickSpeed1x");
        Assert.Equal(0.7f, GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed());
        Assert.Equal("7", play.Pref("speed"));
        Assert.Contains("[Store] purchase removeads: not paid", play.Run("call Character ClickSpeed3x"));
        Assert.Equal("7", play.Pref("speed"));
        play.Run("call GameManager DisablePause", "call Character ClickSpeed2x");
        Assert.Equal("10", play.Pref("speed"));
    }

    [Fact]
    public void MonstersComeAndFightTheHeroOnContact()
    {
        using var play = new Play();
        play.NewGame();
        // Twenty seconds of walking lets monsters spawn and meet the hero. Kills, lost HP, gold
        // and a score of at least 500 all have to follow from those fights.
        play.Run("call Character ClickGoStop", "seconds 20");
        Assert.True(GameManager.Instance.resultData.killTotal > 0);
        Assert.True(CharacterManager.Instance.GetCurHP() < 100);
        Assert.True(GameManager.Instance.GetHaveGold() > 0);
        Assert.True(GameManager.Instance.GetCurScore() >= 500);
    }

    [Fact]
    public void TwoKillsInASecondShowTheComboAndDropFood()
    {
        using var play = new Play();
        play.NewGame();
        // Both monsters are left at 1 HP and killed in the same frame by direct Hitted calls. This
        // counts as a two-kill combo, scores 1500 in total, and leaves exactly one food drop, so
        // Single does not throw.
        MonsterManager a = Play.Monster(200), b = Play.Monster(300);
        a.hp = b.hp = 1;
        a.Hitted(3);
        b.Hitted(3);
        Assert.Equal("2KILL", play.Label("KillLabel"));
        Assert.Equal(1500, GameManager.Instance.GetCurScore());
        FoodManager food = Play.All<FoodManager>().Single();
        play.Run("seconds 2");
        // After two seconds the food has settled at y = -170; five seconds later it has gone
        // inactive without being picked up.
        Assert.Equal(-170f, food.transform.localPosition.y);
        play.Run("seconds 5");
        Assert.False(food.gameObject.activeSelf);
    }

    [Fact]
    public void FoodReachedByTheHeroScores()
    {
        using var play = new Play();
        play.NewGame();
        // Food is placed at x 250 with arguments 4 and 2, which the assert ties to food row 31.
        // The hero waits two seconds, then walks 1.5 seconds to reach it, so that row's score is
        // the whole score and no food is left.
        GameManager.Instance.PickupFood(new Vector3(250, -155, 0), 4, 2);
        play.Run("seconds 2", "call Character ClickGoStop", "seconds 1.5");
        Assert.Equal(GameManager.Instance.foodArray[31].score, GameManager.Instance.GetCurScore());
        Assert.Empty(Play.All<FoodManager>());
    }

    [Fact]
    public void EliteMonstersComeInEndlessMode()
    {
        using var play = new Play();
        play.NewGame("EndlessNewGame");
        play.Run("call Character ClickGoStop", "seconds 25");
        // The search includes inactive children of StagePool because an elite may already have
        // been killed and returned to the pool. Its hpMax must be three times the table HP of the
        // monster with the same name.
        MonsterManager elite = GameObject.Find("StagePool").GetComponentsInChildren<MonsterManager>(true).FirstOrDefault(m => m.isElite);
        Assert.NotNull(elite);
        Assert.Equal(elite.hpMax / 3, GameManager.Instance.monsterArray.First(m => m.name == elite.mon_name).hp);
    }

    [Fact]
    public void ABlowBelowTheDefenceStillCostsOneHpAndAStrongerOneTheDifference()
    {
        using var play = new Play();
        play.NewGame();
        int def = CharacterManager.Instance.GetDef();
        // A blow equal to the defence still costs exactly 1 HP (100 to 99). A blow 40 above it
        // leaves 55 to 58 HP, a loss of 41 to 44, so the check allows a small spread in damage.
        play.Run("call Character Hitted " + def);
        Assert.Equal("99/100", play.Label("MainUI/HP"));
        play.Run("call Character Hitted " + (def + 40));
        Assert.InRange(CharacterManager.Instance.GetCurHP(), 99 - 40 - 4, 99 - 40 - 1);
    }

    [Fact]
    public void DropsFlyToTheHudAndCount()
    {
        using var play = new Play();
        play.NewGame();
        var gm = GameManager.Instance;
        // All five drops start at the origin. Five seconds let them fly to the HUD and be counted:
        // 25 gold, one gem, one key, and each potion count raised from 1 to 2.
        gm.DropCoin(25, Vector3.zero);
        gm.DropGem(1, Vector3.zero);
        gm.PickupKey(Vector3.zero);
        gm.PickupPotion(Vector3.zero);
        gm.PickupManaPotion(Vector3.zero);
        play.Run("seconds 5");
        Assert.Equal("25 G", play.Label("GoldLabel"));
        Assert.Equal("1", play.Label("Gem/Label"));
        Assert.Equal("1", play.Label("Key/Label"));
        Assert.Equal("2", play.Label("HPPotionButton/Label"));
        Assert.Equal("2", play.Label("ManaPotionButton/Label"));
    }

    [Fact]
    public void TheWeaponsKnockbackOptionThrowsAMonsterUpAndATapHitsItInTheAir()
    {
        using var play = new Play();
        play.NewGame();
        // Setting weaponOption1 to 90 makes the first hit from the hero throw the monster into the
        // AIR state; with seed 1 the test expects this on the first call.
        CharacterManager.Instance.weaponOption1 = 90;
        MonsterManager m = Play.Monster(300);
        play.Run("call Monster(Clone) Hitted");
        Assert.Equal(MonsterManager.MonState.AIR, m.GetState());
        int hp = m.hp;
        // A tap on the airborne monster must lower its HP and show "1HIT".
        play.Run("press Monster(Clone)");
        Assert.True(m.hp < hp);
        Assert.Equal("1HIT", play.Label("HitLabel"));
    }

    [Fact]
    public void TappingDecorationsInARowMultipliesTheirCoinsAndScore()
    {
        using var play = new Play();
        play.NewGame();
        Play.Deco(200);
        Play.Deco(300);
        // "press Deco(Clone)" hits the first active decoration. After the first breaks and a frame
        // passes, the second press hits the other one. The second tap is doubled, so the score is
        // 100 + 200 = 300 with a "2X" message.
        play.Run("press Deco(Clone)", "frames 1", "press Deco(Clone)");
        Assert.Equal(300, GameManager.Instance.GetCurScore());
        Assert.Contains("2X", play.Messages());
        play.Run("seconds 5");
        // After five seconds the coins have been counted; at least 3 × 2 gold is expected from the
        // doubled taps.
        Assert.True(GameManager.Instance.GetHaveGold() >= 3 * 2);
    }

    [Fact]
    public void ASwipeOverADecorationBreaksIt()
    {
        using var play = new Play();
        play.NewGame();
        DecoManager deco = Play.Deco(300);
        Vector3 p = deco.transform.position;
        // The swipe uses the world position of the decoration, formatted with the invariant
        // culture so the command's numbers always use ".". Breaking one decoration scores 100.
        play.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1}", p.x, p.y));
        Assert.False(deco.gameObject.activeSelf);
        Assert.Equal(100, GameManager.Instance.GetCurScore());
    }

    [Fact]
    public void TheHeroBreaksADecorationHeRunsInto()
    {
        using var play = new Play();
        play.NewGame();
        // A decoration at x = -60 is close enough to the hero that three frames are enough for him
        // to break it while standing.
        Play.Deco(-60);
        play.Run("frames 3");
        Assert.Equal(100, GameManager.Instance.GetCurScore());
    }

    [Fact]
    public void TenDecorationsTappedInARowGiveTheDecoArtifact()
    {
        using var play = new Play();
        // The artifact pref is written after one boot frame, as Play.Save requires, and before
        // NewGame so the run starts with it.
        play.Run("frames 1");
        play.Save("artifact", "01000000000000000000");
        play.NewGame();
        // Each loop places a fresh decoration and taps it, then lets a second pass. Ten such taps
        // must grant the deco artifact, raise the artifact count to 2 and save its flag.
        for (int i = 0; i < 10; i++) { Play.Deco(300); play.Run("press Deco(Clone)", "seconds 1"); }
        Assert.True(GameManager.Instance.HaveDecoArtifact());
        Assert.Equal(2, GameManager.Instance.GetArtifactCount());
        Assert.Equal("1", play.Pref("HaveDecoArtifact"));
    }

    [Fact]
    public void AChestOpensWithAKeyAndSaysSoWithoutOne()
    {
        using var play = new Play();
        play.NewGame();
        TreasureManager chest = Play.Chest(300);
        // Without a key the chest stays shut and shows a message. With one key it opens, the key
        // count drops to 0, the open texture shows, and coins arrive within five seconds.
        play.Run("press Treasure(Clone)");
        Assert.Contains("You need a key.", play.Messages());
        Assert.False(chest.IsOpend());

        play.Run("call Character AddKey 1");
        play.Run("press Treasure(Clone)");
        Assert.True(chest.IsOpend());
        Assert.Equal("0", play.Label("Key/Label"));
        Assert.Equal("chest_1_open", chest.GetComponent<Renderer>().material.mainTexture.name);
        play.Run("seconds 5");
        Assert.True(GameManager.Instance.GetHaveGold() > 0);

        // Scrolled off the left edge, the chest goes back to the pool.
        chest.transform.localPosition = new Vector3(-690, -155, 0);
        // The chest is moved to x = -690 and the hero walks for two seconds. The chest then goes
        // inactive, and the next pop from the treasure pool returns that same object.
        play.Run("call Character ClickGoStop", "seconds 2");
        Assert.False(chest.gameObject.activeSelf);
        Assert.Same(chest.gameObject, GameManager.Instance.treasurePool.pop());
    }

    [Fact]
    public void ATapOnTheAngelDropsCoins()
    {
        using var play = new Play();
        play.NewGame();
        // After the angel is activated, one tap and five seconds must yield gold and clear the
        // angel-stone flag.
        play.Run("call GameManager ActiveAngel");
        play.Run("press Angel", "seconds 5");
        Assert.True(GameManager.Instance.GetHaveGold() > 0);
        Assert.False(GameManager.Instance.IsAngelStone());
    }

    [Fact]
    public void LightningCostsManaAndHitsTheMonstersAheadOrSaysNoEnemy()
    {
        using var play = new Play();
        play.NewGame();
        // With no monster ahead the skill only shows a message and leaves MP at 100. With a
        // monster at x 300 it costs 30 MP and damages the monster; four seconds of walking bring
        // MP back to 100.
        play.Run("call SkillManager ClickSkill");
        Assert.Contains("No enemy in range.", play.Messages());
        Assert.Equal("100/100", play.Label("MainUI/MP"));

        MonsterManager m = Play.Monster(300);
        play.Run("call SkillManager ClickSkill");
        Assert.Equal("70/100", play.Label("MainUI/MP"));
        Assert.True(m.hp < m.hpMax);
        play.Run("call Character ClickGoStop", "seconds 4");
        Assert.Equal("100/100", play.Label("MainUI/MP"));
    }

    [Fact]
    public void TheFireballFliesAndHitsAMonster()
    {
        using var play = new Play();
        play.NewGame();
        MonsterManager m = Play.Monster(400);
        // The hero walks while the W skill is cast. Within a second the fireball must reach the
        // monster placed at x 400.
        play.Run("call Character ClickGoStop", "call SkillManager ClickWSkill", "seconds 1");
        Assert.True(m.hp < m.hpMax);
    }

    [Fact]
    public void TheSorceressCastsFireballsWhileMoving()
    {
        using var play = new Play();
        // The sorceress needs no skill call: 0.6 seconds of walking must leave at least one active
        // FireballManager.
        play.NewGame("StoryNewGame", "SelectSorcerer");
        play.Run("call Character ClickGoStop", "seconds 0.6");
        Assert.NotEmpty(Play.All<FireballManager>());
    }

    [Fact]
    public void PotionsHealOrSayTheBarIsFull()
    {
        using var play = new Play();
        play.NewGame();
        // At full bars both potions give messages and are not used. At 40 HP one HP potion gives
        // 90 HP, a heal of 50, and uses the only potion.
        play.Run("call Character ClickHPPotion", "call Character ClickManaPotion");
        Assert.Contains("HP is full.", play.Messages());
        Assert.Contains("MP is full.", play.Messages());
        play.Run("call Character SetCurHP 40");
        play.Run("call Character ClickHPPotion");
        Assert.Equal("90/100", play.Label("MainUI/HP"));
        Assert.Equal("0", play.Label("HPPotionButton/Label"));
    }

    [Fact]
    public void GemsBuyPotionsInTheShopAndFromTheHud()
    {
        using var play = new Play();
        play.NewGame();
        // The first purchase fails with no gems. With 10 gems the HUD buys of one HP and one mana
        // potion leave 5 gems.
        play.Run("call Character BuyHPPotion");
        Assert.Contains("Not enough gems.", play.Messages());
        play.Run("call Character AddGem 10");
        play.Run("call Character BuyHPPotion", "call Character BuyManaPotion");
        Assert.Equal("2", play.Label("HPPotionButton/Label"));
        Assert.Equal("2", play.Label("ManaPotionButton/Label"));
        Assert.Equal("5", play.Label("Gem/Label"));

        // Cancelling the shop popup keeps 5 gems. Accepting it, followed by four seconds, costs 2
        // gems and raises the HP potions from 2 to 3.
        play.Run("call GameManager ActiveBuyPotion", "call GameManager CancelBuyPotion");
        Assert.Equal("5", play.Label("Gem/Label"));
        play.Run("call GameManager ActiveBuyPotion", "call GameManager AcceptBuyPotion", "seconds 4");
        Assert.Equal("3", play.Label("Gem/Label"));
        Assert.Equal("3", play.Label("HPPotionButton/Label"));
    }

    [Fact]
    public void AtNoHpTheHeroDiesTheWorldStopsAndTheGameOverOpens()
    {
        using var play = new Play();
        play.NewGame();
        // At 1 HP, eight seconds of walking lead to a fatal contact. The assertions that follow
        // pin the end state: DEAD, no scroll, an active GameOver, deathCount "1" and hero_die as
        // the last animation played.
        play.Run("call Character SetCurHP 1");
        play.Run("call Character ClickGoStop", "seconds 8");
        Assert.Equal(CharacterManager.CharState.DEAD, CharacterManager.Instance.GetState());
        Assert.False(GameManager.Instance.IsScroll());
        Assert.NotNull(Play.Active("GameOver"));
        Assert.Equal("1", play.Pref("deathCount"));
        Assert.Equal("hero_die", CharacterManager.Instance.GetComponent<Animation>().lastPlayed);
    }

    [Fact]
    public void RainComesByChanceAndTheWeatherOptionSwitchesIt()
    {
        // With seed 2 the run starts in the rain; the weather option turns the Rainfall object off
        // and on again.
        using var play = new Play(seed: 2);
        play.NewGame();
        Assert.NotNull(Play.Active("Rainfall"));
        play.Run("call OptionManager OffWeather");
        Assert.Null(Play.Active("Rainfall"));
        play.Run("call OptionManager OnWeather");
        Assert.NotNull(Play.Active("Rainfall"));
    }
}
