/*
 * An abstract base for fired projectiles: Unity's per-frame update and its trigger and collision
 * messages are forwarded to abstract hooks that each bullet type implements. Scene fills rig, data
 * and hurtVfx on the template, and Cock copies level and data onto each fired copy.
 */
using UnityEngine;

public abstract class Bullet : MonoBehaviour {
    public int level;
    public WeaponData data;
    public Rigidbody rig;
    public GameObject hurtVfx;

    public abstract void AddAttrValue();
    public abstract void FlashInUpdate();
    public abstract void OnTriggerEvent(Collider other);
    public abstract void OnCollisionEvent(Collision collision);

    void Update() {
        FlashInUpdate();
    }

    void OnTriggerEnter(Collider other) {
        OnTriggerEvent(other);
    }

    void OnCollisionEnter(Collision collision) {
        OnCollisionEvent(collision);
    }
}
