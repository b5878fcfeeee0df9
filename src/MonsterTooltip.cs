/*
 * Shows a monster's stats in the shared tooltip while it is pressed and clears the tooltip on
 * release.
 */
using UnityEngine;

public class MonsterTooltip : MonoBehaviour {
	private string description = string.Empty;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnPress(bool isDown) {
		if(isDown) {
			SetDescription();
			UITooltip.ShowText(description);
		} else {
			UITooltip.ShowText(null);
		}
	}
	
	void SetDescription() {
		// The parent's name, minus any (Clone) suffix, must parse as an integer of 1000 or more;
		// e.g. 1003(Clone) reads monsterArray[3]. A non-numeric name makes int.Parse throw.
		int index = int.Parse(gameObject.transform.parent.name.Replace("(Clone)", string.Empty));
		description = string.Empty;
		description = description + "[FFFF00]" + GameManager.Instance.monsterArray[index - 1000].name + "\n";
		description += "[-]Atk : " + GameManager.Instance.monsterArray[index - 1000].atk + "\n";
		description += "Melee Def : " + GameManager.Instance.monsterArray[index - 1000].p_def + "\n";
		description += "Magic Def : " + GameManager.Instance.monsterArray[index - 1000].m_def + "\n";
		description += "Health : " + GameManager.Instance.monsterArray[index - 1000].hp;
	}
}
