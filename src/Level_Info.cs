/*
 * Holds references to one level button's UI parts and its lock flag, which Level_Manager rewrites
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level_Info : MonoBehaviour
{
    public Image buttonImage;
    public Text lvlHeading;
    public Text lvlNumber;
    public Image lockIMG;

    public Image star1;
    public Image star2;
    public Image star3;

    public bool isLocked=true;
}
