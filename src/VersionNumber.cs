/*
 * Writes the app version with a "v" prefix into this object's text; version 1.2 shows as "v1.2". A
 * TextMeshProUGUI is preferred over a legacy Text, and OnValidate reruns this so the editor shows
 * it too.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VersionNumber : MonoBehaviour
{
    void Start()
    {
        string versionText = "v" + Application.version;
        if (GetComponent<TextMeshProUGUI>())
        {
            GetComponent<TextMeshProUGUI>().text = versionText;
        }
        else if (GetComponent<Text>())
        {
            GetComponent<Text>().text = versionText;
        }
    }
    
    private void OnValidate()
    {
        Start();
    }
}
