/*
 * Keeps between two and ten player name fields in the select panel, laid out in two columns.
 * Change_IF_Number adds or removes one field and then always reruns Replace_IFs, which recounts
 * the tagged fields into pl_if_nb. That count names the next field and finds the last one, so
 * names stay 0, 1, 2 and so on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Number_Player_Script : MonoBehaviour
{
    public GameObject IF_prefab;

    GameObject IF_added, select_panel;
    List<GameObject> pl_list_go;
    const int max_nb_pl = 10;
    int nb_lines, current_line, nb_current_ip;
    float pl_if_nb, select_panel_height;


    // Start is called before the first frame update
    void Start()
    {
        pl_list_go = new List<GameObject>();
        pl_if_nb = 0f;

        select_panel = GameObject.Find("Select Panel");
        select_panel_height = select_panel.GetComponent<RectTransform>().rect.height;

        // Init two input fields
        for (int i = 0; i < 2; i++)
        {
            Change_IF_Number("plus");

        }
    }



    public void Change_IF_Number(string btn)
    {
        if (btn == "plus")
        {
            if (pl_if_nb < max_nb_pl)
            {
                Add_Player_IF();
            }
        }
        else
        {
            if (pl_if_nb > 2)
            {
                Delete_Player_IF();
            }
        }

        Replace_IFs();
    }

    public void Replace_IFs()
    {
        Get_Input_Fields();
        float half = pl_if_nb / 2;
        int half_int = (int)half;
        // Rounds the line count up: 5 fields give half 2.5, so 3 lines.
        nb_lines = half - half_int != 0 ? half_int + 1 : half_int;

        foreach (var go in pl_list_go)
        {
            nb_current_ip = int.Parse(go.name);
            current_line = (int)Mathf.Round((float)(nb_current_ip + 1.1) / 2);
            go.GetComponent<RectTransform>().localPosition = new Vector3(
                (nb_current_ip % 2 != 0 ? 85 : -85),
                (select_panel_height / 2) - (select_panel_height / (nb_lines + 1) * current_line),
                0
                );
        }

    }


    public void Add_Player_IF()
    {
        IF_added = Instantiate(IF_prefab);
        IF_added.transform.SetParent(select_panel.transform, false);
        IF_added.name = pl_if_nb.ToString();
        IF_added.transform.Find("Placeholder").GetComponent<Text>().text = "Joueur " + (pl_if_nb + 1);
    }



    public void Delete_Player_IF()
    {
        GameObject last_field = GameObject.Find((pl_if_nb - 1) + string.Empty);
        // Deactivating first hides the field from the tag search in Replace_IFs, since Destroy
        // only takes effect later.
        last_field.SetActive(false);
        Destroy(last_field);

    }


    private void Get_Input_Fields()
    {
        pl_list_go.Clear();

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("PL_INPUT_NAME_TAG"))
        {
            pl_list_go.Add(go);
        }

        pl_if_nb = pl_list_go.Count;
    }
}
