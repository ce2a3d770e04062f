/*
 * Arms a level obstacle that springs when the player enters this trigger and puts it back when the
 * race is retried. challengeNumber selects the obstacle: 2 is a falling stone with smoke, 7 a
 * rolling stone, 9 a Volcano_Rock that gets shown, and -1 a window whose child rigidbodies are
 * knocked loose; any other value does nothing. OnEnable records the start poses, OnTriggerEnter
 * releases the obstacle, and ReinitializeObstacle, called from Complete_Level.Retry, restores the
 * recorded poses.
 */
using UnityEngine;

public class Custom_Trigger : MonoBehaviour
{

   [Tooltip("Use -1 for windows")]
   public int challengeNumber = 2;

   [Header("Challenge 2 Vars")]
	public Rigidbody fallingStone;
   public ParticleSystem rockSmoke;

   [Header("Challenge 7 Vars")]
   public Rigidbody rollingS;
   
   [Header("Window Vars")]
   public GameObject window;
   public Rigidbody[] allRB;
   bool movedOnce;

   public Volcano_Rock VolcanoRock;

   Vector3 startPos;
   Vector3 startRot;
   Vector3 rsStartPos;
   Vector3 vrStartPos;
   Vector3[] origPoss;
   Vector3[] origRots;

   /// <summary>
   /// Poses are captured on every enable, for example when Complete_Level activates the level
   /// holding this trigger.
   /// </summary>
   void OnEnable()
   {
      if (challengeNumber == 2)
      {
         startPos = fallingStone.transform.position;
         startRot = fallingStone.transform.eulerAngles;
      }
      else if (challengeNumber == 7)
      {
       
         rsStartPos = rollingS.transform.position;

      }
      else if (challengeNumber == 9)
      {
         vrStartPos = VolcanoRock.transform.position;
      }
      else if (challengeNumber == -1)
      {
         // The window's pieces are gathered here, which replaces any inspector contents of allRB.
         allRB = window.transform.GetComponentsInChildren<Rigidbody>();
         origPoss = new Vector3[allRB.Length];
         origRots = new Vector3[allRB.Length];
         for (int i = 0; i < allRB.Length; i++)
         {
            origPoss[i] = allRB[i].transform.position;
            origRots[i] = allRB[i].transform.eulerAngles;

         }
      }
   }

   public void ReinitializeObstacle()
   {
      if(challengeNumber == 2)
      {
         // While inactive the stone is moved back and made kinematic, so it hangs still until the
         // trigger releases it again.
         fallingStone.gameObject.SetActive(false);
         fallingStone.transform.position = startPos;
         fallingStone.transform.eulerAngles = startRot;
         fallingStone.isKinematic = true;
         fallingStone.gameObject.SetActive(true);
      }
      else if (challengeNumber == 7)
      {
        
         rollingS.gameObject.SetActive(false);
         rollingS.transform.position = rsStartPos;
         // The rolling stone's rotation resets to zero local angles, not to a recorded rotation.
         rollingS.transform.localEulerAngles = new Vector3(0, 0, 0);
         rollingS.isKinematic = true;
         rollingS.gameObject.SetActive(true);

      }	
      else if (challengeNumber == 9)
      {
         // The rock stays hidden until the trigger shows it again.
         VolcanoRock.gameObject.SetActive(false);         
         VolcanoRock.transform.position=vrStartPos;
      }
      else if (challengeNumber == -1)
      {
         // A window that was never hit is left as is; movedOnce is never cleared, so later retries
         // reset it every time.
         if (movedOnce)
         {

            // i walks origPoss and origRots in step with allRB, in the order the pieces were
            // captured.
            int i = 0;
            foreach (Rigidbody r1 in allRB)
            {
               r1.gameObject.SetActive(false);
               r1.transform.position = origPoss[i];
               r1.transform.eulerAngles = origRots[i];

               r1.isKinematic = true;
               r1.gameObject.SetActive(true);
               i++;
            }
         }
      }

   }

	void OnTriggerEnter(Collider col)
	{
		if(col.tag =="Player")
		{
            if (challengeNumber == 2)
            {
                fallingStone.isKinematic = false;
                rockSmoke.Emit(100);
            }
            else if (challengeNumber == 7)
            {
                rollingS.isKinematic = false;
            }
            else if (challengeNumber == 9)
            {
                VolcanoRock.gameObject.SetActive(true);
            }
            else if (challengeNumber == -1)
            {
               movedOnce = true;
               foreach (Rigidbody r in allRB)
               {
                  r.isKinematic = false;
                  // Each piece gets an impulse along the entering collider's forward axis, scaled
                  // by the speed of the RCC_CarControllerV3 on the first child of that collider's
                  // root; at speed 40 the impulse is 40.
                  float speed = col.transform.root.GetChild(0).GetComponent<RCC_CarControllerV3>().speed;
                  r.AddForce(col.transform.forward * speed, ForceMode.Impulse);
               }
            }
        }
    }
	
}
