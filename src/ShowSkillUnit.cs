/*
 * One skill entry in the pause window: hidden, or shown with the skill's icon and a use count.
 */
using UnityEngine;

public class ShowSkillUnit : MonoBehaviour {
    public UISprite icon;
    public UILabel numLabel;

    public void FlashData() {
        gameObject.SetActive(false);
    }

    public void FlashData(SkillType type, int num) {
        gameObject.SetActive(true);
        // The sprite name is the enum name, such as "attack".
        icon.spriteName = type.ToString();
        numLabel.text = "×" + num;
    }
}
