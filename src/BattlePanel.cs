/*
 * Runs the in-battle HUD. Awake wires the buttons and starts a coroutine that waits for
 * GameManager to finish initializing, and after that Update refreshes the counters once a second
 * from the game and scene managers. Show switches the HUD, the camera blur and the time scale
 * together, and pause and info go through it. A mouse release off the UI sends every cock a forced
 * target point, and Warring shows a short floating message driven by two tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BattlePanel : MonoBehaviour {
    public GameObject view;
    public UILabel wave;
    public UILabel killMonNum;
    public UILabel bulletNum;
    public UILabel checkenNum;
    public UILabel coinNum;
    public UILabel energyNum;
    public UILabel adCoinNum;
    public UIButton addCoinByADBut;

    public UIButton showInfoBut;
    public UIButton specailButA;
    public UIButton specailButB;
    public UIButton specailButC;
    public UIButton cockBut;
    public UIButton speedBut;
    public UIButton pauseBut;

    public GameObject pauseWin;
    public UILabel pauseAdCoinNum;
    public UILabel  warringLabel;
    //测试用
    public UIButton showTestBut;
    public GameObject testG;
    public UIButton addTenWave;
    public UIButton addMillionCoin;
    public UIButton addLevel;
    public UIButton settingBut;

    /// <summary>
    /// Singleton slot filled by the first instance to run Awake; later instances leave it
    /// unchanged.
    /// </summary>
    static BattlePanel instance;
    /// <summary>
    /// Counts clicks on the hidden test button; the test group is toggled at the moment the count
    /// reaches 5.
    /// </summary>
    int showTestRefNum = 0;
    bool curPauseState = false;
    float refTime;
    public static BattlePanel Instance() {
        return instance;
    }
    void Awake() {
        if(instance == null) {
            instance = this;
        }
        EventDelegate.Add(showTestBut.onClick, delegate ()
        {
            OnShowTest();
        });
        EventDelegate.Add(addCoinByADBut.onClick, delegate ()
        {
            OnAddCoinByAD();
        });
        EventDelegate.Add(showInfoBut.onClick, delegate ()
        {
            OnShowInfo();
        });
        EventDelegate.Add(specailButA.onClick, delegate ()
        {
            OnUseSpecail(0);
        });
        EventDelegate.Add(specailButB.onClick, delegate ()
        {
            OnUseSpecail(1);
        });
        EventDelegate.Add(specailButC.onClick, delegate ()
        {
            OnUseSpecail(2);
        });
        EventDelegate.Add(speedBut.onClick, delegate ()
        {
            OnSetSpeed();
        });
        EventDelegate.Add(pauseBut.onClick, delegate ()
        {
            OnPause();
        });
        EventDelegate.Add(addTenWave.onClick, delegate ()
        {
            OnAddWaveByEdit();
        });
        EventDelegate.Add(addMillionCoin.onClick, delegate ()
        {
            OnAddCoinByEdit();
        });
        EventDelegate.Add(addLevel.onClick, delegate ()
        {
            OnAddLevelByEdit();
        });
        EventDelegate.Add(settingBut.onClick, delegate ()
        {
            OnShowSetting();
        });
        warringLabel.gameObject.SetActive(false);
        StartCoroutine(InitE());
    }

    void OnShowTest() {
        showTestRefNum++;
        if(showTestRefNum == 5) {
            testG.gameObject.SetActive(!testG.activeSelf);
        }
    }

    /// <summary>
    /// Waits at least one frame, then polls every frame until hasInit is set, so the coin and
    /// energy labels are not read before the game data is ready.
    /// </summary>
    IEnumerator InitE() {
        yield return null;
        while (true) {
            if (GameManager.Instance().hasInit) {
                break;
            }
            yield return null;
        }
        coinNum.text = GameManager.Instance().coinNum.ToString();
        energyNum.text = GameManager.Instance().energyNum.ToString();
    }

    // Use this for initialization
    void Start () {
        testG.gameObject.SetActive(false);
    }

    void OnAddCoinByAD() {
        int addNum = GetCoinNumByAD();
        ADManager.Instance().ShowRewardAd(addNum);
    }

    public int GetCoinNumByAD() {
        // Integer division raises the reward in steps every 20 waves: waves 0 to 19 give 50, and
        // wave 45 gives 45 / 20 * 100 + 50 = 250.
        return GameManager.Instance().curWave / 20 * 100 + 50;
    }

    void OnShowInfo() {
        CockInfoPanel.Instance().FlashData();
        Show(false);
    }

    void OnUseSpecail(int index) {
        // 大招 index 花 (index + 1) * 10 能量，对每只怪造成 (index + 1) * 100 伤害
        int cost = (index + 1) * 10;
        // Example: button C (index 2) needs 30 energy; with 25 the warning shows and no energy is
        // spent.
        if (GameManager.Instance().energyNum < cost) {
            Warring("能量不足");
            return;
        }
        GameManager.Instance().energyNum -= cost;
        // Loops over a copy of monsterList, so the loop is unaffected if the list changes while
        // damage is dealt.
        foreach (Monster mon in new List<Monster>(MonsterCommand.Instance().monsterList)) {
            mon.OnHurt((index + 1) * 100);
        }
    }
    /// <summary>
    /// Speed multiplier that alternates between 1 and 2; Show reuses it to restore Time.timeScale
    /// when the HUD comes back, so a 2x setting survives a pause.
    /// </summary>
    int curSpeed = 1;
    void OnSetSpeed() {
        if(curSpeed == 1) {
            curSpeed = 2;
        }else {
            curSpeed = 1;
        }
        Time.timeScale = curSpeed;
        speedBut.transform.Find("Label").GetComponent<UILabel>().text = "×" + curSpeed;
    }

    /// <summary>
    /// First press: Show(false) blurs the camera and sets the time scale to 0, the pause window
    /// opens with the current ad reward, and the button tint and icon flip. A second press reverses
    /// each step.
    /// </summary>
    void OnPause() {
        curPauseState = !curPauseState;
        pauseBut.GetComponent<UISprite>().color = curPauseState ? Color.white : Color.green;
        Show(!curPauseState);
        pauseWin.gameObject.SetActive(curPauseState);
        pauseAdCoinNum.text = GetCoinNumByAD().ToString();
        pauseBut.transform.Find("pauseIcon").GetComponent<UISprite>().spriteName = curPauseState ? "pause" : "play";
        pauseWin.GetComponent<PauseWin>().FlashData();
    }

    void OnAddWaveByEdit() {
        GameManager.Instance().InitWaveData();
        GameManager.Instance().curWave += 10;
        wave.text = GameManager.Instance().curWave.ToString();

    }
    void OnAddCoinByEdit() {
        GameManager.Instance().coinNum += 100000;
    }
    void OnAddLevelByEdit() {
        List<Cock> cockList = ScenceManager.Instance().curCockList;
        foreach (Cock cock in cockList) {
            Bullet arrow = cock.arrowRef;
            // Raises the arrow's level by 9 in place, then passes the new value to UpdataLevel.
            cock.UpdataLevel(arrow.level += 9);
        }
    }
    /// <summary>
    /// Rebuilds the game scene and clears setIsOver, so OnGUI ignores battle clicks, then opens
    /// settings and freezes time.
    /// </summary>
    void OnShowSetting() {
        GameManager.Instance().InitGameScence(true);
        GameManager.Instance().setIsOver = false;
        SettingPanel.Instance().view.SetActive(true);
        Time.timeScale = 0;
    }


    // Update is called once per frame
    void Update () {
        // While the settings view is open, both the HUD refresh and the Escape handling are
        // skipped.
        if (!SettingPanel.Instance().view.activeSelf) {
            if (Time.time - refTime > 1) {
                refTime = Time.time;
                FlashData();
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                ExitPanel.Instance().FlashData();
            }
        }
	}

    /// <summary>
    /// Chickens show as current/total, and the ad label uses the same wave-based reward as
    /// GetCoinNumByAD.
    /// </summary>
    public void FlashData() {
        checkenNum.text = ScenceManager.Instance().curChickenList.Count + "/" + GameManager.Instance().totalCheckenNum;
        coinNum.text = GameManager.Instance().coinNum.ToString();
        energyNum.text = GameManager.Instance().energyNum.ToString();
        adCoinNum.text = "+" + GetCoinNumByAD().ToString();
        wave.text = GameManager.Instance().curWave.ToString();
        killMonNum.text = GameManager.Instance().killMonNum.ToString();
        bulletNum.text = GameManager.Instance().bulletNum.ToString();
    }


    public GameObject pointPrefab;
    int lastGuiFrame;
    public Vector3 forceTagetPos; // 强制目标位置
    Tween riseTween;
    Tween fadeTween;
    /// <summary>
    /// On a left-button release that is not over the UI while setIsOver is true, raycasts from the
    /// mouse into the scene and gives every cock the hit point, flattened to z = 0, as its forced
    /// target. A raycast that hits nothing changes no targets.
    /// </summary>
    void OnGUI() {
        lastGuiFrame = Time.frameCount;
        if (!UICamera.isOverUI && GameManager.Instance().setIsOver) {
            if (Input.GetMouseButtonUp(0)) {
                RaycastHit hitInfo;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo)) {
                    var pos = hitInfo.point;
                    pos.z = 0;
                    for (int i = 0; i < ScenceManager.Instance().curCockList.Count; i++) {
                        ScenceManager.Instance().curCockList[i].forceTagetPos = pos;
                    }
                }
            }
        }
    }
    void SetCockTarget(Monster hitMon) {
        forceTagetPos = hitMon.transform.position;
        Destroy(hitMon.gameObject);
        for (int i = 0; i < ScenceManager.Instance().curCockList.Count; i++) {
            ScenceManager.Instance().curCockList[i].forceTagetPos = forceTagetPos;
        }
    }

    /// <summary>
    /// Kills any running tweens first, so a new message restarts at y 100 in opaque black. After a
    /// 1 s delay it rises to y 500 and fades to transparent over 1.5 s, and then HideWarring
    /// deactivates the label.
    /// </summary>
    public void Warring(string str) {
        riseTween.Kill();
        fadeTween.Kill();
        warringLabel.text = str;
        warringLabel.gameObject.SetActive(true);
        warringLabel.transform.localPosition = Vector3.up * 100;
        warringLabel.color = Color.black;
        riseTween = DOTween.To(() => { return warringLabel.transform.localPosition; },
        (x) => { warringLabel.transform.localPosition = x; }, Vector3.up * 500, 1.5f).SetDelay(1).OnComplete(HideWarring); 

        fadeTween = DOTween.To(() => { return warringLabel.color; },
        (x) => { warringLabel.color = x; }, new Color(0, 0, 0, 0),1.5f).SetDelay(1); 
    }

    void HideWarring() {
        warringLabel.gameObject.SetActive(false);
    }

    public void Show(bool show = true) {
        Camera.main.GetComponent<BlurOptimized>().enabled = !show;
        view.gameObject.SetActive(show);
        Time.timeScale = show ? curSpeed : 0;
    }
}
