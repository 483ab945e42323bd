using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Fills a name field when it is shown, with the saved name or a localized default.
/// </summary>
public class PlayerNameInputSetString : MonoBehaviour
{
    public string key;
    private void OnEnable()
    {
        // key is used both as the PlayerPrefs key and as the localized string name. The default is
        // saved so Board finds a name.
        if(PlayerPrefs.GetString(key).Length == 0)
        {
            GetComponent<InputField>().text = Language.LMan.getString(key);
            PlayerPrefs.SetString(key, GetComponent<InputField>().text);
        }
        else
        {
            GetComponent<InputField>().text = PlayerPrefs.GetString(key);
        }
    }

}
