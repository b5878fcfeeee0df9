/*
 * Shows a stat tooltip for the shop item pictured on this object while it is pressed. On press,
 * SetDescription looks up the item whose name matches this object's UITexture main texture and
 * rebuilds the text, which OnPress passes to UITooltip.ShowText. Item type 1 shows an attack range
 * and types 2 to 7 show a defense value. Outside an "UpgradeItem" parent, each positive bonus from
 * CharacterManager is added as a percentage line. On release, ShowText is called with null.
 */
using UnityEngine;

public class ItemTooltip : MonoBehaviour
{
	private string description = string.Empty;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnPress(bool isDown)
	{
		// A press rebuilds the text each time, so bonus values changed since the last press show
		// up at once.
		if (isDown)
		{
			this.SetDescription();
			UITooltip.ShowText(this.description);
		}
		else
		{
			UITooltip.ShowText(null);
		}
	}

	private void SetDescription()
	{
		// The lookup key is the texture name, so this object needs a UITexture component with a
		// main texture whose name matches a shop item.
		ITEM item = ShopManager.Instance.FindItem(base.gameObject.GetComponent<UITexture>().mainTexture.name);
		// The field is cleared before appending so text from an earlier press does not pile up,
		// and an item type outside 1 to 7 leaves it empty.
		this.description = string.Empty;
		switch (item.type)
		{
		case 1:
		{
			// Example: data1 = 10, data2 = 15 and weaponOption1 = 5 give the localized "Atk : 10 -
			// 15", then a new line with "Knockback +5%".
			this.description = this.description + Localization.Get("Atk") + " : " + item.data1 + " - " + item.data2;
			// This break leaves the whole switch, so icons under an "UpgradeItem" parent show only
			// the base stat line and none of the bonus lines.
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			// Only values above zero are listed, so an option of zero or less adds no line.
			if (CharacterManager.Instance.weaponOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.weaponOption1 + "%";
			}
			if (CharacterManager.Instance.weaponOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("CriticalChance") + " +" + CharacterManager.Instance.weaponOption2 + "%";
			}
			break;
		}
		case 2:
		{
			// Types 2 to 7 all show data1 as defense and differ only in which pair of
			// CharacterManager options they list.
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.armorOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Health") + " +" + CharacterManager.Instance.armorOption1 + "%";
			}
			if (CharacterManager.Instance.armorOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Mana") + " +" + CharacterManager.Instance.armorOption2 + "%";
			}
			break;
		}
		case 3:
		{
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.helmetOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.helmetOption1 + "%";
			}
			if (CharacterManager.Instance.helmetOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("DamageAbsorption") + " +" + CharacterManager.Instance.helmetOption2 + "%";
			}
			break;
		}
		case 4:
		{
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.pantsOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.pantsOption1 + "%";
			}
			if (CharacterManager.Instance.pantsOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.pantsOption2 + "%";
			}
			break;
		}
		case 5:
		{
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.shieldOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("CriticalChance") + " +" + CharacterManager.Instance.shieldOption1 + "%";
			}
			if (CharacterManager.Instance.shieldOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Mana") + " +" + CharacterManager.Instance.shieldOption2 + "%";
			}
			break;
		}
		case 6:
		{
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.shoesOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Health") + " +" + CharacterManager.Instance.shoesOption1 + "%";
			}
			if (CharacterManager.Instance.shoesOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("DamageAbsorption") + " +" + CharacterManager.Instance.shoesOption2 + "%";
			}
			break;
		}
		case 7:
		{
			this.description = this.description + Localization.Get("Def") + " : " + item.data1;
			if (base.transform.parent.name == "UpgradeItem")
			{
				break;
			}
			if (CharacterManager.Instance.glovesOption1 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("Knockback") + " +" + CharacterManager.Instance.glovesOption1 + "%";
			}
			if (CharacterManager.Instance.glovesOption2 > 0)
			{
				this.description = this.description + "\n" + Localization.Get("SkillAttack") + " +" + CharacterManager.Instance.glovesOption2 + "%";
			}
			break;
		}
		}
	}
}
