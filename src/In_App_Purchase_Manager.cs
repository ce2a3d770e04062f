using UnityEngine;

namespace FENLANO
{
    /// <summary>
    /// Buys the level unlocks from the store; a paid unlock opens every level of its mode.
    /// </summary>
    public class In_App_Purchase_Manager : MonoBehaviour
    {
        public void BuyProductID(string productId)
        {
            BillingStore.Purchase(productId, OnPurchaseAnswer);
        }

        void OnPurchaseAnswer(string productId, bool paid)
        {
            if (!paid)
            {
                Dialogue_Creator._dialogueInstance.CreateDialogue("Purchase Failed", "The purchase of " + productId + " did not go through.", "OK", "OK", true);
                return;
            }

            // A level is open when its index is not above the saved count, so the last index opens
            // them all; the level screen is then drawn again.
            Level_Manager theLM = FindObjectOfType<Level_Manager>();
            if (productId == "unlock_impossible")
            {
                PlayerPrefs.SetInt("LE_Im", theLM.totalLevelsInImpossible - 1);
                theLM.ApplyImpossible();
            }
            else if (productId == "unlock_challenge")
            {
                PlayerPrefs.SetInt("LE_Ch", theLM.totalLevelsInChallenge - 1);
                theLM.ApplyChallenge();
            }
            else if (productId == "unlock_racing")
            {
                PlayerPrefs.SetInt("LE_Ra", theLM.totalLevelsInRacing - 1);
                theLM.ApplyRacing();
            }
        }
    }
}
