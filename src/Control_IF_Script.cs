using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is linked to the prefab of Input_Field_Prefab. Attribute the script to the prefab
/// </summary>


public class Control_IF_Script : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Letters and digits only, at most 10 characters per name.
        GetComponent<InputField>().contentType = InputField.ContentType.Alphanumeric;
        GetComponent<InputField>().characterLimit = 10;
    }
}
