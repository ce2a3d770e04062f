/*
 * Holds a bike's display name and the material its respray color edits.
 */
using UnityEngine;

namespace Garage_Manager
{
	public class Garage_Manager_BikeStats : MonoBehaviour 
	{

		public bikeStats Info;

		[System.Serializable]
		public class bikeStats
		{
			public string bikeName;
			public Material mainColorMat;
		}

	}
}
