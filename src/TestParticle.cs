/*
 * Inspector test harness: ticking test spawns num copies at random points within radius 4 around y
 * 3, flattened to z 0, either as lasting VFX or as sprites destroyed after half a second.
 */
using UnityEngine;

public class TestParticle : MonoBehaviour {
    public GameObject testVfx;
    public GameObject spriteObj;
    public int num = 50;
    public bool testParticle = true;
    public bool test;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (test) {
            // Cleared at once, so each tick spawns exactly one batch.
            test = false;
            for (int i = 0; i < num; i++) {
                Vector3 pos = UnityEngine.Random.insideUnitSphere * 4 + Vector3.up * 3;
                pos.z = 0;
                if (testParticle) {
                    GameObject.Instantiate(testVfx, pos, Quaternion.identity);
                }else {
                    GameObject.Destroy(GameObject.Instantiate(spriteObj, pos, Quaternion.identity), 0.5f);
                }
            }
        }
	}
}
