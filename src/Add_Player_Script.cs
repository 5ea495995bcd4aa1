using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This script is linked to the "Start game" button. Attribute the script to OK Button
/// </summary>


public class Add_Player_Script : MonoBehaviour
{
    public GameObject lang_manager;

    Player_Getter_Script pl_getter;
    bool same_names;

    // List that stockes all players names
    List<string> pl_list;
    Dictionary<string, int> verif_names;

    // Start is called before the first frame update
    void Start()
    {
        pl_list = new List<string>();
        verif_names = new Dictionary<string, int>();
    }


    /// <summary>
    /// Collects trimmed non-empty names and starts the game only with at least two and no repeats.
    /// </summary>
    public void Save_Players()
    {
        pl_getter = GameObject.FindGameObjectWithTag("PG_tag").GetComponent<Player_Getter_Script>();
        same_names = false;

        pl_list.Clear();
        verif_names.Clear();

        foreach (GameObject pl_name in GameObject.FindGameObjectsWithTag("PL_INPUT_NAME_TAG"))
        {
            string pl_name_t = pl_name.transform.Find("Text").GetComponent<Text>().text.Trim();
            if (pl_name_t != string.Empty)
            {
                pl_list.Add(pl_name_t);
                // Any value of 2 marks a name seen more than once.
                verif_names[pl_name_t] = verif_names.ContainsKey(pl_name_t) ? 2 : 1;
            }
        }

        foreach (KeyValuePair<string, int> kvp in verif_names)
        {
            if (kvp.Value > 1)
            {
                same_names = true;
            }
        }


        // If there are at least 2 players and no name is repeated --> New scene, else: nothing happening
        if (pl_list.Count >= 2 && same_names == false)
        {
            pl_getter.Players_List = pl_list;
            // Keeps the name holder and language manager alive into the Game scene.
            DontDestroyOnLoad(pl_getter);
            DontDestroyOnLoad(lang_manager);
            SceneManager.LoadScene("Game");
        }
    }
}
