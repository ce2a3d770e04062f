using UnityEngine;

/// <summary>
/// Guarantees the RCC_Camera that Start fetches with GetComponent.
/// </summary>
[RequireComponent(typeof(RCC_Camera))]
public class Camera_SE : MonoBehaviour
{
	RCC_CarControllerV3 theBike;
   public Bike_Manager theBM;
  
   [System.Serializable]
   public class bcVars
	{
		public float distance;
		public float height;
		public float Angle;
      public float yAngle;
	}
	public bcVars permanentValues;
	public bcVars slowValues;
	public bcVars reverseValues;
   public bcVars finishValues;
	RCC_Camera thisBC;

	float topBikeSpeed;

	public float smoothSpeed = 10;

	// Use this for initialization
	void Start ()
	{
		thisBC = GetComponent<RCC_Camera>();
		
		// Bike_Manager picks currentBike in Awake, which runs before any Start, so it is set by
		// now.
		theBike = theBM.currentBike.GetComponent<RCC_CarControllerV3>();
      topBikeSpeed = theBike.maxspeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
      if(finishEffect)
      {
         return;
      }
	}

   public bool finishEffect;
}
