/*
 * Marks a monster's shield; Monster.OnHurt breaks it on the first hit.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
    public bool isBreak;
}
