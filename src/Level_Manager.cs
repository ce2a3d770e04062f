/*
 * Drives a level-select carousel for three game modes. Each frame, Update reads the saved progress
 * for the current mode, slides and scales up to seven level buttons around currentLevel, locks
 * those past the progress count and hides the rest. Drags wider than a sixth of the screen step
 * currentLevel through NextLevel and PrevLevel, with a cooldown between steps. The Apply methods
 * switch mode, set totalLevels for it and paint star sprites from saved scores. Update then bounds
 * the carousel by that count. ChooseLevel saves the pick and, unless ads are off, shows a prompt
 * whose Yes or No loads the mode's scene through Menu_Button_Manager on the same object.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using FENLANO;

public class Level_Manager : MonoBehaviour
{

    public Text headingText;

    public GameObject levelsScreen;
    public GameObject loadingObj;
    public GameObject earnfreeObj;


    /// <summary>
    /// Each mode has its own progress key ("LE_Im", "LE_Ch", "LE_Ra"), star key prefix and loader
    /// in LoadCurrentMode.
    /// </summary>
    public enum typesOfModes
    {
        Impossible,
        Challenge,
        Racing
    }

    public typesOfModes curMode;

    public Transform contents;
    /// <summary>
    /// Extra horizontal distance beyond the outermost side slots at which the quarter-size buttons
    /// three steps away sit.
    /// </summary>
    public float xMov;
    /// <summary>
    /// Index into allLevels of the centred button. NextLevel and PrevLevel keep it between 0 and
    /// totalLevels - 1.
    /// </summary>
    public int currentLevel;

    /// <summary>
    /// Starts as allLevels.Length and is replaced by the per-mode count in the Apply methods. It
    /// bounds navigation and the right-hand slots in Update.
    /// </summary>
    private int totalLevels;

    public Level_Info[] allLevels;

    public float scrollSpeed = 10;

    /// <summary>
    /// Local x targets of the slots: A1 is the centre, A2 and A3 are one and two steps right, and
    /// Z1 and Z2 are one and two steps left.
    /// </summary>
    public float buttonA1_Xpos;
    public float buttonA2_Xpos;
    public float buttonA3_Xpos;
    public float buttonZ1_Xpos;
    public float buttonZ2_Xpos;

    /// <summary>
    /// Tints for the centre button, its direct neighbours and the buttons two steps away.
    /// </summary>
    public Color primeColor;
    public Color secColor;
    public Color lastColor;

    /// <summary>
    /// Every slot shares this local y, so buttons only slide sideways.
    /// </summary>
    public float allY;

    /// <summary>
    /// The drag anchor is set on press and moved to the pointer after each accepted swipe, so one
    /// long drag can step several levels.
    /// </summary>
    float initMousePosX;
    float finalMousePosX;
    bool allowSwiping = false;

    /// <summary>
    /// This flag is false during the cooldown after a swipe. It is re-armed when readyTimer reaches
    /// zero or the pointer is released.
    /// </summary>
    bool readyForSwipe = true;

    float readyTimer;

    public float minSwipeTimeGap = 1;

    float minSwipeDistance;


    public Image levelsBG;

    public Color normal;
    public Color pressed;

    [Header("Level UI")]
    public Sprite StarFillImage;
    public Sprite StarUnFillImage;

    public In_App_Purchase_Manager theIAPManager;
    public In_App_Purchase_Manager iapObj;

    /// <summary>
    /// Update and the Apply methods index allLevels up to these counts, so allLevels needs at least
    /// as many entries as the mode in use.
    /// </summary>
    public int totalLevelsInImpossible=20;
    public int totalLevelsInChallenge=10;
    public int totalLevelsInRacing = 10;
    // Start is called before the first frame update
    void Start()
    {
        totalLevels = allLevels.Length;
        // The threshold is in pixels. For example, a 1080-pixel-wide screen gives 180.
        minSwipeDistance = Screen.width / 6f;

        // The carousel stays hidden until ShowLevels(true).
        levelsScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

         // This is the highest open level index for the mode. PlayerPrefs returns 0 for a missing
         // key, so with no saved progress only level 0 is open.
         int completedLevels = 0;

        if(curMode == typesOfModes.Challenge)
        {
            completedLevels = PlayerPrefs.GetInt("LE_Ch");       
        }
        else if(curMode == typesOfModes.Impossible)
        {
            completedLevels = PlayerPrefs.GetInt("LE_Im");          
        }
        else if(curMode == typesOfModes.Racing)
        {
            completedLevels = PlayerPrefs.GetInt("LE_Ra");  
        }




            //Main level //prime
            Transform primeLevel = allLevels[currentLevel].transform;
            // The centre slot is full size and slides toward buttonA1_Xpos. Lerp with scrollSpeed
            // * deltaTime closes a fraction of the remaining gap each frame; for example, 10 *
            // 0.016 covers 16%. Once the product reaches 1, the button snaps into place.
            primeLevel.gameObject.SetActive(true);
            primeLevel.localScale = new Vector2(1, 1);
            primeLevel.localPosition = Vector2.Lerp(primeLevel.localPosition, new Vector2(buttonA1_Xpos, allY), scrollSpeed * Time.deltaTime);

            Level_Info primeInfo = allLevels[currentLevel];
            primeInfo.buttonImage.color = primeColor;

            // A level is locked when its index is above the completed count. With completedLevels
            // 2, indices 0 to 2 are open and 3 is locked. The same rule repeats for each neighbour
            // slot.
            if (currentLevel > completedLevels)
            {
                primeInfo.isLocked = true;
            }
            else
            {
                primeInfo.isLocked = false;
            }

            primeInfo.lockIMG.gameObject.SetActive(primeInfo.isLocked);

            //others

            //allLevels

            for (int i = 0; i < allLevels.Length; i++)
            {
                // Every button is disabled first and only the centre one is re-enabled when
                // unlocked, so only an unlocked centre button responds to taps.
                allLevels[i].GetComponent<Button>().interactable = false;
            }

            if (!primeInfo.isLocked)
            {
                allLevels[currentLevel].GetComponent<Button>().interactable = true;
            }




            //prev
            if (currentLevel >= 1)
            {

            // The left neighbour shrinks toward three-quarter size at buttonZ1_Xpos. The guard
            // keeps index currentLevel - 1 at 0 or above.
            Transform secLevel = allLevels[currentLevel - 1].transform;
            secLevel.gameObject.SetActive(true);
            secLevel.localScale = Vector2.Lerp(secLevel.localScale, new Vector3(0.75f, 0.75f), Time.deltaTime * scrollSpeed);
            secLevel.localPosition = Vector2.Lerp(secLevel.localPosition, new Vector2(buttonZ1_Xpos, allY), scrollSpeed * Time.deltaTime);
            Level_Info secInfo = allLevels[currentLevel - 1];
            secInfo.buttonImage.color = secColor;

            if (currentLevel - 1 > completedLevels)
            {
                secInfo.isLocked = true;
            }
            else
            {
                secInfo.isLocked = false;
            }
            secInfo.lockIMG.gameObject.SetActive(secInfo.isLocked);

            }



            //next
            if (totalLevels - currentLevel > 1)
            {

                // The test means index currentLevel + 1 exists. With 10 levels and currentLevel 8,
                // level 9 is shown; with currentLevel 9, nothing is shown.
                Transform secLevel = allLevels[currentLevel + 1].transform;
                secLevel.gameObject.SetActive(true);
                secLevel.localScale = Vector2.Lerp(secLevel.localScale, new Vector3(0.75f, 0.75f), Time.deltaTime * scrollSpeed);
                secLevel.localPosition = Vector2.Lerp(secLevel.localPosition, new Vector2(buttonA2_Xpos, allY), scrollSpeed * Time.deltaTime);
                Level_Info secInfo = allLevels[currentLevel + 1];
                secInfo.buttonImage.color = secColor;
                if(currentLevel + 1 > completedLevels)
                {
                    secInfo.isLocked = true;
                }
                else
                {
                    secInfo.isLocked = false;
                }
                secInfo.lockIMG.gameObject.SetActive(secInfo.isLocked);
            }

           

            //prev prev
            if (currentLevel >= 2)
            {

                // The button two steps left goes to half size at buttonZ2_Xpos; its mirror on the
                // right uses buttonA3_Xpos.
                Transform lastLevel = allLevels[currentLevel - 2].transform;
                lastLevel.gameObject.SetActive(true);
                lastLevel.localScale = Vector2.Lerp(lastLevel.localScale, new Vector3(0.5f, 0.5f), Time.deltaTime * scrollSpeed);
                lastLevel.localPosition = Vector2.Lerp(lastLevel.localPosition, new Vector2(buttonZ2_Xpos, allY), scrollSpeed * Time.deltaTime);
                Level_Info lastInfo = allLevels[currentLevel - 2];
                lastInfo.buttonImage.color = lastColor;

                if (currentLevel - 2 > completedLevels)
                {
                    lastInfo.isLocked = true;
                }
                else
                {
                    lastInfo.isLocked = false;
                }

                lastInfo.lockIMG.gameObject.SetActive(lastInfo.isLocked);

            }



            //next next
            if (totalLevels - currentLevel > 2)
            {

                Transform lastLevel = allLevels[currentLevel + 2].transform;
                lastLevel.gameObject.SetActive(true);
                lastLevel.localScale = Vector2.Lerp(lastLevel.localScale, new Vector3(0.5f, 0.5f), Time.deltaTime * scrollSpeed);
                lastLevel.localPosition = Vector2.Lerp(lastLevel.localPosition, new Vector2(buttonA3_Xpos, allY), scrollSpeed * Time.deltaTime);
                Level_Info lastInfo = allLevels[currentLevel + 2];
                lastInfo.buttonImage.color = lastColor;
                if (currentLevel + 2 > completedLevels)
                {
                    lastInfo.isLocked = true;
                }
                else
                {
                    lastInfo.isLocked = false;
                }
                lastInfo.lockIMG.gameObject.SetActive(lastInfo.isLocked);
            }



            //far left
            if (currentLevel >= 3)
            {

                // Quarter-size buttons three steps away sit xMov beyond the outer slots. Their
                // colour and lock icon are not updated here.
                Transform lastLevel = allLevels[currentLevel - 3].transform;
                lastLevel.gameObject.SetActive(true);
                lastLevel.localScale = Vector2.Lerp(lastLevel.localScale, new Vector3(0.25f, 0.25f), Time.deltaTime * scrollSpeed);
                lastLevel.localPosition = Vector2.Lerp(lastLevel.localPosition, new Vector2(buttonZ2_Xpos - xMov, allY), scrollSpeed * Time.deltaTime);
            }

            //far right
            if (totalLevels - currentLevel > 3)
            {

                Transform lastLevel = allLevels[currentLevel + 3].transform;
                lastLevel.gameObject.SetActive(true);
                lastLevel.localScale = Vector2.Lerp(lastLevel.localScale, new Vector3(0.25f, 0.25f), Time.deltaTime * scrollSpeed);
                lastLevel.localPosition = Vector2.Lerp(lastLevel.localPosition, new Vector2(buttonA3_Xpos + xMov, allY), scrollSpeed * Time.deltaTime);
            }




            //disable starting others


            //left
            if (currentLevel >= 4)
            {
                // Every level four or more steps left is hidden. The array holds indices
                // currentLevel - 4 down to 0, which is currentLevel - 3 entries; for example,
                // currentLevel 6 hides 2, 1 and 0.
                GameObject[] lastlen = new GameObject[currentLevel - 3];
                int counter = 0;
                for (int i = currentLevel - 4; i >= 0; i--)
                {

                    lastlen[counter] = allLevels[i].gameObject;
                    counter++;
                }

                foreach (GameObject g in lastlen)
                {
                    g.SetActive(false);
                }
            }


            //right
            if (totalLevels - currentLevel > 4)
            {


                // The array is one slot larger than the levels copied in. For example, with 10
                // levels and currentLevel 3 it holds 4 slots but only 7, 8 and 9, so the last slot
                // stays null and the null check below skips it.
                GameObject[] lastlen = new GameObject[totalLevels - currentLevel - 3];
                int counter1 = 0;
                for (int i = currentLevel + 4; i < totalLevels; i++)
                {
                    lastlen[counter1] = allLevels[i].gameObject;
                    counter1++;
                }

                foreach (GameObject g in lastlen)
                {
                    if (g != null)
                        g.SetActive(false);
                }
            }

        




        // Swipe input and the background tint are handled only while ShowLevels has enabled them.
        if (allowSwiping)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Setting both ends equal on press makes the first held frame a zero-length drag.
                initMousePosX = Input.mousePosition.x;

                finalMousePosX = initMousePosX;
            }

            if (Input.GetMouseButton(0)&&readyForSwipe)
            {
                finalMousePosX = Input.mousePosition.x;

                float diff = finalMousePosX - initMousePosX;

                // Dragging right past the threshold goes to the previous level and dragging left
                // goes to the next, so the row follows the finger. After a step, the anchor moves
                // to the current point and readyTimer blocks further steps for minSwipeTimeGap
                // seconds.
                if (diff > minSwipeDistance)
                {
                    PrevLevel();
                    initMousePosX = finalMousePosX;
                    readyForSwipe = false;
                    readyTimer = minSwipeTimeGap;
                }
                else if (diff < -minSwipeDistance)
                {
                    NextLevel();
                    initMousePosX = finalMousePosX;
                    readyForSwipe = false;
                    readyTimer = minSwipeTimeGap;
                }

             
            }

             if (Input.GetMouseButton(0))
                {
                    // The background fades toward the pressed tint while held and back to normal
                    // otherwise, covering 10 * deltaTime of the gap per frame.
                    levelsBG.color = Color.Lerp(levelsBG.color,pressed,Time.deltaTime*10);
                }
                else
                {
                    levelsBG.color = Color.Lerp(levelsBG.color,normal,Time.deltaTime*10);
                }

              // Releasing ends any cooldown at once, so the next drag can swipe immediately.
              if (Input.GetMouseButtonUp(0))
                {
                    readyForSwipe = true;
                    readyTimer = 0;
                }

            // This counts the cooldown down, clamps it at zero and re-arms swiping once it is
            // zero. While readyTimer stays 0, swiping is re-armed every frame.
            if(readyTimer>0)
            {
                readyTimer-=Time.deltaTime;

            }

            if(readyTimer<=0)
            {
                    readyTimer = 0;
            }

            if(readyTimer==0)
            {
                readyForSwipe=true;
            }


        }
    
    

        

    }



    /// <summary>
    /// Stops at the last index, so swiping past the end does nothing.
    /// </summary>
    public void NextLevel()
    {
        if (currentLevel < totalLevels - 1)
        {
            currentLevel++;
        }
    }

    /// <summary>
    /// Stops at index 0.
    /// </summary>
    public void PrevLevel()
    {
        if (currentLevel > 0)
        {
            currentLevel--;
        }
    }


    /// <summary>
    /// Stores the chosen index in the shared settings object and under "currentlevel" before any
    /// load. An "ADS_OFF" value below 1, including a missing key, opens earnfreeObj and leaves
    /// loading to Yes or No; otherwise the mode's scene loads right away.
    /// </summary>
    public void ChooseLevel(int i)
    {
        ILDS.myInstance.settings.levelChosen = i;

        PlayerPrefs.SetInt("currentlevel",i);

        if(PlayerPrefs.GetInt("ADS_OFF")<1)
        {
            earnfreeObj.SetActive(true);
        }
        else
        {
            LoadCurrentMode();
        }
    }


    

    /// <summary>
    /// Both prompt answers load the scene of the current mode, as ChooseLevel does without the prompt.
    /// </summary>
    public void Yes()
    {
        LoadCurrentMode();
    }

    /// <summary>
    /// Hides the prompt before loading; Yes leaves it as it is.
    /// </summary>
    public void No()
    {
        earnfreeObj.SetActive(false);
        LoadCurrentMode();
    }

    /// <summary>
    /// Picks the Menu_Button_Manager loader matching curMode from this same GameObject, then shows
    /// the loading overlay.
    /// </summary>
    void LoadCurrentMode()
    {
        if (curMode == typesOfModes.Challenge)
        {
            GetComponent<Menu_Button_Manager>().LoadChallenge();
        }
        else if (curMode == typesOfModes.Impossible)
        {
            GetComponent<Menu_Button_Manager>().LoadImpossible();
        }
        else if (curMode == typesOfModes.Racing)
        {
            GetComponent<Menu_Button_Manager>().LoadRacing();
        }

        loadingObj.SetActive(true);
    }


    /// <summary>
    /// Sets the menu state to Levels2 while the carousel is open and back to Levels when it closes.
    /// Swipe handling is on only while the carousel is open.
    /// </summary>
    public void ShowLevels(bool flag)
    {
        levelsScreen.SetActive(flag);

        if(flag)
        {
            GetComponent<Menu_Button_Manager>().currentState = Menu_Button_Manager.states.Levels2;

        }
        else
        {
            GetComponent<Menu_Button_Manager>().currentState = Menu_Button_Manager.states.Levels;
        }

        allowSwiping = flag;
    }


    
        /// <summary>
        /// Switches to Impossible and clears all three stars on each of its levels. It then fills
        /// them from saved scores for indices 0 through completedLevels inclusive.
        /// </summary>
        public void ApplyImpossible()
        {

            curMode = typesOfModes.Impossible;

            totalLevels =totalLevelsInImpossible;

            for (int i = 0; i < totalLevels; i++)
            {
                Level_Info levInfo = allLevels[i];

                levInfo.star1.sprite = StarUnFillImage;
                levInfo.star2.sprite = StarUnFillImage;
                levInfo.star3.sprite = StarUnFillImage;
            }

              int completedLevels = 0;
            completedLevels = PlayerPrefs.GetInt("LE_Im");      

                Debug.Log("Applying stars on Impossible levels , completed levels are "+ completedLevels);

            // Stars are read from keys such as "ST_Impo3" for index 3. A value of 3, 2 or 1 fills
            // that many stars from the left, 0 clears them, and any other value leaves the cleared
            // state from the first loop.
            for (int i = 0; i <= completedLevels ; i++)
            {
                string levString = "ST_Impo"+i;
             
                int totalStars = PlayerPrefs.GetInt(levString);

                Level_Info levInfo = allLevels[i];

                    // The number label is switched on for each open level. The Challenge and
                    // Racing paths do not touch it.
                    levInfo.lvlNumber.gameObject.SetActive(true);

                if (totalStars == 3)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarFillImage;
                    levInfo.star3.sprite = StarFillImage;
                }
                else if (totalStars == 2)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarFillImage;
                    levInfo.star3.sprite = StarUnFillImage;

                }
                else if (totalStars == 1)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarUnFillImage;
                    levInfo.star3.sprite = StarUnFillImage;
                }
                
                else if (totalStars == 0)
                {
                    levInfo.star1.sprite = StarUnFillImage;
                    levInfo.star2.sprite = StarUnFillImage;
                    levInfo.star3.sprite = StarUnFillImage;
                }
            }

            

        }

         /// <summary>
         /// Follows the same star painting as ApplyImpossible, with progress from "LE_Ch" and star
         /// keys prefixed "ST_Chal".
         /// </summary>
         public void ApplyChallenge()
        {
            curMode = typesOfModes.Challenge;

            totalLevels = totalLevelsInChallenge;
            // A level shown in another mode may lie past this mode's last one.
            currentLevel = Mathf.Min(currentLevel, totalLevels - 1);

            for (int i = 0; i <= totalLevels; i++)
            {
                Level_Info levInfo = allLevels[i];

                levInfo.star1.sprite = StarUnFillImage;
                levInfo.star2.sprite = StarUnFillImage;
                levInfo.star3.sprite = StarUnFillImage;
            }
            

              int completedLevels = 0;
            completedLevels = PlayerPrefs.GetInt("LE_Ch");      

                Debug.Log("Applying stars on Challenfe levels , completed levels are "+ completedLevels);

            for (int i = 0; i <= completedLevels ; i++)
            {
                string levString = "ST_Chal"+i;
             
                int totalStars = PlayerPrefs.GetInt(levString);

                Level_Info levInfo = allLevels[i];



                if (totalStars == 3)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarFillImage;
                    levInfo.star3.sprite = StarFillImage;
                }
                else if (totalStars == 2)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarFillImage;
                    levInfo.star3.sprite = StarUnFillImage;

                }
                else if (totalStars == 1)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarUnFillImage;
                    levInfo.star3.sprite = StarUnFillImage;
                }
                
                else if (totalStars == 0)
                {
                    levInfo.star1.sprite = StarUnFillImage;
                    levInfo.star2.sprite = StarUnFillImage;
                    levInfo.star3.sprite = StarUnFillImage;
                }
            }


        }

        /// <summary>
        /// Racing stars are all or nothing: any saved value above 0 under "ST_Race" plus the index
        /// fills all three. This loop stops before index completedLevels, so that level keeps
        /// cleared stars.
        /// </summary>
        public void ApplyRacing()
        {
            curMode = typesOfModes.Racing;

            totalLevels = totalLevelsInRacing;
            // A level shown in another mode may lie past this mode's last one.
            currentLevel = Mathf.Min(currentLevel, totalLevels - 1);

            for (int i = 0; i <= totalLevels; i++)
            {
                Level_Info levInfo = allLevels[i];

                levInfo.star1.sprite = StarUnFillImage;
                levInfo.star2.sprite = StarUnFillImage;
                levInfo.star3.sprite = StarUnFillImage;
            }
            

              int completedLevels = 0;
            completedLevels = PlayerPrefs.GetInt("LE_Ra");      

                Debug.Log("Applying stars on racing levels , completed levels are "+ completedLevels);

            for (int i = 0; i < completedLevels ; i++)
            {
                string levString = "ST_Race"+i;
             
                int totalStars = PlayerPrefs.GetInt(levString);

                Level_Info levInfo = allLevels[i];


                if(totalStars>0)
                {
                    levInfo.star1.sprite = StarFillImage;
                    levInfo.star2.sprite = StarFillImage;
                    levInfo.star3.sprite = StarFillImage;
               
           }
              
            }


        }

    //IAP purchase


    public void IAP_Unlock_All_Levels()
    {

        // Requests the unlock purchase whose product id matches the current mode through
        // theIAPManager.
        if (curMode == typesOfModes.Racing)
        {
           theIAPManager.BuyProductID("unlock_racing");
        }
        else if(curMode == typesOfModes.Challenge)
        {
             theIAPManager.BuyProductID("unlock_challenge");

        }
        else if(curMode == typesOfModes.Impossible)
        {
             theIAPManager.BuyProductID("unlock_impossible");

        
    }

}
}
