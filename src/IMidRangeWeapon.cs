/*
 * Ranged weapon adding Switch, either parameterless or with an explicit bool flag.
 */
using UnityEngine;

public interface IMidRangeWeapon : IRangeWeapon, IWeapon
{
    void Switch();
    void Switch(bool flag);
}
