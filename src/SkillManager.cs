/*
 * Tracks how far each skill has been unlocked, stored per skill in PlayerPrefs. InitSkillStore
 * rebuilds the list of skills that can still be unlocked and refreshes one store unit per skill;
 * it runs at Start and again when a map starts. The unit at index i is read as (SkillType)i.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour {
    public Dictionary<SkillType, int> skillUsedNum = new Dictionary<SkillType, int>();
    public List<SkillType> unLockedSkillList = new List<SkillType>(); // 还能继续解锁的技能
    public List<ChoiceSkillUnit> storeUnits = new List<ChoiceSkillUnit>(); // 每种技能一张

    static SkillManager instance;
    public static SkillManager Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        InitSkillStore();
    }

    public void ClearSaveData() {
        skillUsedNum.Clear();
    }

    public void InitSkillStore() {
        unLockedSkillList.Clear();
        for (int i = 0; i < storeUnits.Count; i++) {
            int step = PlayerPrefs.GetInt("skillStep" + i);
            // A step below 2 keeps the skill unlockable, the same threshold
            // GameManager.UpdateSkillUnLocked uses.
            if (step < 2) {
                unLockedSkillList.Add((SkillType)i);
            }
            storeUnits[i].FlashData((SkillType)i, step);
        }
    }
}
