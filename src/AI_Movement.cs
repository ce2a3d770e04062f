using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_Movement : MonoBehaviour {

	RCC_CarControllerV3 myBC;
	[Tooltip("The path we created for Ai!")]
	public AI_Path myPath;
	public int currentIndex;
	[Tooltip("Read only!")]
	public Transform curTarget;
	private float maxAllowedSpeed;

    [Tooltip ("When AI falls this far from current target , it resets")]
    public float fallDistance;

    [Tooltip("When AI waits this long at current target , it resets")]
	public float waitTime;
	private float timer;



	[Range(1, 3)]
	public int Skill = 1;
	public float nodeFollowDistance = 0.1f;
	public float maxLeavableDist = 10f; //The maximum distance of the AI from the node after which  reinitialize of AI will take place.
	public float speed = 0.1f;

	[Range(1f,2f)]
	[Header("The speed to which bike must reach when passing a decrease speed point")]
	private float originalBikeMaxSpeed;
	private bool forcedDecrease = false;
	[SerializeField]
	private bool forcedIncrease = false;
	[Space(-12f, order = 2)]
	[Header("from a custom start point " , order = 3)]
	[Header("Enter if you want to start" , order = 1)]
	public int startIndex = 0; // Waypoint to start the AI from
	[Header("to a custom end point" , order = 4)]
	public int endIndex = 0; // Waypoint to end the AI at.
	public bool completedRace = false;

	public bool useSpeedUp = true;
	public bool useSpeedDown = true;

	public bool startRacing = true;
	private AI_Bike_Settings abs;
	public float turnMag = 1.5f;

	public bool enablePositionLogging = false;
	private int lastCurrentIndex;
    #region Standard Unity Functions
    void Start () 
	{
    }
	
	// Update is called once per frame
	void Update () 
	{
	}
	#endregion
    #region AI Resetting
	//Resetting Logic
	//Resetting Position if falling 
    private bool requireReseting()
	{
     // If its falling a lot
       if(Mathf.Abs(transform.position.y - curTarget.position.y) >= fallDistance)
       {
       	// Only the height difference to curTarget counts; horizontal distance never triggers a
       	// reset.
       	return true;
       }

       return false;
	}



    //Resetting position
    //This happens cause sometimes AI falls or stucks at a point
    //Or it goes too much off the track
    private void ResetPosition()
     {
      Debug.Log("We resetted AI coz it was stuck at a point too long!");
      
       // A second reset at the same index skips ahead one node, so the bike is not respawned at
       // one spot forever.
       if (lastCurrentIndex != currentIndex)
       {
       		lastCurrentIndex = currentIndex;

       }

      else if(lastCurrentIndex == currentIndex)
      {
      	Debug.Log("Had to increase the current index coz AI was getting spawned again and again at the same point");
      		currentIndex++;
      }

       

        //Resetting its position

        gameObject.SetActive(false);

        // Spawns one unit above the previous node facing the current one; currentIndex must be at
        // least 1 and inside nodes.
        transform.position = myPath.nodes[currentIndex - 1].position + new Vector3(0f, 1f, 0);
        transform.LookAt(myPath.nodes[currentIndex].position);

        speed = 1;

     	gameObject.SetActive(true);
        // The wait timer is refilled only if it has run out.
        if (timer <= 0f)
        {
            timer = waitTime;
        }
     }


    #endregion 

    #region Manage Speed Functions
	//removeing speed up-slow down effect
	IEnumerator RemoveNodeDecreaseEffect(float brakeTime)
	{
		// Ends the forced slowdown after brakeTime seconds.
		yield return new WaitForSeconds(brakeTime);
		forcedDecrease = false;

	}

	//removing speed increase effect

	IEnumerator RemoveNodeIncreaseEffect(float boostTime)
	{

		// Ends the forced boost after boostTime seconds.
		yield return new WaitForSeconds(boostTime);

		forcedIncrease = false;


	}

	//manage speed
	private void ManageSpeed()
	{
	}


	#endregion 
    #region Reinitialization

		//This is used when a split path is used.
		//The AI gets reset again for the second path.
		public void ReInitializeAI()
		{
			// Moved back to startIndex while inactive, with accel zeroed and startRacing cleared
			// before reactivation.
			gameObject.SetActive(false);
			currentIndex = startIndex;
			transform.position = myPath.nodes[startIndex].position + new Vector3(0f , 1f , 0f);
			// Needs a node after startIndex to face.
			transform.LookAt(myPath.nodes[startIndex+1]);
			currentIndex = startIndex;
			startRacing = false;
			forcedIncrease = false;
			completedRace = false;
			GetComponent<BikeControl>().accel = 0f;
			timer = waitTime;
			gameObject.SetActive(true);
		}
    #endregion 

}
