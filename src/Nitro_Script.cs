/*
 * Bobs a nitro pickup between 0 and 0.5 units above its start; when a collider with
 * RCC_CarControllerV3 enters, it enables that car's useNOS and hides the pickup.
 */
using UnityEngine;
using DG.Tweening;

public class Nitro_Script : MonoBehaviour 
{
    Vector3 initPos;

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<RCC_CarControllerV3>() != null)
        {
            col.GetComponent<RCC_CarControllerV3>().useNOS = true;
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () 
	{
        initPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
        float yval = 0;
        yval = Mathf.PingPong(Time.time, 0.5f);

        transform.position = initPos + new Vector3(0.0f, yval, 0.0f);
	}
}
