/*
 * The cost and description of one skill, read from the definition file.
 */
using System;

[Serializable]
public class SkillData {
    public string content;
    public int cost;

    public SkillData() {
    }

    public SkillData(SkillData data) {
        content = data.content;
        cost = data.cost;
    }

    /// <summary>
    /// Adds half the base cost per use: 100 used twice gives 200.
    /// </summary>
    public void InitDataByWave(int usedNum) {
        // 每用过一次，价格加基础价格的一半
        cost += usedNum * (cost / 2);
    }
}
