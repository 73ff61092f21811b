/*
 * Bow weapon that aims at a target point and fires arrow prefabs. Attack chooses the target,
 * either from a camera raycast under the cursor in third-person mode or from a tracked transform.
 * It then turns the bow's parent toward that target and raises the shoot animator flag, which
 * StopAttack lowers. CastProjectile spawns an arrow at the spawn child and marks the shooter so
 * its own colliders are ignored. It hands damage data to the arrow's WeaponEnd only in
 * third-person mode.
 */
using UnityEngine;

public class BasicBow : MonoBehaviour, IRangeWeapon, IWeapon
{
    private GameObject wielder;
    private Animator anim;
    private bool thirdPerson;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        projectile = Resources.Load<GameObject>("Weapons/BasicArrow");
        // The spawn point is found by index as the fifth child, so the prefab's child order must
        // keep it there.
        projectileSpawn = transform.GetChild(4);
        Toggle3rdPersonMode(false);
        SetWielder(transform.root.gameObject);
    }

    public void Attack()
    {
        // A fresh left click re-aims only while the wielder's Aim object is inactive; a ray that
        // hits nothing keeps the previous target.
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
        // A zero target counts as unset, so the parent is not turned until a target exists; the
        // extra half turn comes after facing it.
        if (target != Vector3.zero && !transform.root.Find("RHand").Find("Aim").gameObject.activeSelf)
        {
            transform.parent.LookAt(target);
            transform.parent.Rotate(0, 180, 0);
        }
        anim.SetBool("shoot", true);
    }

    public void StopAttack()
    {
        anim.SetBool("shoot", false);
    }

    public void Toggle3rdPersonMode(bool flag)
    {
        thirdPerson = flag;
        if (flag)
        {
            targetTransform = null;
        }
    }

    public void SetWielder(GameObject wielder)
    {
        this.wielder = wielder;
    }

    public Transform projectileSpawn { get; set; }

    public GameObject projectile { get; set; }

    public Transform targetTransform { get; set; }

    public Vector3 target { get; set; }

    public void CastProjectile()
    {
        GameObject projectileCreated = Instantiate<GameObject>(projectile, projectileSpawn.position, projectileSpawn.rotation);
        // The arrow is pushed along the spawn point's right axis, not toward target.
        projectileCreated.GetComponent<Arrow>().direction = projectileSpawn.right;
        projectileCreated.transform.Find("Tip1").GetComponent<ArrowTip>().exception = transform.root.gameObject;
        WeaponEnd weaponEnd = projectileCreated.GetComponentInChildren<WeaponEnd>();
        // With third-person mode off, the arrow's WeaponEnd is disabled and gets no team, damage
        // or wielder.
        weaponEnd.enabled = thirdPerson;
        if (thirdPerson)
        {
            weaponEnd.team = transform.root.GetComponent<BasicUnitFunctions>().team;
            weaponEnd.damage = transform.root.GetComponent<Stats>().GetStat("Power");
            weaponEnd.wielder = wielder;
        }
        // Arrows are removed after two seconds whether or not they hit anything.
        Destroy(projectileCreated, 2);
    }
}
