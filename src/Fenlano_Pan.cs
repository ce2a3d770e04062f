/*
 * Turns pointer drags on this UI element into per-frame pan deltas that a camera reads. xInput and
 * yInput carry the raw delta only while the drag moves; xVal and yVal carry the same delta but,
 * after release, decay toward zero at the gravity rate so a pan glides out.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Fenlano_Pan : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {

    public float xVal;
    public float yVal;
    public float gravity = 1.0f;

    [HideInInspector]
    public float xInput;
    [HideInInspector]
    public float yInput;

    bool resettingVals;
    bool dragged;

    Vector2 initialPos = Vector2.zero;
    Vector2 finalPos = Vector2.zero;

    public void OnBeginDrag(PointerEventData ped)
    {

        // Deltas are measured from this point, and OnDrag moves it forward after every step.
        initialPos = Input.mousePosition;
        // A new drag ends the glide-out of the last one.
        resettingVals = false;

    }

    public void OnDrag(PointerEventData ped)
    {

        finalPos = Input.mousePosition;

        // Delta since the previous OnDrag, not since the drag began: pointer at x 200 then 215
        // gives xVal 15.
        xVal = finalPos.x - initialPos.x;
        yVal = finalPos.y - initialPos.y;

        xInput = xVal;
        yInput = yVal;

        initialPos = Input.mousePosition;
        dragged = true;

    }

    public void OnEndDrag(PointerEventData ped)
    {

        initialPos = Vector2.zero;
        finalPos = Vector2.zero;

        xInput = 0.0f;
        yInput = 0.0f;

        // Raw inputs stop at once, while xVal and yVal glide out.
        ResetVals();

    }


    public void ResetVals()
    {

        resettingVals = true;

    }

    void Update () {
	
        // OnDrag comes only on frames where the pointer moves, so a pointer held still pans no
        // further.
        if (!dragged && !resettingVals)
        {
            xVal = 0.0f;
            yVal = 0.0f;
            xInput = 0.0f;
            yInput = 0.0f;
        }
        dragged = false;

        if(resettingVals)
        {
            if(xVal == 0.0f && yVal == 0.0f)
            {

                resettingVals = false;

            }
            else
            {

                // Each frame removes Time.deltaTime × gravity of what remains; the glide ends only
                // once both reach exactly zero.
                xVal = Mathf.Lerp(xVal, 0.0f, Time.deltaTime * gravity);
                yVal = Mathf.Lerp(yVal, 0.0f, Time.deltaTime * gravity);

            }
        }

    }
}
