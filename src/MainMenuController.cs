using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches the menu between its main, option and credit panels, plays the button sound and saves
/// player names.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public GameObject MainMenuPanel;
    public GameObject CreditPanel;
    public GameObject OptionPanel;
    public AudioSource mButtonSound;

    public void OptionButtonPressed()
    {
        MainMenuPanel.SetActive(false);
        OptionPanel.SetActive(true);
    }

    public void CreditButtonPressed()
    {
        MainMenuPanel.SetActive(false);
        CreditPanel.SetActive(true);
    }

    public void BackButton()
    {
        // Shows the main panel and hides both sub-panels, whichever one is open.
        MainMenuPanel.SetActive(true);
        CreditPanel.SetActive(false);
        OptionPanel.SetActive(false);
    }

    public void PlayButtonSound()
    {
        mButtonSound.Play();
    }

    public void SetPlayer1Name(InputField input)
    {
        // Empty input is ignored, so the previously saved name stays in PlayerPrefs.
        if(input.text.Length > 0)
        {
            PlayerPrefs.SetString("player1", input.text);
        }
      
    }
    public void SetPlayer2Name(InputField input)
    {
       if (input.text.Length > 0)
        {
            PlayerPrefs.SetString("player2", input.text);
        }
    }
}
