/*
 * Spawns waves from the current map's monster template and reports their end. Each frame during
 * battle with no monster alive, it either ends the wave just cleared by calling WaveOver or, if no
 * wave is running, spawns the next one. So a cleared wave and the following spawn fall on separate
 * frames. InitMonsterByMap must run before the first spawn to pick the template.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterCommand : MonoBehaviour {
    public List<Monster> monsterPrefabs = new List<Monster>(); // 每张地图一个
    public List<Monster> monsterList = new List<Monster>();
    Monster monsterPrefab;
    bool inWave = false;

    static MonsterCommand instance;
    public static MonsterCommand Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    public void InitMonsterByMap(int mapID) {
        Clear();
        // mapID must fall within monsterPrefabs, which holds 0 to 3 as Scene builds it.
        monsterPrefab = monsterPrefabs[mapID];
    }

    public void Clear() {
        foreach (Monster mon in monsterList) {
            Destroy(mon.gameObject);
        }
        monsterList.Clear();
        // Resetting inWave keeps a cleared board from counting as a finished wave.
        inWave = false;
    }

    void Update() {
        if (!GameManager.Instance().setIsOver || GameManager.Instance().failed || monsterList.Count > 0) {
            return;
        }
        if (inWave) {
            inWave = false;
            GameManager.Instance().WaveOver();
            return;
        }
        inWave = true;
        int wave = GameManager.Instance().curWave;
        // Wave w spawns 3 + w monsters, 1.5 apart from x = 9. HP grows by w/5 of its base in
        // integer maths: base 30 at wave 7 gives 30 + 210 / 5 = 72.
        for (int i = 0; i < 3 + wave; i++) {
            Monster mon = Instantiate(monsterPrefab, new Vector3(9 + i * 1.5f, 0.5f, 0), Quaternion.identity);
            mon.HP += mon.HP * wave / 5;
            monsterList.Add(mon);
        }
    }
}
