using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Text>().text = Language.LMan.getString(key);
    }
}
