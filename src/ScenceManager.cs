/*
 * Owns the cocks and the chicken row. InitScence replaces the row with totalCheckenNum new
 * chickens, each with a random skill id, and AddNewChecken appends more. Monsters take chickens
 * from the front of curChickenList, and GameManager calls the battle lost when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenceManager : MonoBehaviour {
    public List<Cock> curCockList = new List<Cock>();
    public List<Chicken> curChickenList = new List<Chicken>();
    public Chicken chickenPrefab;

    static ScenceManager instance;
    public static ScenceManager Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    public void InitScence() {
        foreach (Chicken chicken in curChickenList) {
            Destroy(chicken.gameObject);
        }
        curChickenList.Clear();
        List<int> skillIDList = new List<int>();
        for (int i = 0; i < GameManager.Instance().totalCheckenNum; i++) {
            // The int overload of Random.Range excludes the upper bound, so ids are 0, 1 or 2.
            skillIDList.Add(Random.Range(0, 3));
        }
        InitCheckens(skillIDList);
    }

    public void InitCheckens(List<int> skillIDList) {
        foreach (int id in skillIDList) {
            // Places each chicken by the current count, so added chickens extend the row: eight
            // start at x = -7 and end at -4.2, and the ninth goes at -3.8.
            Chicken chicken = Instantiate(chickenPrefab, new Vector3(-7 + curChickenList.Count * 0.4f, 0, 0), Quaternion.identity);
            chicken.skillID = id;
            curChickenList.Add(chicken);
        }
    }

    public void AddNewChecken(List<int> skillIDList) {
        InitCheckens(skillIDList);
    }
}
