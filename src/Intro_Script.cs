/*
 * Loads the Menu scene when this object is named "Ok Button"; any other object quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro_Script : MonoBehaviour
{

    public void Load_Or_Quit()
    {
        if (name == "Ok Button")
        {
            SceneManager.LoadScene("Menu");
        }
        else
        {
            Application.Quit();
        }
    }
}
