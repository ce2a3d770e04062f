/*
 * Switches a follow camera on or off as the player passes this trigger. A hooking trigger shows
 * the camera and allows zoom, but only if the bike arrives at minReachSpeed or faster; a
 * non-hooking trigger resets the zoom and hides the camera. The camera starts hidden.
 */
using UnityEngine;

public class calculateSpeed : MonoBehaviour
{
   public Camera followCam;
   public float minReachSpeed;

  [Tooltip("Hooking cam will start recording , whereas non hooking will stop it")]
   public bool hooking = true;
   void Start()
   {
      followCam.gameObject.SetActive(false);
   }

   void OnTriggerEnter(Collider col)
   {
      if(col.tag =="Player")
      {
         // GetComponent also finds components on an inactive object, so this works while the
         // camera is still hidden.
         followCam theFC = followCam.GetComponent<followCam>();
         if(hooking)
         {
            // Only a bike that arrives fast enough is filmed.
            if(col.GetComponent<RCC_CarControllerV3>().speed >= minReachSpeed)
            {
               followCam.gameObject.SetActive(true);
               theFC.cameraBeingDisplayed = true;
               theFC.allowZoom = true;
            }
         }
         else
         {
            theFC.cameraBeingDisplayed = false;
            theFC.ResetZoom();
            followCam.gameObject.SetActive(false);
         }
      }
   }
}
