using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is linked to the Rules button. Attribute the script to the button and the two children
/// </summary>


public class Show_Rules_Script : MonoBehaviour
{
    public GameObject menu_panel, rules_panel;
    bool rulesHidden;

    // Start is called before the first frame update
    void Start()
    {
        // Only the Rules button hides the rules at start; the child buttons share this script.
        if (name == "Rules button")
        {
            rules_panel.SetActive(false);
            rulesHidden = true;
        }

    }

    public void Show_Rules()
    {

        // The Rules button shows the rules; any other holder of this script returns to the menu.
        if (name == "Rules button")
        {
            rulesHidden = false;
            rules_panel.SetActive(true);
            menu_panel.SetActive(false);
        }
        else
        {
            rulesHidden = true;
            rules_panel.SetActive(false);
            menu_panel.SetActive(true);
        }

    }

}
