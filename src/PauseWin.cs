/*
 * PauseWin is the pause window. It lists the skills used so far and offers coins for watching an
 * ad. FlashData calls the parameterless FlashData on every slot, then fills the slots in order
 * with each skill whose use count is positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseWin : MonoBehaviour
{
    public UIButton adBut;
    public UIButton close;

    void Start()
    {
        EventDelegate.Add(adBut.onClick, delegate ()
        {
            OnAD();
        });

        EventDelegate.Add(close.onClick, delegate ()
        {
            OnClose();
        });
    }

    void OnAD()
    {
        // The coin amount comes from BattlePanel. The window closes at once without waiting for
        // the ad result.
        int num = BattlePanel.Instance().GetCoinNumByAD();
        ADManager.Instance().ShowRewardAd(num);
        OnClose();
    }

    public List<ShowSkillUnit> skillUnits = new List<ShowSkillUnit>();
    public void FlashData()
    {
        foreach (ShowSkillUnit item in skillUnits)
        {
            item.FlashData();
        }

        int index = 0;
        foreach (var item in SkillManager.Instance().skillUsedNum)
        {
            if (item.Value > 0)
            {
                // At most 27 slots are filled; index keeps counting past that, so any further used
                // skills go unshown.
                if (index < 27)
                {
                    skillUnits[index].FlashData(item.Key, item.Value);
                }
                index++;
            }
        }
    }

    void OnClose()
    {
        gameObject.SetActive(false);
        BattlePanel.Instance().Show(true);
    }

    void Update()
    {

    }
}
