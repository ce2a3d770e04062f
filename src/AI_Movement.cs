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
		myBC = GetComponent<RCC_CarControllerV3>();
		abs = FindObjectOfType<AI_Bike_Settings>();

		// Skill 1..3 picks the difficulty entry: its wait time, node follow distance and top speed.
		AI_Bike_Settings.difficultyVariables difficulty = abs.difficultyLevels[Skill - 1];
		waitTime = difficulty.waitTime;
		nodeFollowDistance = difficulty.nodeFollowDistance;
		myBC.maxspeed *= difficulty.maxSpeedMultiplier;
		originalBikeMaxSpeed = myBC.maxspeed;
		maxAllowedSpeed = originalBikeMaxSpeed;

		currentIndex = startIndex;
		curTarget = myPath.nodes[currentIndex];
		timer = waitTime;
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (!startRacing || completedRace)
		{
			return;
		}

		// ReInitializeAI and ResetPosition move only currentIndex, so the target follows it.
		curTarget = myPath.nodes[currentIndex];

		// Within nodeFollowDistance of its target the AI heads for the next node, slowed down or
		// boosted for breakTime if the node it reached says so.
		if (Vector3.Distance(transform.position, curTarget.position) <= nodeFollowDistance)
		{
			Node_Speed_Info speedInfo = curTarget.GetComponent<Node_Speed_Info>();
			if (speedInfo != null)
			{
				if (speedInfo.operation == Node_Speed_Info.typeOfSpeed.Decrease && useSpeedDown)
				{
					forcedDecrease = true;
					StartCoroutine(RemoveNodeDecreaseEffect(speedInfo.breakTime));
				}
				else if (speedInfo.operation == Node_Speed_Info.typeOfSpeed.Increase && useSpeedUp)
				{
					forcedIncrease = true;
					StartCoroutine(RemoveNodeIncreaseEffect(speedInfo.breakTime));
				}
			}

			if (enablePositionLogging)
			{
				Debug.Log(name + " reached node " + currentIndex + " at " + transform.position);
			}

			currentIndex++;
			timer = waitTime;

			// Past the end node (when one is set) or the last node the race is over and the bike stops.
			if (currentIndex >= myPath.nodes.Count || (endIndex > 0 && currentIndex > endIndex))
			{
				completedRace = true;
				myBC.gasInput = 0f;
				myBC.steerInput = 0f;
				myBC.brakeInput = 1f;
				return;
			}

			curTarget = myPath.nodes[currentIndex];
		}

		// The timer is refilled at each node, so running out means no headway for waitTime.
		timer -= Time.deltaTime;
		if (requireReseting() || Vector3.Distance(transform.position, curTarget.position) > maxLeavableDist || timer <= 0f)
		{
			ResetPosition();
			curTarget = myPath.nodes[currentIndex];
		}

		// The target's angle off the bike's forward, -180..180 mapped to -1..1, scaled by turnMag.
		Vector3 relative = transform.InverseTransformPoint(curTarget.position);
		myBC.steerInput = Mathf.Clamp(Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg / 180f * turnMag, -1f, 1f);
		myBC.gasInput = 1f;
		myBC.brakeInput = 0f;

		ManageSpeed();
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
      		currentIndex = Mathf.Min(currentIndex + 1, myPath.nodes.Count - 1);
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
		// The harder the steer, the lower the band of the original top speed allowed.
		float steer = Mathf.Abs(myBC.steerInput);
		if (steer < 0.2f)
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_Less_2;
		}
		else if (steer < 0.4f)
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_Less_4;
		}
		else if (steer < 0.6f)
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_Less_6;
		}
		else if (steer < 0.8f)
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_Less_8;
		}
		else if (steer < 1f)
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_Less_10;
		}
		else
		{
			maxAllowedSpeed = originalBikeMaxSpeed * abs.Steer_More_10;
		}

		// A slow-down node halves the allowed top speed and a speed-up node raises it by half.
		if (forcedDecrease)
		{
			maxAllowedSpeed *= 0.5f;
		}
		if (forcedIncrease)
		{
			maxAllowedSpeed *= 1.5f;
		}

		myBC.maxspeed = maxAllowedSpeed;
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
			forcedDecrease = false;
			completedRace = false;
			GetComponent<BikeControl>().accel = 0f;
			timer = waitTime;
			gameObject.SetActive(true);
		}
    #endregion 

}
