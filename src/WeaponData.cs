/*
 * One weapon's stats, each paired with its cap. Cock gives every fired arrow its own copy, so
 * upgrades made on the template reach later shots, while changes to a fired arrow stay with that
 * arrow.
 */
using System;

[Serializable]
public class WeaponData {
    public int ID;
    public string name;
    public int level;
    public int attack;
    public int addedAttack;
    public int attackRate;
    public float speed;
    public float maxSpeed;
    public float attackInterval; // 秒
    /// <summary>
    /// Counted in hundredths of a second: 50 means 0.5 s.
    /// </summary>
    public int maxInterval; // 百分之一秒
    public int crossNum;
    public int maxCrossNum;
    public int shotNum;
    public int maxShotNum;
    public float range;
    public float maxRange;
    public int criptRate;
    public int maxCriptRate;

    public WeaponData() {
    }

    public WeaponData(WeaponData data) {
        ID = data.ID;
        name = data.name;
        level = data.level;
        attack = data.attack;
        addedAttack = data.addedAttack;
        attackRate = data.attackRate;
        speed = data.speed;
        maxSpeed = data.maxSpeed;
        attackInterval = data.attackInterval;
        maxInterval = data.maxInterval;
        crossNum = data.crossNum;
        maxCrossNum = data.maxCrossNum;
        shotNum = data.shotNum;
        maxShotNum = data.maxShotNum;
        range = data.range;
        maxRange = data.maxRange;
        criptRate = data.criptRate;
        maxCriptRate = data.maxCriptRate;
    }
}
