/*
 * Keeps the ship floating at targetPos, which Update moves each frame by a sine-driven drift.
 * ComeIn lowers the target from y 6 to below 4.2 at one unit per second and then lights up; GoAway
 * raises it above 6 and turns the light off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceShip : MonoBehaviour {
    public GameObject light;
    static SpaceShip instance;
    /// <summary>
    /// Start overwrites this with y 6, so the ship always begins in the raised position.
    /// </summary>
    public Vector3 targetPos = new Vector3(1.2f, 4.2f, 19);
    public float waveV = 1;
    public static SpaceShip Instance() {
        return instance;
    }
    void Start () {
        light.SetActive(false);
        if(instance == null) {
            instance = this;
        }
        targetPos = new Vector3(1.2f, 6, 19);
    }
    [ContextMenu("离开")]
    public void GoAway() {
        StartCoroutine(MoveUp());
    }
    [ContextMenu("进入")]
    public void ComeIn() {
        StartCoroutine(MoveDown());
    }
    IEnumerator MoveDown() {
        while (true) {
            targetPos -= Vector3.up * Time.deltaTime * 1;
            if (targetPos.y < 4.2f) {
                break;
            }
            yield return null;
        }
        light.SetActive(true);
    }
    IEnumerator MoveUp() {
        while (true) {
            targetPos += Vector3.up * Time.deltaTime * 1;
            if (targetPos.y > 6) {
                break;
            }
            yield return null;
        }
        light.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
        // The sine acts as a velocity, so height swings by about ±waveV around a base that ComeIn
        // and GoAway shift.
        targetPos += Vector3.up * Mathf.Sin(Time.time * 1) * waveV * Time.deltaTime;
        transform.position = targetPos;
    }
}
