/*
 * Holds a button's value in input, ramping it toward full while pressed and back toward zero when
 * released at sensitivity units per second, clamped to 0 to 1 for direction 1 and -1 to 0 for any
 * other direction. Example: sensitivity 3 goes from 0 to 1 in a third of a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    
    public float input;
    bool pressing;

    public float sensitivity = 3.0f;

    [Range(-1.0f, 1.0f)]
    public int direction = 1;

    public void OnPointerDown(PointerEventData eventData)
    {
        
            pressing = true;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        

            pressing = false;

    }

    void Update()
    {
        


        if (pressing)
        {

            input += Time.deltaTime * sensitivity * direction;

        }
        else
        {

            input -= Time.deltaTime * sensitivity * direction;

        }

        // Clamping runs after each step, so a release settles input at exactly 0 rather than past
        // it.
        if (direction == 1)
        {

            if (input < 0.0f)
            {

                input = 0.0f;

            }
            if (input > 1.0f)
            {

                input = 1.0f;

            }


        }
        else
        {

            if (input > 0.0f)
            {

                input = 0.0f;

            }
            if (input < -1.0f)
            {

                input = -1.0f;

            }


        }




    }
}
