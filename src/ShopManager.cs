/*
 * Drives the shop screen's NGUI panels. Tab clicks go through ChangeTab, which tints one tab
 * sprite and shows one panel, and the Update methods fill price, level and item labels by walking
 * child objects by name. All game data is read from the GameManager and CharacterManager
 * singletons; the methods here only display it and never change stats or money. Monster cards are
 * cloned once in InitMonster and later found by the name id plus "(Clone)", so InitMonster must
 * run before any lock, unlock or enable call. ChangePanelForEndless swaps objCharPanel for the
 * second character panel, and later character updates then work on that one.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so reads before that return null.
    /// </summary>
    public static ShopManager Instance { get { return instance; } }
    private static ShopManager instance;

    public GameObject objShopUI;

    /// <summary>
    /// Character tab panel. ChangePanelForEndless may replace it with objChar2Panel, and
    /// CharacterUpdate and ChangeTab use whichever panel it holds.
    /// </summary>
    public GameObject objCharPanel;

    public GameObject objChar2Panel;
    public GameObject objItemPanel;
    public GameObject objMonsterPanel;
    public GameObject objPotionPanel;

    public GameObject objCharTab;
    public GameObject objItemTab;
    public GameObject objMonsterTab;
    public GameObject objPotionTab;

    /// <summary>
    /// Parent under which InitMonster adds the monster cards, and where every card lookup searches.
    /// </summary>
    public GameObject gridMonster;
    public GameObject monsterPrefab;

    /// <summary>
    /// Current tab: 0 character, 1 item, 2 potion, 3 monster. The click handlers set it before
    /// calling ChangeTab.
    /// </summary>
    public int tabType;

    /// <summary>
    /// Tint for the selected tab sprite; disableColor tints the other three.
    /// </summary>
    private Color activeColor = new Color32(83, 167, 171, 255);
    private Color disableColor = new Color32(98, 95, 95, 255);

    /// <summary>
    /// Colour given to each stat's level pips, from pip "1" up to the stat's level, in
    /// CharacterUpdate.
    /// </summary>
    Color32 LvUpColor = new Color32(19, 249, 0, 255);

    private void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        // Weapon is the slot shown first, matching InitItemPanel, which leaves only the weapon
        // SelectedBox visible.
        CharacterUpdate();

        ItemUpdate();
        SelectedItemUpdate("weapon");
		// Any system language other than English swaps in GameManager's pickupFont on the labels
		// that LocalizeProceed touches.
		if(Application.systemLanguage.ToString() != "English")
		{
			LocalizeProceed();
		}
	}
	
	void _Update () {
	
	}

    public void ClickCharTab()
    {
        tabType = 0;
        ChangeTab(tabType);
    }

    public void ClickItemTab()
    {
        tabType = 1;
        ChangeTab(tabType);
    }

    /// <summary>
    /// Tab numbers are not in button order: potion is 2 and monster is 3, matching the cases in
    /// ChangeTab.
    /// </summary>
    public void ClickMonsterTab()
    {
        tabType = 3;
        ChangeTab(tabType);
    }
    public void ClickPotionTab()
    {
        tabType = 2;
        ChangeTab(tabType);
    }

    /// <summary>
    /// Each case sets all four tab tints and all four panels, so exactly one tab is highlighted and
    /// one panel is active. A value outside 0 to 3 changes nothing on screen, but the tab sound
    /// still plays.
    /// </summary>
    void ChangeTab(int temp)
    {
        switch(temp)
        {
            case 0:
                {
                    objCharTab.GetComponent<UISprite>().color = activeColor;
                    objItemTab.GetComponent<UISprite>().color = disableColor;
                    objMonsterTab.GetComponent<UISprite>().color = disableColor;
                    objPotionTab.GetComponent<UISprite>().color = disableColor;

                    objCharPanel.SetActive(true);
                    objItemPanel.SetActive(false);
                    objMonsterPanel.SetActive(false);
                    objPotionPanel.SetActive(false);
                }
                break;
            case 1:
                {
                    objCharTab.GetComponent<UISprite>().color = disableColor;
                    objItemTab.GetComponent<UISprite>().color = activeColor;                
                    objMonsterTab.GetComponent<UISprite>().color = disableColor;
                    objPotionTab.GetComponent<UISprite>().color = disableColor;

                    objCharPanel.SetActive(false);
                    objItemPanel.SetActive(true);
                    objMonsterPanel.SetActive(false);
                    objPotionPanel.SetActive(false);
                }
                break;
            case 2:
                {
                    objCharTab.GetComponent<UISprite>().color = disableColor;
                    objItemTab.GetComponent<UISprite>().color = disableColor;
                    objMonsterTab.GetComponent<UISprite>().color = disableColor;
                    objPotionTab.GetComponent<UISprite>().color = activeColor;

                    objCharPanel.SetActive(false);
                    objItemPanel.SetActive(false);
                    objMonsterPanel.SetActive(false);
                    objPotionPanel.SetActive(true);
                }
                break;
            case 3:
                {
                    objCharTab.GetComponent<UISprite>().color = disableColor;
                    objItemTab.GetComponent<UISprite>().color = disableColor;
                    objMonsterTab.GetComponent<UISprite>().color = activeColor;
                    objPotionTab.GetComponent<UISprite>().color = disableColor;

                    objCharPanel.SetActive(false);
                    objItemPanel.SetActive(false);
                    objMonsterPanel.SetActive(true);
                    objPotionPanel.SetActive(false);
                }
                break;
        }
        SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false);
    }

    /// <summary>
    /// Builds one monster card per monsterArray entry, then replays the player's monster level onto
    /// the cards. monsterPrefab itself is edited before each clone, so every clone copies that
    /// state: texture hidden, button label hidden, price text set, and the name set to the monster
    /// id.
    /// </summary>
    public void InitMonster()
    {
        int length = GameManager.Instance.monsterArray.Length;

        for (int i = 0; i < length; i++)
        {
            // These Find calls search under the prefab root, so the same children are edited again
            // on every pass.
            GameObject objMonster = monsterPrefab.transform.Find("MonsterTexture").gameObject;
            objMonster.GetComponent<UITexture>().mainTexture = GameManager.Instance.monsterArray[i].texture1;
            objMonster.SetActive(false);

            objMonster = monsterPrefab.transform.Find("Money").gameObject;
            objMonster = objMonster.transform.Find("Label").gameObject;
            // Price text is up_money with a " G" suffix; for example, 500 becomes "500 G".
            objMonster.GetComponent<UILabel>().text = GameManager.Instance.monsterArray[i].up_money.ToString() + " G";

            // Hides the Button's Label; UnlockMonster later shows it on the card that can be
            // bought next.
            objMonster = monsterPrefab.transform.Find("Button").gameObject;
            objMonster = objMonster.transform.Find("Label").gameObject;
            objMonster.SetActive(false);

            // NGUITools.AddChild instantiates the prefab, and Unity names the copy after it with
            // "(Clone)" appended. Every card lookup below relies on that name.
            monsterPrefab.name = GameManager.Instance.monsterArray[i].id.ToString();
            NGUITools.AddChild(gridMonster, monsterPrefab);
        }
        


        // For each owned level i, card i is shown as owned and card i+1 gets its unlock label.
        // Example: level 3 marks cards 0, 1 and 2 owned and unlocks cards 1, 2 and 3, so card 3 is
        // the next one offered.
        for(int i=0; i<GameManager.Instance.GetMonsterLevel(); i++)
        {
            DisableUpButton(GameManager.Instance.monsterArray[i].id.ToString());

            EnableMonster(GameManager.Instance.monsterArray[i].id.ToString());

            // Keeps the monsterArray index i+1 at most 29.
            if (i < 29)
            {
                UnlockMonster(GameManager.Instance.monsterArray[i+1].id.ToString());
            }
        }
    }

    /// <summary>
    /// All card helpers find the clone by id under gridMonster. An id with no card makes Find
    /// return null, and the .gameObject access then throws.
    /// </summary>
    void EnableUpButton(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objUp = objMonster.transform.Find("Button").gameObject;
        objUp.SetActive(true);
    }

    public void DisableUpButton(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objUp = objMonster.transform.Find("Button").gameObject;
        objUp.SetActive(false);
    }

    /// <summary>
    /// Owned state: the monster picture is shown and the "Undefined" placeholder is hidden.
    /// DisableMonster does the reverse.
    /// </summary>
    public void EnableMonster(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objM = objMonster.transform.Find("MonsterTexture").gameObject;

        objM.SetActive(true);
        objM = objMonster.transform.Find("Undefined").gameObject;
        objM.SetActive(false);
    }
    void DisableMonster(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objM = objMonster.transform.Find("MonsterTexture").gameObject;

        objM.SetActive(false);
        objM = objMonster.transform.Find("Undefined").gameObject;
        objM.SetActive(true);
    }

    /// <summary>
    /// Unlocked state lives on the card's Button: its Label is shown and its Texture is hidden.
    /// LockMonster reverses both.
    /// </summary>
    public void UnlockMonster(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objUp = objMonster.transform.Find("Button").gameObject;
        GameObject objLabel = objUp.transform.Find("Label").gameObject;
        objLabel.SetActive(true);
        GameObject objTexture = objUp.transform.Find("Texture").gameObject;
        objTexture.SetActive(false);
    }
    void LockMonster(string id)
    {
        GameObject objMonster = gridMonster.transform.Find(id + "(Clone)").gameObject;
        GameObject objUp = objMonster.transform.Find("Button").gameObject;
        GameObject objLabel = objUp.transform.Find("Label").gameObject;
        objLabel.SetActive(false);
        GameObject objTexture = objUp.transform.Find("Texture").gameObject;
        objTexture.SetActive(true);
    }
    /// <summary>
    /// Resets every card to locked and unowned with its button shown. It then makes card 0 owned
    /// and card 1 unlocked, the card states InitMonster applies for level 1. Needs at least two
    /// entries in monsterArray.
    /// </summary>
    public void MonsterInit()
    {
        int length = GameManager.Instance.monsterArray.Length;

        for(int i=0; i<length; i++)
        {
            EnableUpButton(GameManager.Instance.monsterArray[i].id.ToString());
            DisableMonster(GameManager.Instance.monsterArray[i].id.ToString());
            LockMonster(GameManager.Instance.monsterArray[i].id.ToString());
        }

        DisableUpButton(GameManager.Instance.monsterArray[0].id.ToString());
        EnableMonster(GameManager.Instance.monsterArray[0].id.ToString());
        UnlockMonster(GameManager.Instance.monsterArray[1].id.ToString());

    }

    /// <summary>
    /// Shows the upgrade price and level pips for the four stats. Each price is read from charArray
    /// at index level+1, the row for the next level. When level+1 exceeds GetMaxLevel, the price
    /// reads "0" and that stat's Button is hidden. Example: STR 3 with max 10 shows
    /// charArray[4].strMoney and colours pips "1" to "3".
    /// </summary>
    public void CharacterUpdate()
    {
        int max = CharacterManager.Instance.GetMaxLevel();

        //STR
        GameObject objStr = objCharPanel.transform.Find("strLabel").gameObject;
        GameObject objDex = objCharPanel.transform.Find("dexLabel").gameObject;
        GameObject objInt = objCharPanel.transform.Find("intLabel").gameObject;
        GameObject objHP = objCharPanel.transform.Find("hpLabel").gameObject;

        // Price label path is stat row, then Money, then Label; the Button next to it is hidden
        // once the stat is at max.
        GameObject objTemp = objStr.transform.Find("Money").gameObject;
        objTemp = objTemp.transform.Find("Label").gameObject;

        // Loads charArray on first use, before any stat row indexes it.
        if(GameManager.Instance.charArray == null)
        {
            GameManager.Instance.LoadChars();
        }

        int temp = CharacterManager.Instance.GetStr() + 1;
        if (temp <= max)
        {
            objTemp.GetComponent<UILabel>().text = GameManager.Instance.charArray[temp].strMoney.ToString();
        }
        else
        {
            objTemp.GetComponent<UILabel>().text = "0";
            objTemp = objStr.transform.Find("Button").gameObject;
            objTemp.SetActive(false);
        }

        //DEX
        objTemp = objDex.transform.Find("Money").gameObject;
        objTemp = objTemp.transform.Find("Label").gameObject;

        temp = CharacterManager.Instance.GetDex() + 1;
        if (temp <= max)
        {
            objTemp.GetComponent<UILabel>().text = GameManager.Instance.charArray[temp].dexMoney.ToString();
        }
        else
        {
            objTemp.GetComponent<UILabel>().text = "0";
            objTemp = objDex.transform.Find("Button").gameObject;
            objTemp.SetActive(false);
        }

        //INT
        objTemp = objInt.transform.Find("Money").gameObject;
        objTemp = objTemp.transform.Find("Label").gameObject;

        temp = CharacterManager.Instance.GetInt() + 1;
        if (temp <= max)
        {
            objTemp.GetComponent<UILabel>().text = GameManager.Instance.charArray[temp].intMoney.ToString();
        }
        else
        {
            objTemp.GetComponent<UILabel>().text = "0";
            objTemp = objInt.transform.Find("Button").gameObject;
            objTemp.SetActive(false);
        }

        //HP
        objTemp = objHP.transform.Find("Money").gameObject;
        objTemp = objTemp.transform.Find("Label").gameObject;

        temp = CharacterManager.Instance.GetEnd() + 1;
        if (temp <= max)
        {
            objTemp.GetComponent<UILabel>().text = GameManager.Instance.charArray[temp].hpMoney.ToString();
        }
        else
        {
            objTemp.GetComponent<UILabel>().text = "0";
            objTemp = objHP.transform.Find("Button").gameObject;
            objTemp.SetActive(false);
        }

        // Pips are child objects named "1", "2" and so on under each stat row. Only those up to
        // the current level are recoloured; the others keep whatever colour they already have.
        for (int i=0; i<CharacterManager.Instance.GetStr(); i++)
        {
            objTemp = objStr.transform.Find((i + 1).ToString()).gameObject;
            objTemp.GetComponent<UISprite>().color = LvUpColor;
        }

        for (int i = 0; i < CharacterManager.Instance.GetDex(); i++)
        {
            objTemp = objDex.transform.Find((i + 1).ToString()).gameObject;
            objTemp.GetComponent<UISprite>().color = LvUpColor;
        }

        for (int i = 0; i < CharacterManager.Instance.GetInt(); i++)
        {
            objTemp = objInt.transform.Find((i + 1).ToString()).gameObject;
            objTemp.GetComponent<UISprite>().color = LvUpColor;
        }

        for (int i = 0; i < CharacterManager.Instance.GetEnd(); i++)
        {

            objTemp = objHP.transform.Find((i + 1).ToString()).gameObject;
            objTemp.GetComponent<UISprite>().color = LvUpColor;
        }

    }

    /// <summary>
    /// Hides every slot's SelectedBox except the weapon's, so the selection starts on the weapon.
    /// </summary>
    public void InitItemPanel()
    {
        GameObject objTemp = objItemPanel.transform.Find("armorLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        objTemp = objItemPanel.transform.Find("helmetLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        objTemp = objItemPanel.transform.Find("pantsLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        objTemp = objItemPanel.transform.Find("glovesLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        // Only one of the pants and gloves rows exists per mode: pants is hidden in endless mode
        // and gloves otherwise, matching the one row that ItemUpdate fills.
        if (GameManager.Instance.isEndlessMode)
        {
            objItemPanel.transform.Find("pantsLabel").gameObject.SetActive(false);
        }
        else
        {
            objItemPanel.transform.Find("glovesLabel").gameObject.SetActive(false);

        }

        objTemp = objItemPanel.transform.Find("shieldLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        objTemp = objItemPanel.transform.Find("shoesLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(false);

        objTemp = objItemPanel.transform.Find("weaponLabel").gameObject;
        objTemp = objTemp.transform.Find("SelectedBox").gameObject;
        objTemp.SetActive(true);


    }

    /// <summary>
    /// Linear search of itemArray by id. When no item matches, it logs and returns null, which
    /// leaves the UITexture empty.
    /// </summary>
    public Texture FindItemTexture(int id)
    {
        int length = GameManager.Instance.itemArray.Length;

        for(int i=0; i<length; i++)
        {
            if(id == GameManager.Instance.itemArray[i].id)
            {
                return GameManager.Instance.itemArray[i].itemTexture;
            }
        }

        Debug.Log("Item Texture is Nullid : " + id);
        return null;
    }

    /// <summary>
    /// Tells whether two item ids belong to the same equipment line; SelectedItemUpdate uses it to
    /// decide whether id+1 is an upgrade of the current item. Outside endless mode both type and
    /// subtype must match; in endless mode type alone decides.
    /// </summary>
    public bool IsSameType(int id1, int id2)
    {
        int length = GameManager.Instance.itemArray.Length;
        // The placeholder values differ, so when neither id is found the result is false.
        int type1 = 98, type2 = 99;

        int sub1 = 98, sub2 = 99;

        for (int i = 0; i < length; i++)
        {
            if(id1 == GameManager.Instance.itemArray[i].id)
            {
                type1 = GameManager.Instance.itemArray[i].type;
                sub1 = GameManager.Instance.itemArray[i].subtype;
            }

            if(id2 == GameManager.Instance.itemArray[i].id)
            {
                type2 = GameManager.Instance.itemArray[i].type;
                sub2 = GameManager.Instance.itemArray[i].subtype;
            }

            // Stops scanning once both ids have been matched.
            if(type1 != 98 && type2 != 99)
            {
                break;
            }
        }

        if(!GameManager.Instance.isEndlessMode)
        {
            if (type1 == type2 && sub1 == sub2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (type1 == type2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
                
    }
    /// <summary>
    /// Price of the item with this id, or 0 when no item matches.
    /// </summary>
    public int FindRequireMoney(int id)
    {
        int length = GameManager.Instance.itemArray.Length;

        for(int i=0; i<length; i++)
        {
            if (id == GameManager.Instance.itemArray[i].id)
            {
                return GameManager.Instance.itemArray[i].price;
            }
        }

        return 0;
    }

    /// <summary>
    /// Looks up by exact name. An unknown name yields a newly constructed ITEM rather than null.
    /// </summary>
    public ITEM FindItem(string name)
    {
        int length = GameManager.Instance.itemArray.Length;

        for (int i = 0; i < length; i++)
        {
            if (name == GameManager.Instance.itemArray[i].name)
            {
                return GameManager.Instance.itemArray[i];
            }
        }
        
        return new ITEM();
    }

    /// <summary>
    /// Puts the equipped item's texture on each slot row. Only one of pants and gloves is filled,
    /// chosen by endless mode, matching the row InitItemPanel leaves visible.
    /// </summary>
    public void ItemUpdate()
    {
        GameObject objTemp = objItemPanel.transform.Find("armorLabel").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;
        objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.armorID);

        
        objTemp = objItemPanel.transform.Find("helmetLabel").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;
        objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.helmetID);

        if (!GameManager.Instance.isEndlessMode)
        {
            objTemp = objItemPanel.transform.Find("pantsLabel").gameObject;
            objTemp = objTemp.transform.Find("Texture").gameObject;
            objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.pantsID);
        }
        else
        {
            objTemp = objItemPanel.transform.Find("glovesLabel").gameObject;
            objTemp = objTemp.transform.Find("Texture").gameObject;
            objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.glovesID);
        }

        objTemp = objItemPanel.transform.Find("shoesLabel").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;
        objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.shoesID);


        objTemp = objItemPanel.transform.Find("shieldLabel").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;
        objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.shieldID);


        
        objTemp = objItemPanel.transform.Find("weaponLabel").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;
        objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.weaponID);

    }

    /// <summary>
    /// Fills the SelectedItem, UpgradeItem and Money widgets for one slot. The next item is taken
    /// to be id current+1. If IsSameType accepts that pair, the next item's texture and price are
    /// shown, for example 12500 as "12,500 G". Otherwise the upgrade texture is cleared and "0 G"
    /// is shown. An unknown type string leaves all three widgets unchanged.
    /// </summary>
    public void SelectedItemUpdate(string type)
    {
        GameObject objTemp = objItemPanel.transform.Find("SelectedItem").gameObject;
        objTemp = objTemp.transform.Find("Texture").gameObject;

        GameObject objTemp2 = objItemPanel.transform.Find("UpgradeItem").gameObject;
        objTemp2 = objTemp2.transform.Find("Texture").gameObject;

        GameObject objTemp3 = objItemPanel.transform.Find("Money").gameObject;
        objTemp3 = objTemp3.transform.Find("Label").gameObject;

        switch (type)
        {
            case "armor":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.armorID);

                // Example: armor id 12 offers item 13 only if IsSameType(12, 13) is true.
                if(IsSameType(CharacterManager.Instance.armorID, (CharacterManager.Instance.armorID + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((CharacterManager.Instance.armorID + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((CharacterManager.Instance.armorID + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "helmet":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.helmetID);

                if(IsSameType(CharacterManager.Instance.helmetID, (CharacterManager.Instance.helmetID + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((CharacterManager.Instance.helmetID + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((CharacterManager.Instance.helmetID + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "pants":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.pantsID);
                // temp is scoped to the whole switch block, so the gloves case reuses it after
                // assigning its own value.
                int temp = CharacterManager.Instance.pantsID;
                if(IsSameType(temp, (temp + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((temp + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((temp + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "gloves":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.glovesID);
                temp = CharacterManager.Instance.glovesID;
                if(IsSameType(temp, (temp + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((temp + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((temp + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "shield":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.shieldID);
                if(IsSameType(CharacterManager.Instance.shieldID, (CharacterManager.Instance.shieldID + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((CharacterManager.Instance.shieldID + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((CharacterManager.Instance.shieldID + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "shoes":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.shoesID);
                if(IsSameType(CharacterManager.Instance.shoesID, (CharacterManager.Instance.shoesID + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((CharacterManager.Instance.shoesID + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((CharacterManager.Instance.shoesID + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
            case "weapon":
                objTemp.GetComponent<UITexture>().mainTexture = FindItemTexture(CharacterManager.Instance.weaponID);
                if(IsSameType(CharacterManager.Instance.weaponID, (CharacterManager.Instance.weaponID + 1)))
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = FindItemTexture((CharacterManager.Instance.weaponID + 1));
                    objTemp3.GetComponent<UILabel>().text = string.Format("{0:#,###} G", FindRequireMoney((CharacterManager.Instance.weaponID + 1)));
                }
                else
                {
                    objTemp2.GetComponent<UITexture>().mainTexture = null;
                    objTemp3.GetComponent<UILabel>().text = "0 G";
                }
            break;
        }
    // The select sound plays only while GameManager's shop object is active.
    if(GameManager.Instance.objShop.activeSelf)
        SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_item_select_01", false);
    }

    /// <summary>
    /// Shows the HP and mana potion counts, then derives each cost from the count just written: 3
    /// per HP potion and 2 per mana potion. For example, 4 HP potions show a cost of 12.
    /// </summary>
    public void PotionUpdate()
    {
        GameObject objHP = objPotionPanel.transform.Find("hpLabel").gameObject;
        GameObject objMana = objPotionPanel.transform.Find("manaLabel").gameObject;

        GameObject objTemp = objHP.transform.Find("HPPotion").Find("Label").gameObject;
        objTemp.GetComponent<UILabel>().text = CharacterManager.Instance.GetHPPotion().ToString();
        objTemp = objMana.transform.Find("ManaPotion").Find("Label").gameObject;
        objTemp.GetComponent<UILabel>().text = CharacterManager.Instance.GetManaPotion().ToString();

        objTemp = objHP.transform.Find("HPPotion").Find("Label").gameObject;
        // The count is parsed back from the label, which holds GetHPPotion's value written just
        // above.
        int temp = int.Parse(objTemp.GetComponent<UILabel>().text);
        objTemp = objHP.transform.Find("Money").Find("Label").gameObject;
        objTemp.GetComponent<UILabel>().text = (temp * 3).ToString();

        objTemp = objMana.transform.Find("ManaPotion").Find("Label").gameObject;
        temp = int.Parse(objTemp.GetComponent<UILabel>().text);
        objTemp = objMana.transform.Find("Money").Find("Label").gameObject;
        objTemp.GetComponent<UILabel>().text = (temp * 2).ToString();
    }

    /// <summary>
    /// Reads the HP cost from its label, so the result reflects the last PotionUpdate. int.Parse
    /// throws if the label text is not a whole number.
    /// </summary>
    public int GetRequiredGemHPPotion()
    {
        GameObject objHP = objPotionPanel.transform.Find("hpLabel").gameObject;
        GameObject objGem = objHP.transform.Find("Money").Find("Label").gameObject;

        return int.Parse(objGem.GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Same as the HP version, but reads the mana cost label.
    /// </summary>
    public int GetRequiredGemManaPotion()
    {
        GameObject objMana = objPotionPanel.transform.Find("manaLabel").gameObject;
        GameObject objGem = objMana.transform.Find("Money").Find("Label").gameObject;

        return int.Parse(objGem.GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Afterwards objCharPanel refers to objChar2Panel, so ChangeTab and CharacterUpdate work on
    /// the second panel. The first panel stays inactive, and no field points to it any more.
    /// </summary>
    public void ChangePanelForEndless()
    {
        objCharPanel.SetActive(false);
        objChar2Panel.SetActive(true);

        objCharPanel = objChar2Panel;
    }

	/// <summary>
	/// Applies pickupFont to the item info label and to the four stat labels on objChar2Panel.
	/// </summary>
	void LocalizeProceed()
	{
		objItemPanel.transform.Find("ItemInfo").Find("Label").GetComponent<UILabel>().trueTypeFont = GameManager.Instance.pickupFont;
		objChar2Panel.transform.Find("strLabel").GetComponent<UILabel>().trueTypeFont = GameManager.Instance.pickupFont;
		objChar2Panel.transform.Find("intLabel").GetComponent<UILabel>().trueTypeFont = GameManager.Instance.pickupFont;
		objChar2Panel.transform.Find("hpLabel").GetComponent<UILabel>().trueTypeFont = GameManager.Instance.pickupFont;
		objChar2Panel.transform.Find("dexLabel").GetComponent<UILabel>().trueTypeFont = GameManager.Instance.pickupFont;
	}

    /// <summary>
    /// Writes the text into the item panel's ItemInfo label.
    /// </summary>
    public void SetItemInfo(string infoText)
    {
        objItemPanel.transform.Find("ItemInfo").Find("Label").GetComponent<UILabel>().text = infoText;
    }

    /// <summary>
    /// Shows twice the price of the item currently in the given slot. Example: a price of 1500
    /// shows "3,000 G". An unrecognised slot leaves id at 0, whose price is 0 unless an item has id
    /// 0.
    /// </summary>
    public void SelectedOptionMoney(string type)
    {
        GameObject objTemp = objItemPanel.transform.Find("OptionMoney").gameObject;
        objTemp = objTemp.transform.Find("Label").gameObject;

        int id = 0;
        long result = 0;

        switch (type)
        {
            case "armor":
                id = CharacterManager.Instance.GetArmorID();
                break;
            case "helmet":
                id = CharacterManager.Instance.GetHelmetID();
                break;
            case "pants":
                id = CharacterManager.Instance.GetPantsID();
                break;
            case "gloves":
                id = CharacterManager.Instance.GetGlovesID();
                break;
            case "shield":
                id = CharacterManager.Instance.GetShieldID();
                break;
            case "shoes":
                id = CharacterManager.Instance.GetShoesID();
                break;
            case "weapon":
                id = CharacterManager.Instance.GetWeaponID();
                break;
        }

        // Multiplying by 2L makes the product a long, so doubling a large int price cannot
        // overflow.
        result = Instance.FindRequireMoney(id) * 2L;
        objTemp.GetComponent<UILabel>().text = string.Format("{0:#,###} G", result);
    }
    
}
