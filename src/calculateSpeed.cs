using UnityEngine;

public class calculateSpeed : MonoBehaviour
{
   public Camera followCam;
   public float minReachSpeed;

  [Tooltip("Hooking cam will start recording , whereas non hooking will stop it")]
   public bool hooking = true;
   void Start()
   {
      // The follow camera starts hidden.
      followCam.gameObject.SetActive(false);
   }

   void OnTriggerEnter(Collider col)
   {
      if(col.tag =="Player")
      {
      }
   }
}
