/*
 * Weapon contract: start or stop attacking, toggle third-person mode, assign the wielder.
 */
using UnityEngine;

public interface IWeapon
{
    void Attack();
    void StopAttack();
    void Toggle3rdPersonMode(bool flag);
    void SetWielder(GameObject wielder);
}
