/*
 * Handles Nas plugin callbacks. Closing the wall starts a point query, and a positive balance is
 * spent in full on item 397. A successful purchase grants purchaseCount gems and shows the
 * localized GetGems message. Errors and point shortfalls are only logged.
 */
using UnityEngine;
using Nas;

public class NasManager : Nas.EventHandler {
	public override void OnNASWallClose () {
		Debug.Log("OnNASWallClose");
		Nas.Plugin.Instance.getUserPoint();
	}
	
	public override void OnUserPointSuccess (int point, string unit) {
		Debug.Log ("OnUserPointSuccess > 적립금 조회가 완료되었습니다. 남은 적립금 : " + point + " " + unit);
		
		if(point > 0) {
			// The whole balance is passed as the purchase count, so a balance of zero or less buys
			// nothing.
			Plugin.Instance.purchaseItem("397", point);
		}
	}

	public override void OnUserPointError (int code) {
		Debug.Log ("OnUserPointError > 적립금 조회 중 오류가 발생했습니다. 오류 코드 : " + code);
	}

	public override void OnPurchaseItemSuccess (string itemId, int purchaseCount, int point, string unit) {
		Debug.Log ("OnPurchaseItemSuccess > 아이템 구매가 완료되었습니다. 남은 적립금 : " + point + " " + unit + " / itemId > " + itemId + " / purchaseCount > " + purchaseCount);
		CharacterManager.Instance.AddGem(purchaseCount);

		GameManager.Instance.DisplayError(Localization.Get("GetGems"), 1f);
	}

	public override void OnPurchaseItemNotEnoughPoint (string itemId, int purchaseCount) {
		Debug.Log ("OnPurchaseItemNotEnoughPoint > 적립금이 부족해서 아이템을 구매할 수 없습니다. / itemId > " + itemId + " / purchaseCount > " + purchaseCount);
	}

	public override void OnPurchaseItemError (string itemId, int purchaseCount, int errorCode) {
		Debug.Log ("OnPurchaseItemError > 아이템 구매 시 오류가 발생했습니다. 오류 코드 : " + errorCode + " / itemId > " + itemId + " / purchaseCount > " + purchaseCount);
	}
}
