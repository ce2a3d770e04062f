/*
 * Moves a highlight along allArrows. Every timeGlow seconds the index advances and wraps to 0
 * after the last entry. Each frame, every renderer gets normalMat before the current one gets
 * glowingMat.
 */
using UnityEngine;

public class Arrow_Manager : MonoBehaviour
{
    public Renderer[] allArrows;

    int currentArrow = 0;

    public float timeGlow = 1;
    float tempTimer;

    Renderer glowArrow;

    public Material glowingMat;
    public Material normalMat;


    void Start()
    {
        tempTimer = timeGlow;
    }

    void Update()
    {
        if(tempTimer > 0)
        {
            tempTimer -= Time.deltaTime;
        }

        if(tempTimer <= 0)
        {
            //changeArrow

            if(currentArrow == allArrows.Length - 1)
            {
                currentArrow = 0;
            }
            else
            {
                currentArrow++;
            }

            tempTimer = timeGlow;
        }

        //control

        glowArrow = allArrows[currentArrow];


        // Resetting every renderer clears the glow from the arrow lit in the previous step.
        foreach (Renderer tempRend in allArrows)
        {
            tempRend.material = normalMat;
        }

        glowArrow.material = glowingMat;
    }
}
