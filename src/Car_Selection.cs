/*
 * Keeps one car from allCars under player control, points the SmoothFollow camera at it and makes
 * it the RCC scene manager's active player vehicle. Start does this for the first car, and
 * ChangeCar moves on to the next car.
 */
using UnityEngine;

public class Car_Selection : MonoBehaviour {
    public RCC_CarControllerV3[] allCars;

    private int selectedCar = 0;

    public UnityStandardAssets.Utility.SmoothFollow theSF;

    public RCC_SceneManager theRCSM;

    // Use this for initialization
    void Start () {

        foreach (RCC_CarControllerV3 theCar in allCars)

        {
            theCar.SetCanControl(false);
        }

        allCars[selectedCar].SetCanControl(true);


        theSF.target = (allCars[selectedCar]).transform;

        theRCSM.activePlayerVehicle = allCars[selectedCar];
        
    }

    public void ChangeCar()
    {
        // Wraps around at the end: with three cars, index 2 goes back to 0.
        if (selectedCar < (allCars.Length - 1))
        {
            selectedCar = selectedCar + 1;
        }
        else
        {
            selectedCar = 0;
        }

        // Every car is disabled first so that only the newly selected car takes input.
        foreach(RCC_CarControllerV3 theCar in allCars)

        {
            theCar.SetCanControl(false);
        }

        allCars[selectedCar].SetCanControl(true);


        theSF.target = (allCars[selectedCar]).transform;


        theRCSM.activePlayerVehicle = allCars[selectedCar];
        

    }


}
