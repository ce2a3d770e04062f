/*
 * Declares a Unity component whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class Mag_Nitro : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
