/*
 * Applies damage on contact: when a non-trigger collider enters this trigger, its root object goes
 * to the wielder's CommonFunctions enemy check, and an enemy root receives damage. cutObjects
 * records damaged roots so that repeat contacts skip them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeaponEnd : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (enabled)
        {
            if (!other.isTrigger)
            {
                Transform root = other.transform.root;
                // Skips self-hits, needs a wielder, and ignores roots already in cutObjects.
                if (root.gameObject != wielder && wielder != null && !cutObjects.Contains(root.gameObject))
                {
                    if (wielder.GetComponent<CommonFunctions>().IsEnemy(root.gameObject)){
                        root.GetComponent<CommonFunctions>().ReceiveDamage(damage, wielder);
                        cutObjects.Add(root.gameObject);
                    }
                }
            }
        }
    }

    public int team;
    public int damage;
    public List<GameObject> cutObjects = new List<GameObject>();
    public GameObject wielder;
}
