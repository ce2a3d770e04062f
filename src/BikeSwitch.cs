/*
 * Hands control to one bike at a time: the bike at the given position in Bikes becomes the
 * camera's target and controllable, and every other bike loses control.
 */
using UnityEngine;

public class BikeSwitch : MonoBehaviour
{
    public Transform[] Bikes;
	public Transform MyCamera;

    public void CurrentBikeActive(int current)
    {
        int index = 0;
        foreach (Transform elem in Bikes)
        {
            // An out-of-range value leaves every bike uncontrollable and the camera unchanged.
            if (current == index)
            {
                MyCamera.GetComponent<RCC_Camera>().SetTarget(elem.gameObject);
                elem.GetComponent<RCC_CarControllerV3>().canControl = true;
            }
            else
                elem.GetComponent<RCC_CarControllerV3>().canControl = false;
            index++;
        }
    }
}
