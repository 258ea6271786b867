/*
 * Pushes the Rigidbody along its forward axis by speed times delta time, once at Start and then
 * every physics step.
 */
using UnityEngine;

public class MoveMyBall : MonoBehaviour {

	public Rigidbody rd;
	public int speed;
	// Use this for initialization
	void Start () {
		rd = GetComponent<Rigidbody>();
		rd.AddForce(transform.forward * speed * Time.deltaTime, ForceMode.Force);
	}
	
	void FixedUpdate () {
		rd.AddForce(transform.forward * speed * Time.deltaTime, ForceMode.Force);
	}
}
