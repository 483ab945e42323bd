using System.Xml;
using System.Collections;
using UnityEngine;


public class Language : MonoBehaviour
{
    public static Language LMan;         // Make this GameObject persistent within the Scene.
    private Hashtable Strings;      // Hashtable to store all the localized strings
    private string currentLang;     // Storing the current language for a future use.


    /// <summary>
    /// Keeps one instance across scene loads. Later copies destroy themselves before loading
    /// anything.
    /// </summary>
    private void Awake()
    {
        // Simple singleton 
        if (LMan == null)
        {
            LMan = this;
        }
        else if (LMan != this)
        {
            Destroy(gameObject);
            return;
        }
        // Get the current language
        SetCurrentLanguage();

        // Load the language as object LMan is created (By default I set the language to english)
        LoadLanguage(currentLang);
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// Any system language other than French falls back to English.
    /// </summary>
    private void SetCurrentLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                currentLang = "English";
                break;
            case SystemLanguage.French:
                currentLang = "French";
                break;
            default:
                currentLang = "English";
                break;
        }
    }

    /// <summary>
    /// Expects a Resources asset named MultiLanguage whose root holds one child element per
    /// language, each with children carrying a name attribute. Hashtable.Add throws on a duplicate
    /// name. An unknown language leaves the table empty, so every lookup logs an error.
    /// </summary>
    public void LoadLanguage(string language)
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load("MultiLanguage", typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the parser from fetching external entities or DTDs.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlAsset.text);

        // Create a new Hashtable
        Strings = new Hashtable();

        // Get the specific Language from the XML document
        XmlElement Element = xmlDoc.DocumentElement[language];
        if (Element != null)
        {
            // Iterate through all elements and put them in Hashtable.
            foreach (XmlElement localizedString in Element)
            {
                Strings.Add(localizedString.GetAttribute("name"), localizedString.InnerText);
            }
        }
        else
            Debug.LogError("The specified language does not exist: " + language);
    }
    // Return a localized string
    public string getString(string name)
    {
        // Check if given name exists in Hashtable
        if (!Strings.ContainsKey(name))
        {
            Debug.LogError("The specified string does not exist: " + name);
            return string.Empty;
        }
        return (string)Strings[name];
    }
}
