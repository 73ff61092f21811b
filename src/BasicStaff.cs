/*
 * Staff weapon that attacks in one of two ways, chosen by the range flag sent to the animator:
 * casting a magic ball, or melee through the WeaponEnd on its Top child. Attack picks the target
 * the same way as a bow: a mouse raycast in third-person mode, overridden by a tracked transform.
 * CastProjectile aims the ball from the spawn point at that target. Switch flips the mode or sets
 * it directly.
 */
using System;
using UnityEngine;

public class BasicStaff : MonoBehaviour, IMidRangeWeapon, IRangeWeapon, IWeapon
{
    private GameObject wielder;
    /// <summary>
    /// True means ranged; it starts true and is sent as the Range animator flag on every Attack.
    /// </summary>
    bool range;
    private bool thirdPerson;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        projectile = Resources.Load<GameObject>("Weapons/BasicMagicBall");
        range = true;
        projectileSpawn = transform.Find("Top").Find("SpawnPoint");
        Toggle3rdPersonMode(false);
        SetWielder(transform.root.gameObject);

    }

    public void Attack()
    {
        if (Input.GetMouseButtonDown(0) && thirdPerson && !wielder.transform.Find("RHand").Find("Aim").gameObject.activeSelf)
        {
            Ray ray = GameMaster.currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                target = hit.point;
            }
        }
        if (targetTransform != null)
        {
            target = targetTransform.position;
        }
        anim.SetBool("Range", range);
        anim.SetBool("Attack", true);
    }

    public void StopAttack()
    {
        anim.SetBool("Attack", false);
    }

    public void Toggle3rdPersonMode(bool flag)
    {
        // The melee WeaponEnd only deals hits in third-person mode; turning the mode on also drops
        // any tracked target, so the mouse decides.
        transform.Find("Top").GetComponent<WeaponEnd>().enabled = flag;
        thirdPerson = flag;
        if (flag)
        {
            targetTransform = null;
        }
    }

    public void SetWielder(GameObject wielder)
    {
        this.wielder = wielder;
        transform.Find("Top").GetComponent<WeaponEnd>().wielder = wielder;
    }

    public Transform projectileSpawn { get; set; }

    public GameObject projectile { get; set; }

    public Transform targetTransform { get; set; }

    public Vector3 target { get; set; }

    public void CastProjectile()
    {
        // Without a target no ball is cast; a target exactly at the world origin is treated the
        // same way.
        if (target != Vector3.zero)
        {
            Vector3 spawnPosition = projectileSpawn.position;
            // The ball faces straight from the spawn point to target, and MagicBall pushes it
            // along that forward axis.
            Quaternion rotation = Quaternion.LookRotation((target - spawnPosition).normalized);
            GameObject projectileCreated = Instantiate<GameObject>(projectile, spawnPosition, rotation);
            projectileCreated.GetComponent<MagicBall>().exception = transform.root.gameObject;
            WeaponEnd weaponEnd = projectileCreated.GetComponent<WeaponEnd>();
            weaponEnd.enabled = thirdPerson;
            if (thirdPerson)
            {
                weaponEnd.team = transform.root.GetComponent<BasicUnitFunctions>().team;
                weaponEnd.damage = transform.root.GetComponent<Stats>().GetStat("Power");
                weaponEnd.wielder = wielder;
            }
            // Balls that hit nothing are removed after one second.
            Destroy(projectileCreated, 1);
        }
    }

    public void Switch()
    {
        range = !range;
    }

    public void Switch(bool flag)
    {
        range = flag;
    }
}
