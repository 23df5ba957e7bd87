using System; //boids for the townspeople 
using UnityEngine;

public class Boid : MonoBehaviour
{
	private Rigidbody body;

	// Use this for initialization
	void Start () {
		body=GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		// Faces the boid along its velocity by looking at a point one second of travel ahead.
		Vector3 lookDirection = transform.position + body.velocity;
		transform.LookAt(lookDirection,Vector3.up);
	}
}
