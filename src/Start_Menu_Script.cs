using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This script is linked to the "Start game" button. Attribute the script to Start Button
/// </summary>
public class Start_Menu_Script : MonoBehaviour
{

    public GameObject number_player_manager, players_getter;

    // Start is called before the first frame update
    void Start()
    {
        // Creates the field manager and the name holder that the menu buttons find by tag.
        Instantiate(number_player_manager);
        Instantiate(players_getter);
    }
}
