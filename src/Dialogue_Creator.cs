/*
 * Shows one message window at a time, reached through the static instance that Awake sets. Awake
 * also hides the window. CreateDialogue fills the texts, shows or hides the second button, then
 * opens the window. FirstButton closes it and may open the coin shop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's message box: a title, a message and one or two buttons, all of which close it.
/// </summary>
public class Dialogue_Creator : MonoBehaviour
{
    public static Dialogue_Creator _dialogueInstance;

    [Tooltip("0: with two buttons, the first one opens the coin shop")]
    public int options;

    public GameObject dialogueWindow;
    public Text titleText;
    public Text messageText;
    public Text firstButtonText;
    public Text secondButtonText;
    public GameObject secondButton;

    public GameObject coinShopUI;

    void Awake()
    {
        _dialogueInstance = this;
        dialogueWindow.SetActive(false);
    }

    public void CreateDialogue(string title, string message, string firstButton, string secondButton, bool singleButton = false)
    {
        titleText.text = title;
        messageText.text = message;
        firstButtonText.text = firstButton;
        secondButtonText.text = secondButton;
        // FirstButton later reads this button's state to tell a two-button dialogue from a
        // one-button one.
        this.secondButton.SetActive(!singleButton);
        dialogueWindow.SetActive(true);
    }

    public void CreateMoneyDialogue(string title, string message)
    {
        CreateDialogue(title, message, "Buy Coins", "Close");
    }

    public void FirstButton()
    {
        CloseDialogue();
        // activeSelf is the button's own flag, so closing the window leaves it unchanged. With
        // options 0, a CreateMoneyDialogue opens the shop here, but a single-button dialogue does
        // not.
        if (options == 0 && secondButton.activeSelf)
        {
            coinShopUI.SetActive(true);
        }
    }

    public void CloseDialogue()
    {
        dialogueWindow.SetActive(false);
    }
}
