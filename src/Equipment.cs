/*
 * Keeps a unit's equipped items, one per body part, and routes weapon commands to the hands. Equip
 * checks the item against the unit's type and swaps out any item already in that slot. It then
 * instantiates the new item's prefab under the matching holder and adds its stat bonuses; Unequip
 * and RemoveAllEquipment undo these steps. parts holds the item data and equippedItems holds the
 * spawned objects, both keyed by the BodyPart value. The remaining methods read only the hand
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Equipment : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by an item's bodyPart value; a null entry is an empty slot.
    /// </summary>
    public List<IEquippable> parts;
    private const int top = (int)BodyPart.Top;
    private const int lhand = (int)BodyPart.LHand;
    private const int body = (int)BodyPart.Body;
    private const int rhand = (int)BodyPart.RHand;
    private const int trinket = (int)BodyPart.Trinket;
    private Dictionary<int, Transform> itemHolders;
    private Dictionary<int, GameObject> equippedItems;
    private Stats unitStats;

    private void Awake()
    {
        unitStats = GetComponent<Stats>();
        equippedItems = new Dictionary<int, GameObject>
        {
            {top, null},
            {lhand, null},
            {body, null},
            {rhand, null},
            {trinket, null}
        };
        itemHolders = new Dictionary<int, Transform>
        {
            {top, transform.Find("TopItem")},
            {lhand, transform.Find("LHand")},
            {body, transform.Find("BodyItem")},
            {rhand, transform.Find("RHand")},
            {trinket, transform.Find("Trinket")}
        };
	parts=new List<IEquippable>();
	// parts gets nine empty slots, while the holder and spawned-object dictionaries have only the
	// five BodyPart keys.
	for(int i=0;i<9;i++){
		parts.Add(null);
		}
     }

    public void Equip(IEquippable toEquip)
    {
        // Equipping the item already in its slot does nothing.
        if (toEquip != parts[toEquip.bodyPart])
        {
            // The item's unitTypes must be a multiple of the unit's type value; e.g. with type 3,
            // unitTypes 6 passes and 4 fails.
            if (toEquip.unitTypes % (int)GetComponent<BasicUnitFunctions>().type == 0)
            {
                if (parts[toEquip.bodyPart] != null)
                {
                    // The old item goes back to the inventory and loses its bonuses before the new
                    // item's bonuses are added.
                    Unequip(toEquip.bodyPart);
                }
	        parts[toEquip.bodyPart]=toEquip;
                equippedItems[toEquip.bodyPart] = Instantiate(toEquip.item, itemHolders[toEquip.bodyPart]);
                if (equippedItems[toEquip.bodyPart].GetComponent<IWeapon>() != null)
                {
                    equippedItems[toEquip.bodyPart].GetComponent<IWeapon>().SetWielder(gameObject);
                }
                toEquip.owner = gameObject;
                toEquip.equipped = true;
                unitStats.AddStatBonuses(toEquip.stats);
            }
            else
            {
                BasicUnitFunctions basic = GetComponent<BasicUnitFunctions>();
                if (basic.PlayerOrAI())
                {
                    basic.coreController.GetComponent<PlayerStratControls>().Notify("This unit cannot equip this item");
                }	
                // A rejected item is returned to the unit's inventory; only player-controlled
                // units show the notice.
                basic.AddItem(toEquip);
            }
        }
    }

    public void Unequip(int bodyPart)
    {
        if (parts[bodyPart] != null)
        {
            Destroy(equippedItems[bodyPart]);
            unitStats.RemoveStatBonuses(parts[bodyPart].stats);
            parts[bodyPart].equipped = false;
            // Unequipped items go to the unit's inventory, while RemoveAllEquipment returns them
            // to its caller instead.
            GetComponent<BasicUnitFunctions>().AddItem(parts[bodyPart]);
            this.parts[bodyPart] = null;
        }
    }

    public void Attack()
    {
        if (equippedItems[lhand] != null)
        {
            equippedItems[lhand].GetComponent<IWeapon>().Attack();
        }
		if (equippedItems[rhand] != null)
        {
            equippedItems[rhand].GetComponent<IWeapon>().Attack();
        }
	// Monsters also set Attack on their own animator, and HasWeapon counts them as armed without
	// any item.
	if(GetComponent<Monster>()){GetComponentInChildren<Animator>().SetBool("Attack", true);}
    }

    public void SwitchRHand(bool flag)
    {
        if (equippedItems[rhand] == null)
        {
            return;
        }
        IMidRangeWeapon wep = equippedItems[rhand].GetComponent<IMidRangeWeapon>();
        if (wep != null)
        {
            wep.Switch(flag);
        }
    }

    public void SetRTarget(Transform t)
    {
        // The target is set only if the right-hand item is a ranged weapon; otherwise the call is
        // ignored.
        if (equippedItems[rhand] != null && equippedItems[rhand].GetComponent<IRangeWeapon>() != null)
        {
            equippedItems[rhand].GetComponent<IRangeWeapon>().targetTransform = t;
        }
    }

    public void SetLTarget(Transform t)
    {
        if (equippedItems[lhand] != null && equippedItems[lhand].GetComponent<IRangeWeapon>() != null)
        {
            equippedItems[lhand].GetComponent<IRangeWeapon>().targetTransform = t;
        }
    }

    public void Toggle3rdPersonMode(bool flag)
    {
        if (equippedItems[lhand] != null)
        {
            equippedItems[lhand].GetComponent<IWeapon>().Toggle3rdPersonMode(flag);
        }
        if (equippedItems[rhand] != null)
        {
            equippedItems[rhand].GetComponent<IWeapon>().Toggle3rdPersonMode(flag);
        }
    }

    public GameObject GetRHandItem()
    {
        return equippedItems[rhand];
    }

    public GameObject GetLHandItem()
    {
        return equippedItems[lhand];
    }

    public bool HasWeapon()
    {
        if(GetComponent<Monster>()){return true;}
        if (equippedItems[rhand] != null && equippedItems[rhand].GetComponent<IWeapon>() != null)
        {
            return true;
        }
        if (equippedItems[lhand] != null && equippedItems[lhand].GetComponent<IWeapon>() != null)
        {
            return true;
        }
        return false;
    }

    public bool HasRightRangeWeapon()
    {
        // Only purely ranged weapons count: a staff is also IMidRangeWeapon and so gives false.
        if (equippedItems[rhand] != null && equippedItems[rhand].GetComponent<IRangeWeapon>() != null && equippedItems[rhand].GetComponent<IMidRangeWeapon>() == null)
        {
            return true;
        }
        return false;
    }
    
    public List<IIcon> RemoveAllEquipment()
    {
        List<IIcon> removedItems = new List<IIcon>();
    	for(int i=0;i<parts.Count;i++){
		if (parts[i] != null)
        	{
            		Destroy(equippedItems[i]);
            		unitStats.RemoveStatBonuses(parts[i].stats);
            		parts[i].equipped = false;
            		removedItems.Add(parts[i]);
            		this.parts[i] = null;
        	}
	}
	return removedItems;
    }
}
