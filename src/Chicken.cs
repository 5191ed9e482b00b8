/*
 * A chicken in the row that monsters carry off; skillID is a random 0 to 2 set by ScenceManager.
 */
using UnityEngine;

public class Chicken : MonoBehaviour {
    public int skillID;
}
