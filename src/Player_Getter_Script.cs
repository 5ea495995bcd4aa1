using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Carries the player names from the menu into the Game scene.
/// </summary>
public class Player_Getter_Script : MonoBehaviour
{
    // List that stockes all players names
    List<string> _players_list;

    // Start is called before the first frame update
    void Start()
    {
        _players_list = new List<string>();
    }


    public List<string> Players_List
    {
        get {
            return _players_list;
        }
        set
        {
            // Stores the given list itself, not a copy.
            _players_list = value;
        }
    }
}
