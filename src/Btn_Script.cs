/*
 * Forwards each UI button's event to the H_Script on the object tagged H_MGR_tag. That script is
 * found once in Start, so these handlers keep no game state of their own.
 */
using UnityEngine;

public class Btn_Script : MonoBehaviour
{
    private H_Script h_script;

    // Start is called before the first frame update
    void Start()
    {
        h_script = GameObject.FindGameObjectWithTag("H_MGR_tag").GetComponent<H_Script>();
    }

    public void H_NextRound()
    {
        h_script.NextRound();
    }
    
    public void H_NextPlayer()
    {
        h_script.NextPlayer();
    }
    
    public void H_CheckAnswer()
    {
        // The answer passed on is the button's own GameObject name, which checkAnswer compares
        // with a colour, a family, "Pos" or "Neg".
        h_script.checkAnswer(gameObject.name);
    }
    
    public void H_CheckHResults()
    {
        h_script.checkHResults();
    }
    
    public void H_Start_next_part()
    {
        h_script.StartNextPart();
    }

    public void H_Choose_End_Game(string p_btn_name)
    {
        h_script.EndGame(p_btn_name);
    }

    public void H_continue_game()
    {
        h_script.ContinueGame();
    }
}
