/*
 * Runs the end-of-round screen. FlashData opens it for a win or a loss, hides the battle HUD and
 * shows the elapsed time and remaining continues. On a win it records progress and starts
 * ShowWinE, which steps through stats, weapon unlock and skill unlock pages, each waiting for the
 * Next button to raise winStep. After a loss the player can watch an ad for a one-chicken continue
 * or open AddChickenWin to refill the flock. Play again and continue close the panel through
 * BattlePanel.Show(true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearingPanel : MonoBehaviour {
    public GameObject view;
    public GameObject winG;
    public GameObject failG;
    public UISprite gameInfoG;
    public UILabel totalCoinNum;
    public UILabel killMonNum;
    public UILabel bullentNum;
    public UILabel useTime;
    public UISprite unLockWeaponG;
    public UISprite weaponIcon;
    public UISprite unLockSkillG;
    public UISprite skillIcon;
    public UILabel skillContent;
    public UIButton nextBut;
    public UIButton playAgainA;
    public UIButton backBut;
    public UIButton playAgainB;
    public UIButton playContinueByAD;
    public UILabel lastNumLabel;
    public UIButton addChickenBut;
    public AddChickenWin addChicekenWin;
    public UILabel supriseTip;

    static ClearingPanel instance;
    /// <summary>
    /// Remaining ad continues, shown as lastNum/8; OnPlayerContinue needs it above 0 and GetChecken
    /// spends one.
    /// </summary>
    int lastNum = 8;
    /// <summary>
    /// Number of refills done through AddChickenWin; the refill button shows only while this is 0
    /// and the continues are used up.
    /// </summary>
    int AddChickenNum = 0;
    float endTime;
    /// <summary>
    /// Page counter for ShowWinE: OnNext increments it, and the pages wait for it to pass 0, then
    /// 1, then 2.
    /// </summary>
    int winStep = 0;
    public static ClearingPanel Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }
    // Use this for initialization
    void Start () {
        EventDelegate.Add(playAgainA.onClick, delegate ()
        {
            OnPlayAgain();
        });
        EventDelegate.Add(backBut.onClick, delegate ()
        {
            OnBack();
        });
        EventDelegate.Add(nextBut.onClick, delegate ()
        {
            OnNext();
        });
        
        EventDelegate.Add(playAgainB.onClick, delegate ()
        {
            OnPlayAgain();
        });
        EventDelegate.Add(playContinueByAD.onClick, delegate ()
        {
            OnPlayerContinue();
        });
        EventDelegate.Add(addChickenBut.onClick, delegate ()
        {
            OnShowAddChickenWin();
        });
    }

    /// <summary>
    /// Called after a refill: continues go back to 8 and the refill count grows, so when continues
    /// run out again the surprise tip shows instead of the refill button.
    /// </summary>
    public void Reset() {
        lastNum = 8;
        AddChickenNum ++;
    }

    /// <summary>
    /// Rebuilds the run in this order: saved data, skill saves and store, monsters for the current
    /// map, scene, then game scene. It then closes settings and this panel, which shows the HUD
    /// again.
    /// </summary>
    void OnPlayAgain() {
        GameManager.Instance().ResetSavedData();
        SkillManager.Instance().ClearSaveData();
        SkillManager.Instance().InitSkillStore();
        MonsterCommand.Instance().InitMonsterByMap(GameManager.Instance().mapID);
        ScenceManager.Instance().InitScence();
        GameManager.Instance().InitGameScence(true);
        SettingPanel.Instance().OnClose();
        OnClose();
    }

    /// <summary>
    /// Returns to the start screen: wave and setIsOver are reset, skill saves and monsters are
    /// cleared, and the HUD is hidden again after OnClose has shown it.
    /// </summary>
    void OnBack() {
        OnClose();
        GameManager.Instance().curWave = 0;
        GameManager.Instance().setIsOver = false;
        SkillManager.Instance().ClearSaveData();
        MonsterCommand.Instance().Clear();
        StarGamePanel.Instance().FlashData();
        BattlePanel.Instance().Show(false);
    }

    void OnNext() {
        winStep ++;
        StartCoroutine(showNextBut());
    }

    /// <summary>
    /// Turns the button's collider off for two seconds while its alpha follows elapsed time minus
    /// one, so it stays clear for the first second and cannot be pressed again until the fade ends.
    /// </summary>
    IEnumerator showNextBut() {
        nextBut.GetComponent<BoxCollider>().enabled = false;
        float refTime = Time.time;
        while(true) {
            float addTime = Time.time - refTime;
            nextBut.GetComponent<UISprite>().alpha = addTime - 1;
            if(addTime > 2) {
                break;
            }
            yield return null;
        }
        nextBut.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Passes null to OnShowAD and asks for the reward ad with 1; once lastNum reaches 0, pressing
    /// does nothing.
    /// </summary>
    void OnPlayerContinue() {
        if(lastNum > 0) {
            Debug.Log("这里是安卓设备");
            CockInfoPanel.Instance().OnShowAD(null);
            ADManager.Instance().ShowRewardAd(1);
        }
    }

    /// <summary>
    /// Logs the ad event, spends one continue, adds a single chicken with a random type from 0 to
    /// 2, clears the failed flag and closes the panel.
    /// </summary>
    public void GetChecken() {
        UmengManager.Instance().AddCheckenADEvent(GameManager.Instance().curWave);
        lastNum--;
        int type = UnityEngine.Random.Range(0, 3);
        List<int> skillIDList = new List<int>();
        skillIDList.Add(type);
        ScenceManager.Instance().InitCheckens(skillIDList);
        GameManager.Instance().failed = false;
        OnClose();
    }

    void OnShowAddChickenWin() {
        addChicekenWin.gameObject.SetActive(true);
    }

    [ContextMenu("testWin")]
    void Test() {
        FlashData(true);
    }

    public void FlashData(bool win) {
        endTime = Time.time;
        view.gameObject.SetActive(true);
        winG.gameObject.SetActive(win);
        failG.gameObject.SetActive(!win);
        // Elapsed wall-clock time since starTime, cut to whole seconds. The time scale is set back
        // to 1 afterward so the Time.time-based Next-button fade still advances while the HUD is
        // hidden.
        double s = (System.DateTime.Now - GameManager.Instance().starTime).TotalSeconds;
        useTime.text = TimeDisplay((int)s, "Chinese", 0);
        BattlePanel.Instance().Show(false);
        Time.timeScale = 1;
        lastNumLabel.text = lastNum + "/" + 8;
        // Example: with 0 continues left and no refill yet, the add-chicken button shows; after
        // one refill the surprise tip shows in its place.
        addChickenBut.gameObject.SetActive(lastNum == 0 && AddChickenNum == 0);
        supriseTip.gameObject.SetActive(lastNum == 0 && AddChickenNum > 0);
        if (win) { 
            unLockWeaponG.gameObject.SetActive(false);
            unLockSkillG.gameObject.SetActive(false);
            MonsterCommand.Instance().Clear();
            StartCoroutine(ShowWinE());
            UmengManager.Instance().PassLevelNum(GameManager.Instance().mapType);
            UmengManager.Instance().FinishLevel("level1");
            // mapType 3 skips saving progress. For other maps the highest passed mapType is kept
            // under passKey, and the saved run data is cleared.
            if(GameManager.Instance().mapType != 3) {
                string str = "passKey";
                int index = 0;
                if (PlayerPrefs.HasKey(str)) {
                    index = PlayerPrefs.GetInt(str);
                }
                if(GameManager.Instance().mapType >= index) {
                    PlayerPrefs.SetInt(str, GameManager.Instance().mapType); // 记录最高的关卡
                }

                GameManager.Instance().passMapTypeIndex = GameManager.Instance().mapType;
                GameManager.Instance().ResetSavedData();
                SkillManager.Instance().ClearSaveData();
            }
        }else {
            GameManager.Instance().ResetSavedData();
        }
    }

    /// <summary>
    /// Page one shows stats and waits for winStep &gt; 0. Page two may unlock the map's weapon and
    /// waits for winStep &gt; 1. Page three unlocks a random skill and waits for winStep &gt; 2.
    /// The final page shows the stats again with play again and resets winStep.
    /// </summary>
    IEnumerator ShowWinE() {
        winStep = 0;
        gameInfoG.gameObject.SetActive(true);
        killMonNum.text = GameManager.Instance().killMonNum.ToString();
        bullentNum.text = GameManager.Instance().bulletNum.ToString();
        totalCoinNum.text = GameManager.Instance().coinNum.ToString(); 
        nextBut.gameObject.SetActive(true);
        playAgainA.gameObject.SetActive(false);
        while (true) { 
            if(winStep > 0) {
                break;
            }
            yield return null;
        }
        gameInfoG.gameObject.SetActive(false);
        #region 武器解锁
        bool weaponNeedUnLock = false;
        int weaponIndex = 1;
        Dictionary<int, string> dic = new Dictionary<int, string>();
        dic.Add(0, "arrow");
        dic.Add(1, "flyKnife");
        dic.Add(2, "arrowBomb");
        dic.Add(3, "dun");
        // Maps 0, 1 and 2 unlock weapons 1, 2 and 3. The icon is set from dic even when nothing
        // unlocks, and then uses the default weaponIndex of 1.
        if (GameManager.Instance().mapType == 0 && !GameManager.Instance().unLockedWeaponIndex.Contains(1)) {
            weaponNeedUnLock = true;
            weaponIndex = 1;
        }
        if (GameManager.Instance().mapType == 1 && !GameManager.Instance().unLockedWeaponIndex.Contains(2)) {
            weaponNeedUnLock = true;
            weaponIndex = 2;
        }
        if (GameManager.Instance().mapType == 2 && !GameManager.Instance().unLockedWeaponIndex.Contains(3)) {
            weaponNeedUnLock = true;
            weaponIndex = 3;
        }
        weaponIcon.spriteName = dic[weaponIndex];
        if (weaponNeedUnLock) {
            unLockWeaponG.gameObject.SetActive(true);
            // The unlock call passes mapType + 1, which equals weaponIndex for maps 0 to 2.
            if(GameManager.Instance().unLockedWeaponIndex.Contains(weaponIndex)) {
                winStep = 2;
            }else {
                GameManager.Instance().UpdateWeaponUnLocked(GameManager.Instance().mapType + 1);
            }
            while (true) {
                if (winStep > 1) {
                    break;
                }
                yield return null;
            }
        }else {
            // Setting winStep ahead here lets the skill page use the same threshold whether or not
            // the weapon page was shown.
            winStep = 2;
        }
        #endregion
        unLockWeaponG.gameObject.SetActive(false);
        yield return null;
        #region 技能解锁
        bool skillNeedUnLock = false;
        // Picks one entry of unLockedSkillList at random and unlocks it; an empty list skips the
        // skill page by setting winStep to 3.
        if(SkillManager.Instance().unLockedSkillList.Count > 0) {
            SkillType type = SkillManager.Instance().unLockedSkillList[UnityEngine.Random.Range(0, SkillManager.Instance().unLockedSkillList.Count)];
            GameManager.Instance().UpdateSkillUnLocked((int)type);
            skillIcon.spriteName = type.ToString();
            skillContent.text = GameManager.Instance().skillDefData[(int)type].content;
            skillNeedUnLock = true;
        }
        if (skillNeedUnLock) {
            unLockSkillG.gameObject.SetActive(true);
            while (true) {
                if (winStep > 2) {
                    break;
                }
                yield return null;
            }
        } else {
            winStep = 3;
        }
        #endregion

        unLockSkillG.gameObject.SetActive(false);
        yield return null;
        gameInfoG.gameObject.SetActive(true);
        killMonNum.text = GameManager.Instance().killMonNum.ToString();
        bullentNum.text = GameManager.Instance().bulletNum.ToString();
        totalCoinNum.text = GameManager.Instance().coinNum.ToString();
        nextBut.gameObject.SetActive(false);
        playAgainA.gameObject.SetActive(true);
        winStep = 0;
    }

    void OnClose() {
        BattlePanel.Instance().Show(true);
        view.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Formats a count of seconds. Type 0 adds unit words, drops zero parts and pads a part with 0
    /// only when the next larger unit is non-zero: 3725 gives 1时02分05秒, 65 gives 1分05秒, 0 gives 0秒,
    /// and 90000 gives 1天01时. Other types join zero-padded fields with colons. From one day up,
    /// seconds are left out.
    /// </summary>
    string TimeDisplay(int time, string localLanguage = "English", int type = 0) {
        string displayTime;
        string unitday;
        string unithour;
        string unitmin;
        string unitsecond;
        int day = 0;
        int hour = 0;
        int minute = 0;
        int second = 0;
        string day1 = "0";
        string hour1 = "00";
        string minute1 = "00";
        string second1 = "00";

        day = time / 86400;
        hour = time / 3600 % 24;
        minute = time / 60 % 60;
        second = time % 60;

        if (type == 0) {
            if (localLanguage == "Chinese") {
                unitday = "天";
                unithour = "时";
                unitmin = "分";
                unitsecond = "秒";
            } else {
                unitday = "dd";
                unithour = "hr";
                unitmin = "min";
                unitsecond = "sec";
            }

            day1 = day.ToString();
            if (hour < 10 && hour > 0) {
                if (day > 0) {
                    hour1 = "0" + hour.ToString() + unithour;
                } else {
                    hour1 = hour.ToString() + unithour;
                }
            } else if (hour >= 10) {
                hour1 = hour.ToString() + unithour;
            } else {
                hour1 = "";
            }

            if (minute < 10 && minute > 0) {
                if (hour > 0) {
                    minute1 = "0" + minute.ToString() + unitmin;
                } else {
                    minute1 = minute.ToString() + unitmin;
                }
            } else if (minute >= 10) {
                minute1 = minute.ToString() + unitmin;
            } else {
                minute1 = "";
            }

            if (second < 10 && second > 0) {
                if (minute > 0) {
                    second1 = "0" + second.ToString() + unitsecond;
                } else {
                    second1 = second.ToString() + unitsecond;
                }
            } else if (second >= 10) {
                second1 = second.ToString() + unitsecond;
            } else {
                second1 = "";
            }

            if (time == 0) {
                second1 = "0" + unitsecond;
            }
        } else {
            unitday = ":";
            unithour = ":";
            unitmin = ":";
            unitsecond = "";
            if (day < 10 && day > 0) {
                unitmin = "";
                day1 = "0" + day.ToString();
            } else if (day == 0) {
                unitmin = ":";
            } else {
                day1 = day.ToString();
            }

            if (hour < 10 && hour >= 0) {
                hour1 = "0" + hour.ToString() + unithour;
            } else {
                hour1 = hour.ToString() + unithour;
            }
            if (minute < 10 && minute >= 0) {
                minute1 = "0" + minute.ToString() + unitmin;
            } else {
                minute1 = minute.ToString() + unitmin;
            }
            if (second < 10 && second >= 0) {
                second1 = "0" + second.ToString() + unitsecond;
            } else {
                second1 = second.ToString() + unitsecond;
            }
        }

        if (day == 0) {
            if (hour == 0) {
                displayTime = minute1 + second1;
            } else {
                displayTime = hour1 + minute1 + second1;
            }
        } else {
            displayTime = day1 + unitday + hour1 + minute1;
        }
        return displayTime;
    }

    /// <summary>
    /// Editor context-menu action that deletes every PlayerPrefs key, passKey included.
    /// </summary>
    [ContextMenu("清理")]
    void Clear() {
        PlayerPrefs.DeleteAll();
    }
}
