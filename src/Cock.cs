/*
 * A shooter that fires volleys once the battle runs. Each frame it waits out attackInterval, then
 * aims at a forced target or else the nearest monster in range, and launches shotNum copies of its
 * arrow template on an arc that lands on the target. Upgrades raise the template's level, so later
 * copies carry it.
 */
using UnityEngine;

public class Cock : MonoBehaviour {
    public Bullet arrowRef;
    public Vector3 forceTagetPos; // 强制目标位置
    float refTime;

    void Update() {
        GameManager gm = GameManager.Instance();
        // refTime starts at 0, so the first volley can go once Time.time reaches attackInterval.
        if (!gm.setIsOver || gm.failed || Time.time - refTime < arrowRef.data.attackInterval) {
            return;
        }
        Vector3 target = forceTagetPos;
        // Vector3.zero means no forced target. A forced target is used for one volley, then
        // cleared below.
        if (target == Vector3.zero) {
            Monster nearest = null;
            foreach (Monster mon in MonsterCommand.Instance().monsterList) {
                float monDis = (mon.transform.position - transform.position).magnitude;
                if (monDis <= arrowRef.data.range && (nearest == null || monDis < (nearest.transform.position - transform.position).magnitude)) {
                    nearest = mon;
                }
            }
            if (nearest == null) {
                return;
            }
            target = nearest.transform.position;
        }
        forceTagetPos = Vector3.zero;
        refTime = Time.time;
        // 按飞行时间抬高初速度，让重力把箭落到目标上
        Vector3 dis = target - transform.position;
        // Flight time comes from the horizontal gap alone. The upward term g·t/2 cancels the drop
        // over that time: a gap of (15, 0, 0) at speed 15 gives t = 1 and a velocity of (15,
        // 4.905, 0).
        float flyTime = Mathf.Abs(dis.x) / arrowRef.data.speed;
        for (int i = 0; i < arrowRef.data.shotNum; i++) {
            Bullet arrow = Instantiate(arrowRef, transform.position, Quaternion.identity);
            // Each copy gets its own WeaponData, so changes to a fired arrow's stats don't reach
            // the template.
            arrow.data = new WeaponData(arrowRef.data);
            arrow.level = arrowRef.level;
            arrow.rig.velocity = dis * (1 / flyTime) + Vector3.up * (9.81f * 0.5f * flyTime);
            gm.bulletNum++;
        }
    }

    public void UpdataLevel(int num) {
        for (int i = 0; i < num; i++) {
            arrowRef.AddAttrValue();
            arrowRef.level++;
        }
        // Keeps data.level in step with the template's level, which GetUpdateCost reads.
        arrowRef.data.level = arrowRef.level;
    }

    public int GetUpdateCost() {
        // The next upgrade costs 100 times the next level: level 0 costs 100 and level 2 costs
        // 300.
        return (arrowRef.data.level + 1) * 100;
    }
}
