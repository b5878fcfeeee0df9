/*
 * Shows a localized tooltip while this object is held down, looking up the text by the game
 * object's name, and hides it again on release.
 */
using UnityEngine;

public class CharacterTooltip : MonoBehaviour {
	string description = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnPress(bool isDown)
	{
		if(isDown)
		{
			SetDescription();
			UITooltip.ShowText(description);
		}
		else
		{
			UITooltip.ShowText(null);
		}
	}
	
	void SetDescription()
	{
		description = Localization.Get(this.gameObject.name);
	}
}
