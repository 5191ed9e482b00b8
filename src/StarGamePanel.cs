/*
 * The map choice screen. It shows the map buttons up to one past the highest passed map. A button
 * hides the screen, then sets the map, refreshes the skill store, loads the map's monsters, lays
 * out new chickens and resets the counters before opening the setup screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarGamePanel : MonoBehaviour {
    public GameObject view;
    public List<UIButton> mapButs = new List<UIButton>();

    static StarGamePanel instance;
    public static StarGamePanel Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        for (int i = 0; i < mapButs.Count; i++) {
            // A copy per pass, so each closure keeps its own button index.
            int index = i;
            EventDelegate.Add(mapButs[i].onClick, delegate ()
            {
                OnStartMap(index);
            });
        }
        FlashData();
    }

    public void FlashData() {
        view.SetActive(true);
        // 通过的最高关卡的下一关也开放，没有记录时只开第一关
        int passKey = PlayerPrefs.GetInt("passKey", -1);
        for (int i = 0; i < mapButs.Count; i++) {
            // With no record passKey is -1, and only button 0 shows; after passing map 1, buttons
            // 0 to 2 show.
            mapButs[i].gameObject.SetActive(i <= passKey + 1);
        }
    }

    void OnStartMap(int index) {
        view.SetActive(false);
        GameManager.Instance().mapType = index;
        GameManager.Instance().mapID = index;
        SkillManager.Instance().InitSkillStore();
        MonsterCommand.Instance().InitMonsterByMap(index);
        ScenceManager.Instance().InitScence();
        // false keeps curWave, so the saved wave carries into the new map.
        GameManager.Instance().InitGameScence(false);
        SettingPanel.Instance().FlashData();
    }
}
