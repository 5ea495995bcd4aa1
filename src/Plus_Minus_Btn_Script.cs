using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is linked to the plus and minus buttons in the menu. Attribute the script to Plus_+1 and Plus_-1
/// </summary>
/// 
public class Plus_Minus_Btn_Script : MonoBehaviour
{

    Number_Player_Script nbs;

    /// <summary>
    /// Passes "plus" or another value through to Change_IF_Number.
    /// </summary>
    public void Plus_Minus_Player(string param_nbs)
    {
        nbs = GameObject.FindGameObjectWithTag("NPM_tag").GetComponent<Number_Player_Script>();
        nbs.Change_IF_Number(param_nbs);
    }
}
