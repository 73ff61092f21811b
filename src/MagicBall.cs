/*
 * Magic projectile pushed forward once at start. When it meets a solid collider that does not
 * belong to the caster, it leaves a one-second blast effect and destroys itself.
 */
using UnityEngine;

public class MagicBall:MonoBehaviour
{
	GameObject boomEffect;
	public GameObject exception;
	private void Start(){
		GetComponent<Rigidbody>().AddForce(transform.forward*250);
		boomEffect=Resources.Load<GameObject>("OtherPrefabs/Boom");
	    }
		    
	private void OnTriggerEnter(Collider col){
		if(!col.isTrigger){
		   Transform root=col.transform.root;
		    if(root.gameObject!=exception){
			GameObject boom=Instantiate(boomEffect,transform.position,Quaternion.identity);
			Destroy(boom,1);				   
			Destroy(gameObject);
		    	}
		    }
	    }
}
