/*
 * Arrow is a physics-driven Bullet. FlashInUpdate turns it to face its flight and removes it once
 * it leaves the play area. The trigger and collision handlers spend the pierce count in
 * data.crossNum, damage living monsters on layer 10 and stick into objects on layer 11. The
 * hasAttacked flag is shared by both handlers: once it is set, neither handler reacts again. When
 * a trigger hit uses up the pierce count, SetArrowRig decides whether the arrow embeds in the
 * monster or glances off.
 */
using DG.Tweening;
using UnityEngine;

public class Arrow : Bullet
{
    public bool hasAttacked = false;

    public override void AddAttrValue()
    {
        // The bonus shrinks as the level rises: at level 10 attack gains 20, and from level 30 on
        // nothing is added.
        int bonus = 30 - level;
        if (level < 30)
        {
            data.attack += bonus;
        }
    }

    public override void FlashInUpdate()
    {
        // Only free-flying arrows are turned, because kinematic ones are stuck; zero velocity is
        // skipped since it has no direction.
        if (!rig.isKinematic && rig.velocity != Vector3.zero)
        {
            transform.forward = rig.velocity.normalized;
        }

        // An arrow that drops below y -5 or passes x 10 is destroyed.
        if (rig.position.y < -5 || rig.position.x > 10)
        {
            Destroy(gameObject);
        }
    }

    public override void OnTriggerEvent(Collider other)
    {
        if (!hasAttacked)
        {
            if (other.gameObject.layer == 10)
            {
                var mon = other.gameObject.GetComponentInParent<Monster>();
                // A dead monster costs no pierce count and takes no damage, but the hit effect
                // below still spawns.
                if (mon.HP > 0)
                {
                    data.crossNum--;
                    if (data.crossNum <= 0)
                    {
                        hasAttacked = true;
                        SetArrowRig(mon);
                    }

                    // criptRate is a percent: Random.Range(0, 100) yields 0 to 99, so a rate of 25
                    // crits on 25 of the 100 values and deals a flat 100000 instead of the arrow's
                    // damage.
                    if (Random.Range(0, 100) < data.criptRate)
                    {
                        mon.OnHurt(100000);                    
                    }
                    else
                    {
                        mon.OnHurt(this);                        
                    }
                    
                }   
                if (hurtVfx)
                    Instantiate(hurtVfx, (transform.position +other.transform.position)*0.5f, Quaternion.identity);
            }
            if (other.gameObject.layer == 11)
            {
                hasAttacked = true;
                rig.isKinematic = true;
                transform.parent = other.transform;
            }
            // The trail goes on the first trigger while hasAttacked is still false, whatever layer
            // was touched.
            Destroy(GetComponent<TrailRenderer>());
        }
    }

    public virtual void SetArrowRig(Monster mon)
    {
        if (data.crossNum <= 0)
        {
            bool isIn = true;

            // After wave 20 the arrow can glance off: rolls of 71 to 99 (29 of 100) fail, and so
            // does any monster whose shield is not broken.
            if (GameManager.Instance().curWave > 20)
            {
                if (Random.Range(0, 100) > 70)
                {
                    isIn = false;
                }

                if (mon.shield)
                {
                    if (!mon.shield.isBreak)
                    {
                        isIn = false;
                    }
                }

            }

            if(isIn)
            {
                transform.parent = mon.transform;
                // An arrow landing more than 0.3 left of the monster's origin is moved one local
                // unit along x.
                if (transform.position.x - mon.transform.position.x < -0.3f)
                {
                    transform.localPosition += new Vector3(1, 0, 0);
                }

                Vector3 tempPosition = transform.position;
                tempPosition.z = 0.1f;
                transform.position = tempPosition;

                transform.localEulerAngles += new Vector3(1, 0, 0) * Random.Range(-25, 25);
                rig.isKinematic = true;
            }
            else
            {
                Vector3 dir;
                // This bounces the arrow. Velocity points along forward, so adding reversed
                // forward times 1.05 to 1.1 of the speed leaves a slight backward drift plus a
                // vertical kick. For example, speed 10 with factor 1.1 leaves 1 unit/s backward
                // and between -2 and 4 upward.
                dir = -transform.forward * Random.Range(1.05f, 1.1f) + Vector3.up * Random.Range(-0.2f, 0.4f);

             

                rig.AddForce(dir*rig.velocity.magnitude, ForceMode.VelocityChange);
                
                rig.angularVelocity = new Vector3(0, 0, 1) * Random.Range(-50, 50);

            }
        }
    }

    public override void OnCollisionEvent(Collision collision)
    {
        if (!hasAttacked)
        {
            // Unlike the trigger path, a collision never crits or embeds, and while pierces remain
            // it restores velocity to forward times data.speed.
            if (collision.gameObject.layer == 10 && collision.gameObject.GetComponentInParent<Monster>().HP > 0)
            {
                data.crossNum--;
                if (data.crossNum <= 0)
                {
                    hasAttacked = true;
                }
                else
                {
                    rig.velocity = rig.transform.forward * data.speed;
                }                
                    collision.gameObject.GetComponentInParent<Monster>().OnHurt(this);
                
            }
            if (collision.gameObject.layer == 11)
            {
                hasAttacked = true;
                rig.isKinematic = true;
                transform.parent = collision.transform;
                // transform.forward is a world direction added to localPosition, pushing the arrow
                // 0.2 deeper into what it hit.
                transform.localPosition += transform.forward * 0.2f;
            }
        }
    }
}
