using UnityEngine;

public class ChoiceWeaponUnit : MonoBehaviour {
    public UISprite lockIcon;
    // Use this for initialization
    void Start () {
		
	}
	
	public void FlashData (int index) {
        // Weapon 0 never shows a lock, whatever the unlocked list holds.
        lockIcon.gameObject.SetActive(!GameManager.Instance().unLockedWeaponIndex.Contains(index) && index != 0);
    }
}
