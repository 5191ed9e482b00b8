/*
 * CockUnit is one upgrade slot bound to curCockList[index] that shows that unit's cost and level.
 * Coins buy one level. A rewarded ad buys five, via CockInfoPanel calling OnUpdateByAD back.
 */
using UnityEngine;

public class CockUnit : MonoBehaviour {
    public int index;

	void Start () {
		
	}

    void UpdateByCoin()
    {
        int cost = ScenceManager.Instance().curCockList[index].GetUpdateCost();
        GameManager.Instance().coinNum -= cost;
        ScenceManager.Instance().curCockList[index].UpdataLevel(1);
        CockInfoPanel.Instance().FlashData();
    }

    void UpdateByAD()
    {
        // The unit registers before the ad plays so that OnRewardedForAD can route a successful
        // result back here.
        CockInfoPanel.Instance().OnShowAD(this);
        ADManager.Instance().ShowRewardAd(0);
    }


    public void OnUpdateByAD()
    {
        ScenceManager.Instance().curCockList[index].UpdataLevel(5);
        FlashData();
    }

    public UISprite cockIcon;
    public UILabel lv;
    public int curLv;
    public UILabel coinNum;
    public void FlashData()
    {
        int cost = ScenceManager.Instance().curCockList[index].GetUpdateCost();
        coinNum.text = cost + "";
        curLv = ScenceManager.Instance().curCockList[index].arrowRef.data.level;
        // The level is zero-based, so it is displayed plus one.
        lv.text = "lv " + (curLv + 1);
    }
}
