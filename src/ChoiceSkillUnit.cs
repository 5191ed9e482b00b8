using UnityEngine;

public class ChoiceSkillUnit : MonoBehaviour {
    public SkillData data;
    public SkillType type;
    public UISprite icon;
    public UILabel nameLabel;
    public UISprite ad;
    public UILabel coinNum;
    int oriCost = 0;
    public int cost = 0;
    // Use this for initialization
    void Start () {
		
	}
    public void FlashData(SkillType type , int unLockStep = 1) {
        this.type = type;
        icon.spriteName = type.ToString();
        ad.gameObject.SetActive(false);
        data = new SkillData(GameManager.Instance().skillDefData[(int)type]);
        // Seeds a zero count so the indexer below has a key to read.
        if (!SkillManager.Instance().skillUsedNum.ContainsKey(type)) {
            SkillManager.Instance().skillUsedNum.Add(type, 0);
        }
        data.InitDataByWave(SkillManager.Instance().skillUsedNum[type]);
        nameLabel.text = data.content;
        oriCost = data.cost;
        cost = oriCost;
        // Discount applies only from wave 10. Step 1 halves with integer division, so 75 becomes
        // 37. Step 2 or more is free. Step 0 or below keeps full price.
        if (GameManager.Instance().curWave >= 10) {
            if(unLockStep == 1) {
                cost = oriCost / 2;
            }else if(unLockStep >= 2){
                cost = 0;
            }
        }
        coinNum.text = cost.ToString();
        coinNum.color = cost <= GameManager.Instance().coinNum ? Color.white : Color.red;
        // The price label is hidden when the skill is free.
        coinNum.gameObject.SetActive(cost > 0);
    }
}
