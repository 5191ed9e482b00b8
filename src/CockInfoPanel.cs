/*
 * CockInfoPanel is a singleton popup that shows the first cock unit's weapon stats beside their
 * maximums. FlashData opens it and sets Time.timeScale to 0; OnClose hides it and brings back the
 * battle panel and its pause button. It also relays rewarded-ad results. OnShowAD stores the unit,
 * and OnRewardedForAD upgrades that unit or, if none is stored, grants the ClearingPanel reward.
 */
using DG.Tweening;
using UnityEngine;

public class CockInfoPanel : MonoBehaviour
{
    public GameObject view;
    public UILabel totalCoin;
    public UISprite weaponIcon;
    public UILabel lv;
    public UILabel attackV;
    public UILabel nextAttackV;
    public UILabel speedV;
    public UILabel nextSpeedkV;
    public UILabel intervalV;
    public UILabel nextIntervalV;
    public UILabel crossLabel;
    public UILabel crossV;
    public UILabel nextCrossV;
    public UILabel shotNumV;
    public UILabel nextShotNumV;
    public UILabel rangeV;
    public UILabel nextRangeV;
    public UILabel cripteRateV;
    public UILabel nextCripteRateV;
    public UIButton closeBut;

    static CockInfoPanel instance;
    public static CockInfoPanel Instance()
    {
        return instance;
    }

    private void Awake()
    {
        // The first instance wins, and Instance() never returns any later one.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        EventDelegate.Add(closeBut.onClick, delegate ()
        {
            OnClose();
        });
    }

    CockUnit curUnit;

    /// <summary>
    /// Pays the upgrade from coins, raises the unit one level, then redraws the panel.
    /// </summary>
    private void UpdateByCoin(int i)
    {
        Debug.LogError("UpdateByCoin  " + i);
        int cost = ScenceManager.Instance().curCockList[i].GetUpdateCost();
        GameManager.Instance().coinNum -= cost;
        ScenceManager.Instance().curCockList[i].UpdataLevel(1);
        FlashData();
    }

    private void UpdateByAD(int i)
    {

    }

    void OnClose()
    {
        view.gameObject.SetActive(false);
        BattlePanel.Instance().FlashData();
        BattlePanel.Instance().Show(true);
        BattlePanel.Instance().pauseBut.gameObject.SetActive(true);
    }

    public void FlashData()
    {
        view.gameObject.SetActive(true);
        BattlePanel.Instance().pauseBut.gameObject.SetActive(false);
        Time.timeScale = 0;
        totalCoin.text = GameManager.Instance().coinNum + "";
        // Always reads entry 0 of curCockList, whichever unit opened the panel.
        WeaponData data = new WeaponData(ScenceManager.Instance().curCockList[0].arrowRef.data);
        weaponIcon.spriteName = data.name;
        // Levels are zero-based: level 0 displays as "lv 1".
        lv.text = "lv " + (data.level + 1);
        attackV.text = (data.attack + data.addedAttack) + "";
        nextAttackV.text = "+" + data.attackRate + "";
        speedV.text = data.speed + "";
        nextSpeedkV.text = data.maxSpeed + "";
        intervalV.text = data.attackInterval + "";
        // maxInterval is shown scaled by 0.01, so 150 displays as 1.5.
        nextIntervalV.text = data.maxInterval * 0.01f + "";
        // Weapon ID 3 is labelled as rebound; every other ID is labelled as pierce.
        crossLabel.text = data.ID != 3 ? "贯穿" : "反弹";
        crossV.text = data.crossNum + "";
        nextCrossV.text = data.maxCrossNum + "";
        shotNumV.text = data.shotNum + "";
        nextShotNumV.text = data.maxShotNum + "";
        rangeV.text = data.range + "";
        nextRangeV.text = data.maxRange + "";
        cripteRateV.text = data.criptRate + "%";
        nextCripteRateV.text = data.maxCriptRate + "%";
        Debug.LogError(data.range);
    }

    public void OnShowAD(CockUnit unit)
    {
        this.curUnit = unit;
    }

    public void OnRewardedForAD(bool success)
    {
        if (curUnit != null)
        {
            if (success)
            {
                curUnit.OnUpdateByAD();
            }
            else
            {
                //广告载入失败！！
                Debug.LogError("广告载入失败！！");
            }
        }
        else
        {
            if (success)
            {
                ClearingPanel.Instance().GetChecken();
            }
        }
        // curUnit is cleared after every result, so a reward with no prior OnShowAD takes the
        // ClearingPanel branch.
        curUnit = null;
    }
}
