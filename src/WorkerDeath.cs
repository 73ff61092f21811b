/*
 * Destroys the whole root unit, or stops its child particle system.
 */
using UnityEngine;

public class WorkerDeath:MonoBehaviour
{
	private void Die(){
		Destroy(transform.root.gameObject);
	}

	private void StopParticleSystem(){
		GetComponentInChildren<ParticleSystem>().Stop();
	    }
}
