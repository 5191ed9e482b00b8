/*
 * The setup screen shown after a map is picked. FlashData opens the view and refreshes the weapon
 * units and each cock's setting unit, and closing it starts the battle and shows the battle panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingPanel : MonoBehaviour {
    public GameObject view;
    public UIButton closeBut;
    public List<ChoiceWeaponUnit> weaponUnits = new List<ChoiceWeaponUnit>();
    public List<CockSettingUnit> cockSettingUnits = new List<CockSettingUnit>();

    static SettingPanel instance;
    public static SettingPanel Instance() {
        return instance;
    }
    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        EventDelegate.Add(closeBut.onClick, delegate ()
        {
            OnClose();
        });
    }

    public void FlashData() {
        view.SetActive(true);
        for (int i = 0; i < weaponUnits.Count; i++) {
            weaponUnits[i].FlashData(i);
        }
        for (int i = 0; i < cockSettingUnits.Count; i++) {
            // Unit i reads cock i, so curCockList must hold at least as many cocks as there are
            // units.
            cockSettingUnits[i].FlashData(ScenceManager.Instance().curCockList[i].arrowRef.data.ID);
        }
    }

    public void OnClose() {
        view.SetActive(false);
        // Setting setIsOver lets the cocks, monsters and spawner start acting.
        GameManager.Instance().setIsOver = true;
        BattlePanel.Instance().Show(true);
    }
}
