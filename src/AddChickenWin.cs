/*
 * A confirm/cancel popup: confirm refills the chicken list up to eight with random skill IDs,
 * hides the clearing panel and resumes the battle, while cancel only hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddChickenWin : MonoBehaviour {
    public UIButton confirmBut;
    public UIButton cancelBut;

    // Use this for initialization
    void Start () {
        EventDelegate.Add(confirmBut.onClick, delegate ()
        {
            OnConfirm();
        });
        EventDelegate.Add(cancelBut.onClick, delegate ()
        {
            OnCancel();
        });
    }

    void OnConfirm() {
        this.gameObject.SetActive(false);
        // Top-up count: with 3 chickens left, num is 5, so five random types from 0 to 2 are
        // added; with 8 or more already present the loop adds nothing.
        int num = 8 - ScenceManager.Instance().curChickenList.Count;
        List<int> skillIDList = new List<int>();
        for (int i = 0;i < num; i++) {
            int type = UnityEngine.Random.Range(0, 3);
            skillIDList.Add(type);
        }
        ScenceManager.Instance().AddNewChecken(skillIDList);
        ClearingPanel.Instance().Reset();
        ClearingPanel.Instance().view.gameObject.SetActive(false);
        //游戏复活
        GameManager.Instance().failed = false;
        BattlePanel.Instance().Show(true);
    }

    void OnCancel() {
        this.gameObject.SetActive(false);
    }

    public void FlashData () {
		
	}
}
