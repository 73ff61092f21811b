/*
 * Weapon that casts a projectile from a spawn point toward a target Transform or position.
 */
using UnityEngine;

public interface IRangeWeapon : IWeapon
{
    Transform projectileSpawn { get; set; }
    GameObject projectile { get; set; }
    Transform targetTransform { get; set; }
    Vector3 target { get; set; }
    void CastProjectile();
}
