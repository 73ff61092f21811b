/*
 * Melee sword whose hits come from the WeaponEnd on its Tip child; Attack and StopAttack only set
 * the Attack animator flag.
 */
using UnityEngine;

public class BasicSword : MonoBehaviour, IWeapon
{
    private GameObject wielder;
    private Animator anim;

    public void Awake()
    {
        anim = GetComponent<Animator>();
        Toggle3rdPersonMode(false);
        SetWielder(transform.root.gameObject);
    }

    private void ClearCutObjects()
    {
        transform.Find("Tip").GetComponent<WeaponEnd>().cutObjects.Clear();
    }
   
    public void Attack()
    {
        anim.SetBool("Attack",true);
    }

    public void StopAttack()
    {
        anim.SetBool("Attack", false);
    }

    public void Toggle3rdPersonMode(bool flag)
    {
        WeaponEnd tip = transform.Find("Tip").GetComponent<WeaponEnd>();
        tip.enabled = flag;
        // Team and Power are copied from the root unit only when third-person mode is switched on,
        // so later changes to either are not seen until the next toggle.
        if (flag)
        {
            tip.team = transform.root.GetComponent<BasicUnitFunctions>().team;
            tip.damage = transform.root.GetComponent<Stats>().GetStat("Power");
        }
    }

    public void SetWielder(GameObject wielder)
    {
        this.wielder = wielder;
        transform.Find("Tip").GetComponent<WeaponEnd>().wielder = wielder;
    }
}
