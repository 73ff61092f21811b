/*
 * Holds up to ten spells; AddSpell fills the first empty slot and drops the spell if none is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spellbar : MonoBehaviour
{
    public List<ISpellIcon> slots;

    private void Awake()
    {
	slots=new List<ISpellIcon>();
	for(int i=0;i<10;i++){
		slots.Add(null);}
    }

    public void AddSpell(ISpellIcon s){
	for(int i=0;i<slots.Count;i++){
		if(slots[i]==null){
			slots[i]=s;
			break;
			}
		}
	}

}
