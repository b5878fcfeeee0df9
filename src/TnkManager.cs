using System;
using UnityEngine;

public class TnkManager : TnkAd.EventHandler
{
    public override void onReturnQueryPoint(int point) {
        //현재 사용자가 보유한 포인트를 반환받게 됨.
        Debug.Log("##### onReturnQueryPoint " + point);

        if( point > 0 )
        {
            TnkAd.Plugin.Instance.purchaseItem(point, string.Empty, "tnkhandler");
            CharacterManager.Instance.AddGem(point);
            GameManager.Instance.DisplayError(Localization.Get("GetGems"), 2f);
        }
    }

    public override void onLoad() {
        //inHouse 광고에서 exclusive되었음을 나타냄. 
        Debug.Log("##### TnkAd.Listener onLoad ");
        TnkAd.Plugin.Instance.showInterstitialAd( "gameover_ad");
    }

    /**
     * Reward 동영상 상품이 모두 보여지면 skipped는 false로 onVideoCompleted()를 
     * 호출해 줍니다. 중간에 건너뛰기한 경우 skipped가 true로 호출됩니다.
     * Banner/Interstital은 지원하지 않음.
     */
    public override void onVideoCompleted(bool skipped) {
        Debug.Log("#### onVideoCompleted " + skipped);
        if(!skipped){ //동영상 다 본 경우라면..
            //더이상 기회 없음.
            GameManager.Instance.objGameover.transform.Find("WatchButton").gameObject.SetActive( false ); 
            GameManager.Instance.objBreaktime.transform.Find("WatchButton").gameObject.SetActive(false); 

            CharacterManager.Instance.AddGem(5);
            CharacterManager.Instance.SaveItem("gem", CharacterManager.Instance.GetGem());
            GameManager.Instance.DisplayError(Localization.Get("GetGems"), 2f);
        }
    }

    public override void onShow() {
        Debug.Log("##### TnkAd.Listener onShow ");
        GameManager.Instance.ActivePause();
    }

    /**
     * 통합 AD Exclusive Listener가 닫혔을 때 호출됨. 
     * @param type 닫힌 AD의 종류
     */
    public override void onClose(int type) {
        Debug.Log("##### TnkAd.Listener onClose " + type);
        if(type == 0 ) {
            GameManager.Instance.DisablePause();
        }
    }
}
