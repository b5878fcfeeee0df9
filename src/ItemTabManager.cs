/*
 * Runs the shop's equipment tab for seven slots. The Select methods highlight one slot's
 * SelectedBox, store its key in selectedType and give ShopManager the slot, a description built by
 * SetDescription and the option price. ClickUp and AddOption read selectedType to buy the next
 * item ID or an extra option, then call the same Select method again to redraw the tab.
 * AutoItemSelect only picks a slot and checks affordability without spending. selectedType starts
 * as "weapon", so ClickUp and AddOption act on the weapon slot until another Select runs.
 */
using UnityEngine;

public class ItemTabManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake. If several instances run Awake, the last one is kept.
	/// </summary>
	private static ItemTabManager instance;
	/// <summary>
	/// SetDescription fills this and ShopManager.SetItemInfo reads it right after. It is emptied on
	/// every SetDescription call, so it only holds the text for the latest slot.
	/// </summary>
	private string description;
	/// <summary>
	/// Slot key shared by the Select methods, ClickUp and AddOption. It must be one of armor,
	/// helmet, pants, gloves, shield, shoes or weapon to match their switch cases.
	/// </summary>
	private string selectedType = "weapon";
	
	/// <summary>
	/// Read-only access to the instance saved in Awake. It does no lookup of its own, so it stays
	/// null until an Awake has run.
	/// </summary>
	public static ItemTabManager Instance
	{
		get{return instance;}
	}

	// Use this for initialization
	void Awake () 
	{
		// Assigned in Awake so scripts that read Instance from their own Start find this
		// component.
		instance = this;
	}
	
	void Start()
	{
		// Every Select method dereferences ShopManager.Instance, so this check comes first. When a
		// shop is present the weapon slot is highlighted by default, which matches the initial
		// selectedType.
		if(ShopManager.Instance != null)
			SelectWeapon();	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Turns armor's SelectedBox on and the boxes of the other six slots off. It then updates
	/// ShopManager in a fixed order: SelectedItemUpdate, selectedType, the description, SetItemInfo
	/// and SelectedOptionMoney. Every Find must succeed, because a missing child makes Find return
	/// null and the following .gameObject then throws.
	/// </summary>
	public void SelectArmor()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("armor");
		selectedType = "armor";

		// SetDescription must run before SetItemInfo, since it is what writes description. The
		// item is looked up through the Texture child of the armor label.
		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("armorLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		// selectedType was assigned just above, so SelectedOptionMoney receives the slot that was
		// just chosen.
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Same sequence as SelectArmor, with the helmet box on and the armor, pants, gloves, shield,
	/// shoes and weapon boxes off.
	/// </summary>
	public void SelectHelmet()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("helmet");
		selectedType = "helmet";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Turns the pants box on and the armor, helmet, shield, shoes and weapon boxes off. It then
	/// sends the pants key, description and option price to ShopManager.
	/// </summary>
	public void SelectPants()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("pants");
		selectedType = "pants";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Turns the gloves box on and the armor, helmet, shield, shoes and weapon boxes off. It then
	/// sends the gloves key, description and option price to ShopManager.
	/// </summary>
	public void SelectGloves()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("gloves");
		selectedType = "gloves";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Turns the shield box on and all six other boxes off, then updates ShopManager with the
	/// shield key in the same order as SelectArmor.
	/// </summary>
	public void SelectShield()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("shield");
		selectedType = "shield";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Turns the shoes box on and all six other boxes off, then updates ShopManager with the shoes
	/// key in the same order as SelectArmor.
	/// </summary>
	public void SelectShoes()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		ShopManager.Instance.SelectedItemUpdate("shoes");
		selectedType = "shoes";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Turns the weapon box on and all six other boxes off. Start calls this method, so the tab
	/// opens on the weapon slot when a shop exists.
	/// </summary>
	public void SelectWeapon()
	{
		GameObject tempObj = ShopManager.Instance.objItemPanel.transform.Find("armorLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("helmetLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("pantsLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("glovesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shieldLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("shoesLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(false);
		
		tempObj = ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").gameObject;
		tempObj = tempObj.transform.Find("SelectedBox").gameObject;
		tempObj.SetActive(true);
		
		ShopManager.Instance.SelectedItemUpdate("weapon");
		selectedType = "weapon";

		SetDescription(ShopManager.Instance.objItemPanel.transform.Find("weaponLabel").Find("Texture").gameObject);
		ShopManager.Instance.SetItemInfo(description);
		ShopManager.Instance.SelectedOptionMoney(selectedType);
	}
	
	/// <summary>
	/// Buys the next tier for the selected slot. It reads the current ID, lets IsSameType decide
	/// whether ID+1 is still the same kind of item, prices ID+1 with FindRequireMoney and asks
	/// SpendMoney to pay. Example: weapon ID 12, IsSameType(12, 13) true and FindRequireMoney(13) =
	/// 300 spends 300 and sets weapon ID 13 if SpendMoney returns true.
	/// </summary>
	public void ClickUp()
	{
		// Stays 0 unless a case reaches FindRequireMoney, and the check after the switch depends
		// on that.
		int requireMoney = 0;
		switch(selectedType)
		{
		case "armor":
			int tempArmorID = CharacterManager.Instance.GetArmorID();
			// The upgrade is always exactly one ID step, and it happens only when IsSameType
			// accepts the pair.
			if(ShopManager.Instance.IsSameType(tempArmorID, tempArmorID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempArmorID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					// The new ID is stored first so that ItemUpdate and SelectedItemUpdate work
					// from it.
					CharacterManager.Instance.SetArmorID(tempArmorID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("armor");
					// AddGradeCount runs once for each successful purchase, in every case.
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					// InitArmorOption runs before SelectArmor, so the rebuilt description lists
					// the option values as they stand after that call.
					CharacterManager.Instance.InitArmorOption();
					// Calling SelectArmor again redraws the highlight, description and option
					// price for the new ID.
					SelectArmor();
				}
			}
			break;
		case "helmet":
			int tempHelmetID = CharacterManager.Instance.GetHelmetID();
			if(ShopManager.Instance.IsSameType(tempHelmetID, tempHelmetID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempHelmetID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetHelmetID(tempHelmetID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("helmet");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitHelmetOption();
					SelectHelmet();
				}
			}
			break;
		case "pants":
			int tempPantsID = CharacterManager.Instance.GetPantsID();
			if(ShopManager.Instance.IsSameType(tempPantsID, tempPantsID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempPantsID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetPantsID(tempPantsID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("pants");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitPantstOption();
					SelectPants();
				}
			}
			break;
		case "gloves":
			int tempGlovesID = CharacterManager.Instance.GetGlovesID();
			if(ShopManager.Instance.IsSameType(tempGlovesID, tempGlovesID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempGlovesID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetGlovesID(tempGlovesID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("gloves");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitGlovesOption();
					SelectGloves();
				}
			}
			break;
		case "shield":
			int tempShieldID = CharacterManager.Instance.GetShieldID();
			if(ShopManager.Instance.IsSameType(tempShieldID, tempShieldID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempShieldID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetShieldID(tempShieldID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("shield");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitShieldOption();
					SelectShield();
				}
			}
			break;
		case "shoes":
			int tempShoesID = CharacterManager.Instance.GetShoesID();
			if(ShopManager.Instance.IsSameType(tempShoesID, tempShoesID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempShoesID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetShoesID(tempShoesID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("shoes");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitShoesOption();
					SelectShoes();
				}
			}
			break;
		case "weapon":
			int tempWeaponID = CharacterManager.Instance.GetWeaponID();
			// The weapon case follows the same steps. Across the cases only the ID getter, the
			// setter and the Init call differ.
			if(ShopManager.Instance.IsSameType(tempWeaponID, tempWeaponID+1))
			{
				requireMoney = ShopManager.Instance.FindRequireMoney(tempWeaponID+1);
				if(GameManager.Instance.SpendMoney(requireMoney))
				{
					CharacterManager.Instance.SetWeaponID(tempWeaponID+1);
					ShopManager.Instance.ItemUpdate();
					ShopManager.Instance.SelectedItemUpdate("weapon");
					GameManager.Instance.AddGradeCount();
					SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_spend_money_01",false);
					CharacterManager.Instance.InitWeaponOption();
					SelectWeapon();
				}
			}
			break;
		}
		
		// requireMoney is still 0 when selectedType matches no case, when IsSameType rejects ID+1,
		// or when FindRequireMoney returns 0. In those cases DisplayError shows NoMoreItem with
		// 1.0f. A failed SpendMoney leaves requireMoney nonzero, so that case shows nothing here.
		if(requireMoney == 0)
		{
			GameManager.Instance.DisplayError(Localization.Get("NoMoreItem"), 1.0f);
		}
	}
	
	/// <summary>
	/// Picks the first slot whose next ID passes IsSameType and whose price passes CheckMoney,
	/// which does not spend anything. The order is weapon, shield, helmet, armor, pants, gloves,
	/// shoes. The first match calls its Select method and returns. If nothing matches, nothing
	/// changes, selectedType included.
	/// </summary>
	public void AutoItemSelect()
	{
		int requireMoney = 0;
		int tempWeaponID = CharacterManager.Instance.GetWeaponID();
		// The price of ID+1 is fetched before IsSameType is checked, so FindRequireMoney is also
		// called for IDs past a slot's last tier.
		requireMoney = ShopManager.Instance.FindRequireMoney(tempWeaponID+1);
		// Because && short-circuits, CheckMoney is reached only when IsSameType accepts the next
		// ID.
		if(ShopManager.Instance.IsSameType(tempWeaponID, tempWeaponID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectWeapon();
			return;
		}
		
		int tempShieldID = CharacterManager.Instance.GetShieldID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempShieldID+1);
		if(ShopManager.Instance.IsSameType(tempShieldID, tempShieldID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectShield();
			return;
		}
		
		int tempHelmetID = CharacterManager.Instance.GetHelmetID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempHelmetID+1);
		if(ShopManager.Instance.IsSameType(tempHelmetID, tempHelmetID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectHelmet();
			return;
		}
		
		int tempArmorID = CharacterManager.Instance.GetArmorID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempArmorID+1);
		if(ShopManager.Instance.IsSameType(tempArmorID, tempArmorID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectArmor();
			return;
		}
		
		int tempPantsID = CharacterManager.Instance.GetPantsID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempPantsID+1);
		// Pants are considered only outside endless mode, and gloves below only inside it, so six
		// slots are candidates in either mode.
		if(!GameManager.Instance.isEndlessMode && ShopManager.Instance.IsSameType(tempPantsID, tempPantsID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectPants();
			return;
		}
		
		int tempGlovesID = CharacterManager.Instance.GetGlovesID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempGlovesID+1);
		if(GameManager.Instance.isEndlessMode && ShopManager.Instance.IsSameType(tempGlovesID, tempGlovesID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectGloves();
			return;
		}
		
		int tempShoesID = CharacterManager.Instance.GetShoesID();
		requireMoney = ShopManager.Instance.FindRequireMoney(tempShoesID+1);
		// Example: in endless mode, if weapon, shield, helmet, armor and gloves all fail, shoes is
		// selected when its next tier is affordable.
		if(ShopManager.Instance.IsSameType(tempShoesID, tempShoesID+1) && GameManager.Instance.CheckMoney(requireMoney))
		{
			SelectShoes();
			return;
		}
	}
	
	/// <summary>
	/// Builds description from the ITEM whose key is the name of the label's texture. Type 1 gives
	/// an Atk range from data1 and data2. Types 2 to 7 give Def from data1 and list armor, helmet,
	/// pants, shield, shoes and gloves options in that order. Any other type leaves description
	/// empty.
	/// </summary>
	private void SetDescription(GameObject obj)
	{
		// obj must carry a UITexture with a mainTexture, because the texture's name is the key
		// passed to FindItem.
		ITEM tempItem = ShopManager.Instance.FindItem(obj.GetComponent<UITexture>().mainTexture.name);
		// Cleared before appending so that text from a previous slot does not carry over.
		description = string.Empty;
		switch(tempItem.type)
		{
		case 1:
			// Example: data1 10, data2 15, weaponOption1 5 and weaponOption2 0 give the Atk label,
			// " : 10 - 15", then a newline and the Knockback label followed by " +5%".
			description += Localization.Get("Atk")+" : "+tempItem.data1+" - "+tempItem.data2;
			// Option lines are skipped when this object's parent is named UpgradeItem. Everywhere
			// else, each option is added only when it is greater than 0.
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.weaponOption1 > 0)
					description += "\n"+Localization.Get("Knockback")+" +"+CharacterManager.Instance.weaponOption1+"%";
				if(CharacterManager.Instance.weaponOption2 > 0)
					description += "\n"+Localization.Get("CriticalChance")+" +"+CharacterManager.Instance.weaponOption2+"%";
			}
			break;
		case 2:
			// Types 2 to 7 share this Def line and differ only in which pair of CharacterManager
			// options they list.
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.armorOption1 > 0)
					description += "\n"+Localization.Get("Health")+" +"+CharacterManager.Instance.armorOption1+"%";
				if(CharacterManager.Instance.armorOption2 > 0)
					description += "\n"+Localization.Get("Mana")+" +"+CharacterManager.Instance.armorOption2+"%";
			}
			break;
		case 3:
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.helmetOption1 > 0)
					description += "\n"+Localization.Get("SkillAttack")+" +"+CharacterManager.Instance.helmetOption1+"%";
				if(CharacterManager.Instance.helmetOption2 > 0)
					description += "\n"+Localization.Get("DamageAbsorption")+" +"+CharacterManager.Instance.helmetOption2+"%";
			}
			break;
		case 4:
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.pantsOption1 > 0)
					description += "\n"+Localization.Get("Knockback")+" +"+CharacterManager.Instance.pantsOption1+"%";
				if(CharacterManager.Instance.pantsOption2 > 0)
					description += "\n"+Localization.Get("SkillAttack")+" +"+CharacterManager.Instance.pantsOption2+"%";
			}
			break;
		case 5:
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.shieldOption1 > 0)
					description += "\n"+Localization.Get("CriticalChance")+" +"+CharacterManager.Instance.shieldOption1+"%";
				if(CharacterManager.Instance.shieldOption2 > 0)
					description += "\n"+Localization.Get("Mana")+" +"+CharacterManager.Instance.shieldOption2+"%";
			}
			break;
		case 6:
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.shoesOption1 > 0)
					description += "\n"+Localization.Get("Health")+" +"+CharacterManager.Instance.shoesOption1+"%";
				if(CharacterManager.Instance.shoesOption2 > 0)
					description += "\n"+Localization.Get("DamageAbsorption")+" +"+CharacterManager.Instance.shoesOption2+"%";
			}
			break;
		case 7:
			description += Localization.Get("Def")+" : "+tempItem.data1;
			if(transform.parent.name != "UpgradeItem")
			{
				if(CharacterManager.Instance.glovesOption1 > 0)
					description += "\n"+Localization.Get("Knockback")+" +"+CharacterManager.Instance.glovesOption1+"%";
				if(CharacterManager.Instance.glovesOption2 > 0)
					description += "\n"+Localization.Get("SkillAttack")+" +"+CharacterManager.Instance.glovesOption2+"%";
			}
			break;
		}
	}
	
	/// <summary>
	/// Buys an extra option for the item now in the selected slot. The price is twice what
	/// FindRequireMoney gives for the current ID, not for ID+1. Example: armor ID 12 with
	/// FindRequireMoney(12) = 250 spends 500, calls AddOptionArmor(12) and redraws the armor tab.
	/// </summary>
	public void AddOption()
	{
		long requireMoney = 0;
		int itemID = 0;
		switch(selectedType)
		{
		case "armor":
			itemID = CharacterManager.Instance.GetArmorID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			// Only a true result from SpendMoney adds the option, redraws the tab and plays the
			// sound.
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionArmor(itemID);
				SelectArmor();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "helmet":
			itemID = CharacterManager.Instance.GetHelmetID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionHelmet(itemID);
				SelectHelmet();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "pants":
			itemID = CharacterManager.Instance.GetPantsID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionPants(itemID);
				SelectPants();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "gloves":
			itemID = CharacterManager.Instance.GetGlovesID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionGloves(itemID);
				SelectGloves();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "shield":
			itemID = CharacterManager.Instance.GetShieldID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionShield(itemID);
				SelectShield();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "shoes":
			itemID = CharacterManager.Instance.GetShoesID();
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionShoes(itemID);
				SelectShoes();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		case "weapon":
			itemID = CharacterManager.Instance.GetWeaponID();
			// The 2L operand makes the multiplication happen in long arithmetic.
			requireMoney = ShopManager.Instance.FindRequireMoney(itemID)*2L;
			if(GameManager.Instance.SpendMoney(requireMoney))
			{
				CharacterManager.Instance.AddOptionWeapon(itemID);
				SelectWeapon();
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_addoption_01",false);
			}
			break;
		}
		// Runs after the switch on every call, whether or not money was spent, and passes
		// AchievementsManager's countAddOption as the progress value.
		SocialManager.Instance.UnlockProgressOptionAchievements(AchievementsManager.Instance.countAddOption);
	}
}
