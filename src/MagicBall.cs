using UnityEngine;

public class MagicBall:MonoBehaviour
{
	GameObject boomEffect;
	public GameObject exception;
	private void Start(){
		// Force goes along the spawn rotation, which faces the target.
		GetComponent<Rigidbody>().AddForce(transform.forward*250);
		boomEffect=Resources.Load<GameObject>("OtherPrefabs/Boom");
	    }
		    
	private void OnTriggerEnter(Collider col){
		// Trigger colliders and the caster's own hierarchy are passed through; any other hit
		// explodes.
		if(!col.isTrigger){
		   Transform temp=col.transform.root;
		    if(temp.gameObject!=exception){
			GameObject boom1=Instantiate(boomEffect,transform.position,Quaternion.identity);
			Destroy(boom1,1);				   
			Destroy(gameObject);
		    	}
		    }
	    }
}
