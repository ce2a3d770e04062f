/*
 * Eases the third-person camera's distance, height, tilt and yaw every frame toward a preset
 * framing chosen by the bike's motion. Start caches the RCC_Camera on this object and the current
 * bike from Bike_Manager, whose Awake has already chosen it. Setting finishEffect freezes the
 * framing where it is.
 */
using UnityEngine;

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
		
		theBike = theBM.currentBike.GetComponent<RCC_CarControllerV3>();
      // The bike's maxspeed is the speed at which the permanent framing is fully reached.
      topBikeSpeed = theBike.maxspeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
      if(finishEffect)
      {
         return;
      }

      // Reversing (negative gas) takes the reverse framing; going forward, the slow framing at a
      // standstill gives way to the permanent one at top speed.
      if(theBike.gasInput < 0)
      {
         EaseTo(reverseValues, Time.deltaTime * smoothSpeed);
      }
      else
      {
         // At speed 60 with a top speed of 120, speedPart is 0.5, which places the framing halfway
         // between slow and permanent; any speed above the top clamps to 1.
         float speedPart = Mathf.Clamp01(theBike.speed / topBikeSpeed);
         bcVars byspeed = new bcVars();
         byspeed.distance = Mathf.Lerp(slowValues.distance, permanentValues.distance, speedPart);
         byspeed.height = Mathf.Lerp(slowValues.height, permanentValues.height, speedPart);
         byspeed.Angle = Mathf.Lerp(slowValues.Angle, permanentValues.Angle, speedPart);
         byspeed.yAngle = Mathf.LerpAngle(slowValues.yAngle, permanentValues.yAngle, speedPart);
         EaseTo(byspeed, Time.deltaTime * smoothSpeed);
      }
	}

   /// <summary>
   /// Each call closes a fraction t of the remaining gap, giving exponential smoothing. With
   /// smoothSpeed 10 at 60 fps, t is about 0.17; a t of 1 or more snaps straight to the target
   /// because Mathf.Lerp clamps t. LerpAngle turns the yaw the short way around 360 degrees.
   /// </summary>
   public void EaseTo(bcVars values, float t)
   {
      thisBC.TPSDistance = Mathf.Lerp(thisBC.TPSDistance, values.distance, t);
      thisBC.TPSHeight = Mathf.Lerp(thisBC.TPSHeight, values.height, t);
      thisBC.TPSTiltAngle = Mathf.Lerp(thisBC.TPSTiltAngle, values.Angle, t);
      thisBC.TPSYawAngle = Mathf.LerpAngle(thisBC.TPSYawAngle, values.yAngle, t);
   }

   public bool finishEffect;
}
