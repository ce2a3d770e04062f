/*
 * On start, sets colMat's color to a random opaque RGB color when randomizeColor is on, otherwise
 * to mainColor.
 */
using UnityEngine;

public class AI_Color_Picker : MonoBehaviour
{
    public bool randomizeColor;

    public Material colMat;
    public Color mainColor = Color.white;

    void Start()
    {
        if (randomizeColor)
        {
            Color tempCol = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            colMat.color = tempCol;
        }
        else
        {
            colMat.color = mainColor;
        }
    }
}
