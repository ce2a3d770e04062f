/*
 * Holds inspector-set tuning data for AI bikes: named difficulty entries with multipliers, and six
 * steering-banded factors limited to 0–1 by the inspector range. The class has no behavior of its
 * own.
 */
using UnityEngine;

public class AI_Bike_Settings : MonoBehaviour
{
	[System.Serializable]
	public class difficultyVariables
	{
		public string name;
		public float waitTime;
		public float nodeFollowDistance;
		public float maxSpeedMultiplier = 1;
		public float enginePowerMultiplier=1;
		public float tyresStiffnessMultiplier=1;
	}

	public difficultyVariables[] difficultyLevels;

	//speedManagment
	
	[Header("Speed checkers for multiplying", order = 1)]
	[Space(-10, order = 2)]
	[Header("max speed in speed management", order = 3)]
	[Range(0.0f,1.0f)]public float Steer_Less_2 = 1;
	/// <summary>
	/// Only Steer_Less_2 starts at 1; this one and the remaining factors start at 0 until set.
	/// </summary>
	[Range(0.0f,1.0f)]public float Steer_Less_4;
	[Range(0.0f,1.0f)]public float Steer_Less_6;
	[Range(0.0f,1.0f)]public float Steer_Less_8;
	[Range(0.0f,1.0f)]public float Steer_Less_10;
	[Range(0.0f,1.0f)]public float Steer_More_10;
}
