/*
 * A monster walks left during battle. Past x = -4 it takes the front chicken and leaves, and when
 * it dies it pays coins and energy and leaves. Leaving removes it from MonsterCommand's live list,
 * which is how the spawner sees a wave end.
 */
using UnityEngine;

public class Monster : MonoBehaviour {
    public int HP;
    public float speed;
    public Shield shield;

    void Update() {
        if (!GameManager.Instance().setIsOver || GameManager.Instance().failed) {
            return;
        }
        transform.position += Vector3.left * speed * Time.deltaTime;
        // 走到鸡群就抓走一只鸡
        if (transform.position.x < -4) {
            var chickenList = ScenceManager.Instance().curChickenList;
            if (chickenList.Count > 0) {
                Destroy(chickenList[0].gameObject);
                chickenList.RemoveAt(0);
            }
            Leave();
        }
    }

    void Leave() {
        MonsterCommand.Instance().monsterList.Remove(this);
        Destroy(gameObject);
    }

    public void OnHurt(int num) {
        // An unbroken shield absorbs the first hit whole, however strong it is.
        if (shield && !shield.isBreak) {
            shield.isBreak = true;
            return;
        }
        HP -= num;
        if (HP <= 0) {
            GameManager.Instance().killMonNum++;
            // Each kill pays 10 coins and 1 energy.
            GameManager.Instance().coinNum += 10;
            GameManager.Instance().energyNum++;
            Leave();
        }
    }

    public void OnHurt(Bullet bullet) {
        // The damage is the base attack plus any added attack: 10 + 0 for a fresh arrow.
        OnHurt(bullet.data.attack + bullet.data.addedAttack);
    }
}
