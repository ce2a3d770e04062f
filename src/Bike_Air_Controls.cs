/*
 * Adds airborne pitch control and two trigger reactions to a bike: touch input spins it while
 * In_Air_Controls reports it off the ground, an FW_Col trigger carries it along, and an LG_Col
 * trigger knocks it away and crashes the rider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bike_Air_Controls : MonoBehaviour {


	public RCC_CarControllerV3 thisBC;
	Rigidbody thisRB;

	Bike_Device_Controller right;
	Bike_Device_Controller left;
	In_Air_Controls theIAC;
	Transform ownParent;

	public float flightForce = 0f;

	public BikeAnimation theBA;

	// Use this for initialization
	void Start () {
		thisBC = GetComponent<RCC_CarControllerV3>();
		thisRB = GetComponent<Rigidbody>();
		theIAC = GetComponent<In_Air_Controls>();
		ownParent = transform.parent;

		// The scene's two touch controllers, told apart by direction: 1 is right, -1 left.
		foreach (Bike_Device_Controller bdc in FindObjectsOfType<Bike_Device_Controller>()) {
			if (bdc.direction == 1) {
				right = bdc;
			} else {
				left = bdc;
			}
		}
	}
	
	void FixedUpdate () {
		// In the air the touch controllers turn the bike about its side axis.
		if (!theIAC.grounded) {
			thisRB.AddTorque (transform.right * (right.input + left.input) * flightForce);
		}
	}


	void OnTriggerEnter(Collider col){
	
		if (col.tag == "FW_Col") {
			// Parenting to the trigger's object makes the bike move with it; OnTriggerExit
			// restores the parent recorded in Start.
			transform.parent = col.transform;
		} else if (col.tag == "LG_Col") {
			// The logHitter direction sets the sign of the push along the log's forward plus the
			// bike's up.
			thisRB.AddForce ((col.transform.forward + transform.up) * 1000000f * 
				Time.deltaTime * col.GetComponent<logHitter> ().direction, ForceMode.Impulse);
		
			StartCoroutine (CrashRiderAfter (0.2f));


		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag == "FW_Col") {
			transform.parent = ownParent;
		}
	}

	IEnumerator CrashRiderAfter(float f){
		yield return new WaitForSeconds (f);
		theBA.CrashRider ();
	}



}
