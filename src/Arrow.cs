/*
 * Gives the arrow's rigidbody one push at start, 250 times the direction its spawner assigned.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public Vector3 direction;

	private void Start()
    {
        GetComponent<Rigidbody>().AddForce(direction*250);
        }
}
