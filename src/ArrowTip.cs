/*
 * Halts the parent arrow when its tip enters a solid collider whose root is not the excluded
 * shooter.
 */
using UnityEngine;

public class ArrowTip:MonoBehaviour
{
	public GameObject exception;
	private void OnTriggerEnter(Collider col){
		if(!col.isTrigger){
		   Transform root=col.transform.root;
		   if(root.gameObject!=exception){
		    	transform.parent.GetComponent<Rigidbody>().velocity=Vector3.zero;	 
	 	    	}
		    }
	    }
}
