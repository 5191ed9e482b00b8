/*
 * Holds the run's shared state, read and written by the cocks, monsters, spawner and panels. Awake
 * loads the skill definitions and saved progress, and WaveOver saves coins, energy and wave after
 * every wave and declares a win at the last one. Update declares a loss once the battle is running
 * and no chicken is left. setIsOver is set by SettingPanel.OnClose and cleared on a win, and the
 * units check it before acting.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    public bool hasInit = false;
    public bool setIsOver = false; // 设置完成，战斗进行中
    public bool failed = false;
    public int coinNum;
    public int energyNum;
    public int curWave;
    public int killMonNum;
    public int bulletNum;
    public int totalCheckenNum = 8;
    public int mapID;
    public int mapType;
    public int passMapTypeIndex;
    public int maxWave = 30;
    public System.DateTime starTime;
    public List<int> unLockedWeaponIndex = new List<int>();
    public List<SkillData> skillDefData = new List<SkillData>();

    static GameManager instance;
    public static GameManager Instance() {
        // Null until the first Awake; later copies never replace the first instance.
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
        // 每行一个技能：价格,说明
        foreach (string line in Resources.Load<TextAsset>("skillDef").text.Split('\n')) {
            string[] strs = line.Trim().Split(',');
            if (strs.Length == 2) {
                SkillData data = new SkillData();
                data.cost = int.Parse(strs[0]);
                data.content = strs[1];
                skillDefData.Add(data);
            }
        }
        coinNum = PlayerPrefs.GetInt("coinNum");
        energyNum = PlayerPrefs.GetInt("energyNum");
        curWave = PlayerPrefs.GetInt("curWave");
        // Weapon 0 is always unlocked, and weapons 1 to 3 only when their key was saved.
        unLockedWeaponIndex.Add(0);
        for (int i = 1; i < 4; i++) {
            if (PlayerPrefs.HasKey("weapon" + i)) {
                unLockedWeaponIndex.Add(i);
            }
        }
        hasInit = true;
    }

    void Update() {
        // Runs every frame, so the loss is declared on the frame the last chicken is taken, and
        // the failed flag stops it from firing twice.
        if (setIsOver && !failed && ScenceManager.Instance().curChickenList.Count == 0) {
            failed = true;
            ClearingPanel.Instance().FlashData(false);
        }
    }

    public void InitWaveData() {
        MonsterCommand.Instance().Clear();
    }

    public void InitGameScence(bool reset) {
        failed = false;
        killMonNum = 0;
        bulletNum = 0;
        starTime = System.DateTime.Now;
        MonsterCommand.Instance().Clear();
        if (reset) {
            curWave = 0;
        }
    }

    public void WaveOver() {
        curWave++;
        PlayerPrefs.SetInt("coinNum", coinNum);
        PlayerPrefs.SetInt("energyNum", energyNum);
        PlayerPrefs.SetInt("curWave", curWave);
        // Map types 0 to 2 end at wave 30: the call that raises curWave from 29 to 30 wins. The
        // fourth map never ends by wave count.
        if (mapType < 3 && curWave >= maxWave) {
            setIsOver = false;
            ClearingPanel.Instance().FlashData(true);
        }
    }

    public void ResetSavedData() {
        PlayerPrefs.DeleteKey("coinNum");
        PlayerPrefs.DeleteKey("energyNum");
        PlayerPrefs.DeleteKey("curWave");
    }

    public void UpdateWeaponUnLocked(int index) {
        unLockedWeaponIndex.Add(index);
        PlayerPrefs.SetInt("weapon" + index, 1);
    }

    public void UpdateSkillUnLocked(int type) {
        int step = PlayerPrefs.GetInt("skillStep" + type) + 1;
        PlayerPrefs.SetInt("skillStep" + type, step);
        // Mirrors SkillManager.InitSkillStore: once a skill's step reaches 2, it can't be unlocked
        // again.
        if (step >= 2) {
            SkillManager.Instance().unLockedSkillList.Remove((SkillType)type);
        }
    }
}
