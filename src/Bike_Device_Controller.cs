/*
 * Turns a held UI press into a ramped axis value. While pressed, input moves toward direction at
 * sensitivity units per second, and after release it moves back. It is clamped to 0..1 when
 * direction is 1, otherwise to -1..0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Bike_Device_Controller : MonoBehaviour , IPointerDownHandler , IPointerUpHandler
{
	public float input;
	public float sensitivity = 3;

	bool pressing;

	[Range(-1,1)]public int direction = 1;
	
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
		if(pressing)
		{
			// With sensitivity 3, a held press takes about a third of a second to go from 0 to
			// full.
			input += Time.deltaTime*sensitivity*direction;
		}
		else
		{
			input -= Time.deltaTime*sensitivity*direction;
		}
		
		if(direction==1)
		{

			if(input<0)
			{
				input =0;
			}
			
			if(input>1)
			{
				input = 1;
			}
		}
		else
		{
			if(input>0)
			{
				input =0;
			}
			
			if(input<-1)
			{
				input = -1;
			}
		}
	}

	/// <summary>
	/// Clears both the press flag and the value, so the axis restarts from 0.
	/// </summary>
	public void InitializeInput ()
	{
		pressing = false;
		input = 0;
	}
}
