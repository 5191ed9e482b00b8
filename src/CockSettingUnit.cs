/*
 * Shows the weapon base texture at index in weaponBaseList; the index must be within the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CockSettingUnit : MonoBehaviour {

	void Start () {
		
	}

    public UITexture weapojnBase;
    public List<Texture> weaponBaseList = new List<Texture>();

    public void FlashData(int index)
    {
        weapojnBase.mainTexture = weaponBaseList[index];
    }
}
