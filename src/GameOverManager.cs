/*
 * Calls GameManager to show the shop tutorial tip only while tutorialTipShop is 0.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour {
	
	public void ActiveTutorialTipShop()
	{
		if (GameManager.Instance.tutorialTipShop == 0)
			GameManager.Instance.ActiveTutorialTipShop();
	}
}
