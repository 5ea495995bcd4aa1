/*
 * Drives the game through the counter round, which NextRound moves forward. Round 0 is the start
 * button. In rounds 1 to 4 each player in turn answers and is dealt the next card. In rounds 5 to
 * 14 one H card is revealed per step and each player's drinks are shown, and after that the end
 * menu opens. getAllInstances fills cards_mgr, pl_objects, players and pl_scripts once, with
 * shared indices that current_card and current_player point into.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class H_Script : MonoBehaviour
{
    private GameObject[] cards;
    private GameObject[] round_buttons;
    private GameObject[] currentPCards;
    private GameObject[] pl_objects;

    private GameObject main_ui;
    private GameObject pause_ui;
    private GameObject end_ui;
    private GameObject h_ui_pan;
    private GameObject main_ui_pan;
    private GameObject right_pan;
    private GameObject wrong_pan;
    private GameObject next_btn;
    private GameObject temp_panel;

    private Card_Manager[] cards_mgr;
    private List<Card_Manager> current_player_cards;
    private Player_Manager[] pl_scripts;
    private Dictionary<string, List<int> > all_pc_numbers;
    private Dictionary<string, int> drinks_by_player;

    TextMeshProUGUI main_text;

    string[] players;

    private int total_players;
    private int current_player;
    private int current_card;
    private int drink_round;
    private int round;

    private bool isLastPart;

    // Start is called before the first frame update
    void Start()
    {
        current_player = 0;
        // Dealing draws from index 10 upward, which keeps clear of indices 0 to 9 that
        // checkHResults reveals during rounds 5 to 14.
        current_card = 10;
        round = 0;
        drink_round = 0;
        isLastPart = false;

        current_player_cards = new List<Card_Manager>();
        all_pc_numbers = new Dictionary<string, List<int> >();
        drinks_by_player = new Dictionary<string, int>();

        main_ui_pan = GameObject.Find("Main Panel");
        main_ui = GameObject.FindGameObjectWithTag("MAIN_UI_tag");
        pause_ui = GameObject.FindGameObjectWithTag("PAUSE_UI_tag");
        end_ui = GameObject.FindGameObjectWithTag("END_UI_tag");
        h_ui_pan = GameObject.Find("H Panel");
        temp_panel = h_ui_pan.transform.Find("Temp Panel").gameObject;
        main_text = GameObject.FindGameObjectWithTag("MAIN_TXT_tag").GetComponent<TextMeshProUGUI>();
        // The overlays start hidden; escapeGame, NextRound and checkHResults turn them on later.
        pause_ui.SetActive(false);
        end_ui.SetActive(false);
        h_ui_pan.SetActive(false);
        temp_panel.transform.Find("TempText1").gameObject.SetActive(false);
        temp_panel.transform.Find("TempText2").gameObject.SetActive(false);

        getAllInstances();
    }

    // Update is called once per frame
    void Update()
    {
        escapeGame();
    }

    public void checkAnswer(string p_btn_name)
    {
        GameObject to_show;

        // The hand is read before Distribute adds the new card, so in round 2 it holds the one
        // earlier card and in round 3 the two earlier ones.
        GetCurrentPCards();

        switch (round)
        {
            case 1:
                to_show = cards_mgr[current_card].Color == p_btn_name ? right_pan : wrong_pan;
                break;
            case 2:
                // Example: with a hand card of 7 and a drawn 10, 7 - 10 = -3, so "Pos" is right
                // and "Neg" wrong. Any other button is right only when the numbers are equal.
                if (p_btn_name == "Pos")
                {
                    to_show = (current_player_cards[0].Number - cards_mgr[current_card].Number >= 0) ? wrong_pan : right_pan;
                }
                else if(p_btn_name == "Neg")
                {
                    to_show = (current_player_cards[0].Number - cards_mgr[current_card].Number <= 0) ? wrong_pan : right_pan;
                }
                else
                {
                    to_show = (current_player_cards[0].Number - cards_mgr[current_card].Number != 0) ? wrong_pan : right_pan;
                }
                break;
            case 3:
                List<Card_Manager> current_2_cards = new List<Card_Manager>();

                // The two hand cards are put in low-then-high order, so the range tests below hold
                // whichever card was dealt first.
                if (current_player_cards[0].Number > current_player_cards[1].Number)
                {
                    current_2_cards.Add(current_player_cards[1]);
                    current_2_cards.Add(current_player_cards[0]);
                }
                else
                {
                    current_2_cards.Add(current_player_cards[0]);
                    current_2_cards.Add(current_player_cards[1]);
                }

                // "Pos" (labelled EN DEHORS) is right only when the drawn number lies strictly
                // outside the range, and "Neg" (ENTRE) only when it lies strictly inside. So
                // against a hand of 5 and 12, a drawn 12 is wrong for both and right only for the
                // third button, which wants a match.
                if (p_btn_name == "Pos")
                {
                    to_show = (cards_mgr[current_card].Number >= current_2_cards[0].Number && cards_mgr[current_card].Number <= current_2_cards[1].Number) ? wrong_pan : right_pan;
                }
                else if(p_btn_name == "Neg")
                {
                    to_show = (cards_mgr[current_card].Number <= current_2_cards[0].Number || cards_mgr[current_card].Number >= current_2_cards[1].Number) ? wrong_pan : right_pan;
                }
                else
                {
                    to_show = (cards_mgr[current_card].Number != current_2_cards[0].Number && cards_mgr[current_card].Number != current_2_cards[1].Number) ? wrong_pan : right_pan;
                }
                break;
            case 4:
                to_show = cards_mgr[current_card].Family == p_btn_name ? right_pan : wrong_pan;
                break;
            default:
                to_show = null;
                break;
        }
        
        // updateAnswer writes the sip count for this round before Distribute deals the card and
        // moves current_card on. The verdict then shows with the Next button, and the round's
        // answer buttons stay hidden until NextPlayer.
        updateAnswer();
        Distribute();
        to_show.SetActive(true);
        next_btn.SetActive(true);
        main_text.gameObject.SetActive(false);
        round_buttons[round].SetActive(false);
    }

    public void NextPlayer()
    {
        right_pan.SetActive(false);
        wrong_pan.SetActive(false);
        next_btn.SetActive(false);
        main_text.gameObject.SetActive(true);
        round_buttons[round].SetActive(true);

        // After the last player the round advances instead, and NextRound resets current_player to
        // 0.
        if (current_player < total_players-1)
        {
            current_player++;
            SetMainText();
            showPlayerSelect();
        }
        else
        {
            NextRound();
        }
    }

    public void Distribute()
    {
        cards_mgr[current_card].Shows(true);
        cards_mgr[current_card].GoesTo(players[current_player]);
        current_card++;
    }

    public void NextRound()
    {
        if (round < 4)
        {
            // Rounds 2 and 3 share one button object, so hiding round 2's buttons and showing
            // round 3's leaves it visible; only its labels change below.
            round_buttons[round].SetActive(false);
            round++;
            round_buttons[round].SetActive(true);
            current_player = 0;
            
            if(round == 3)
            {
                round_buttons[round].transform.Find("Neg").transform.Find("TextNeg").GetComponent<TextMeshProUGUI>().text = "ENTRE";
                round_buttons[round].transform.Find("Pos").transform.Find("TextPos").GetComponent<TextMeshProUGUI>().text = "EN DEHORS";
            }

            showPlayerSelect();
            SetMainText();
        }
        else if (round < 14)
        {
            // Leaving round 4 switches the table to the H panel and copies every hand's numbers
            // into all_pc_numbers, which checkHResults matches against from then on.
            if (round == 4)
            {
                main_ui_pan.SetActive(false);
                h_ui_pan.transform.Find("Next Button").gameObject.SetActive(false);
                h_ui_pan.SetActive(true);
                temp_panel.transform.Find("TempText1").gameObject.SetActive(true);
                getAllPCards();
                hideAllSelectPlayer();
            }
            
            // From here round only counts H steps: rounds 5 to 14 reveal cards_mgr[round - 5].
            round++;
        }
        else if(round == 14)
        {
            // Going from round 14 to 15 relabels the Next button "FIN"; the call after that opens
            // the end UI.
            h_ui_pan.transform.Find("Next Button").Find("NextText").GetComponent<TextMeshProUGUI>().text = "FIN";
            round++;
        }
        else
        {
            end_ui.SetActive(true);
        }             
    }

    public void checkHResults()
    {
        // After card 9 the relabelled "FIN" button only opens the end menu.
        if (round > 14)
        {
            NextRound();
            return;
        }

        // Example: round 5 reads cards_mgr[0], and a player holding 3, 7, 7 and 12 against a 7
        // scores 2 matches.
        int c = round - 5;
        drinks_by_player.Clear();

        foreach (KeyValuePair<string, List<int> > item in all_pc_numbers)
        {
            drinks_by_player[item.Key] = 0;

            foreach (int pc in item.Value)
            {
                if (pc == cards_mgr[c].Number)
                {
                    drinks_by_player[item.Key]++;
                }
            }
        }

        hideAllSelectPlayer();
        hideAllDrinks();

        // At round 13 the first call only pauses on the Ok button and TempText2, without revealing
        // or advancing. StartNextPart brings the Next button back, and the second call, with
        // isLastPart now set, reveals and advances.
        if (round == 13 && !isLastPart)
        {
            h_ui_pan.transform.Find("Next Button").gameObject.SetActive(false);
            h_ui_pan.transform.Find("Ok Button").gameObject.SetActive(true);
            temp_panel.SetActive(true);
            temp_panel.transform.Find("TempText1").gameObject.SetActive(false);
            temp_panel.transform.Find("TempText2").gameObject.SetActive(true);
            isLastPart = true;
        }
        else
        {
            cards_mgr[c].Shows(true);
            showDrinks();
            NextRound();
        }
    }
    
    public void StartNextPart()
    {
        h_ui_pan.transform.Find("Next Button").gameObject.SetActive(true);
        h_ui_pan.transform.Find("Ok Button").gameObject.SetActive(false);
        h_ui_pan.transform.Find("Temp Panel").gameObject.SetActive(false);
    }

    public void EndGame(string p_btn_name)
    {
        // "end" destroys the Players Getter object and loads Menu; any other value reloads the
        // Game scene.
        if(p_btn_name == "end")
        {
            Destroy(GameObject.Find("Players Getter"));
            SceneManager.LoadScene("Menu");
        }
        else
        {
            SceneManager.LoadScene("Game");
        }
    }

    public void ContinueGame()
    {
        pause_ui.SetActive(false);
        main_ui.SetActive(true);
    }

    void GetCurrentPCards()
    {
        // The list is rebuilt on each call from the one player whose object name equals
        // players[current_player].
        current_player_cards.Clear();

        foreach (GameObject player in pl_objects)
        {
            if(player.name == players[current_player])
            {
                foreach (GameObject card in player.GetComponent<Player_Manager>().MyCards)
                {
                    current_player_cards.Add(card.GetComponent<Card_Manager>());
                }
            }
        }
    }
    
    void getAllPCards()
    {
        List<int> cards_numbers;

        foreach (GameObject player in pl_objects)
        {
            cards_numbers = new List<int>();
            foreach(GameObject card in player.GetComponent<Player_Manager>().MyCards)
            {
                cards_numbers.Add(card.GetComponent<Card_Manager>().Number);
            }

            // The keys are object names, the same ones showDrinks looks up through
            // pl_objects[i].name, so every player has an entry.
            all_pc_numbers[player.name] = cards_numbers;
        }
    }

    void showDrinks()
    {
        // The multiplier rises only on odd rounds and wraps from 5 back to 1, which gives 1, 1, 2,
        // 2, 3, 3, 4, 4, 1, 1 for rounds 5 to 14.
        drink_round += (round%2 == 0) ? 0 : 1;
        drink_round = (drink_round == 5) ? 1 : drink_round;

        for(int i=0; i < pl_objects.Length; i++)
        {
            if(drinks_by_player[pl_objects[i].name] > 0)
            {
                int r, g, b = 0;
                // Even rounds colour the drink red and odd rounds green. Index i works for both
                // pl_objects and pl_scripts because getAllInstances filled them together.
                if(round%2 == 0)
                {
                    r = 210; g = 49; b = 49;
                }
                else
                {
                    r = 55; g = 178; b = 61;
                }
                
                pl_scripts[i].SetMyDrinkColor(255, r, g, b);
                pl_scripts[i].SetMyAlpha(255);

               // The text shown is matches times the multiplier, so 2 matches in round 7 shows 4.
               pl_scripts[i].drinkText.text = (drinks_by_player[pl_objects[i].name] * drink_round).ToString();
            }
        }
    }

    void hideAllDrinks()
    {
        foreach (Player_Manager pl in pl_scripts)
        {
            // The drink display is cleared before each reveal, so only players matching the
            // current card show a count.
            pl.SetMyDrinkColor(0, 0, 0, 0);
            pl.drinkText.text = string.Empty;
        }
    }

    void showPlayerSelect()
    {
        hideAllSelectPlayer();
        // All highlights are cleared first, so exactly the current player stays highlighted.
        GameObject.Find(players[current_player]).GetComponent<Player_Manager>().SetMyAlpha(255);
    }

    void hideAllSelectPlayer()
    {
        foreach (GameObject player in pl_objects)
        {
            player.GetComponent<Player_Manager>().SetMyAlpha(0);
        }
    }

    void updateAnswer()
    {
        List<TextMeshProUGUI> panels = new List<TextMeshProUGUI>();
        panels.Add(main_ui_pan.transform.Find("Right Panel").transform.Find("RightMore").GetComponent<TextMeshProUGUI>());
        panels.Add(main_ui_pan.transform.Find("Wrong Panel").transform.Find("WrongMore").GetComponent<TextMeshProUGUI>());
        // The sip count equals the round number, so round 1 reads "1 GORGÉE !" and round 3 reads
        // "3 GORGÉES !".
        string s = (round > 1) ? "S" : string.Empty;

       foreach(TextMeshProUGUI t in panels)
        {
            t.text = round + " GORGÉE" + s + " !";
        }
    }

    // Set the text that's on the middle of the screen
    void SetMainText()
    {
        string m = string.Empty, n = string.Empty;

        switch (round)
        {
            case 1:
                m = "ROUGE ou NOIR ? Oui, c'est bien du hasard total, 1 chance sur 2 !";
                n = "\n<size=70%></size>";
                break;
            case 2:
                m = "<color=#32CD32FF>PLUS</color> ou <color=#FF6060FF>MOINS</color> que la carte que tu possèdes déjà ?";
                n = "\n<size=70%></size>";
                break;
            case 3:
                m = "<color=#FF6060FF>ENTRE</color> ou <color=#32CD32FF>EN DEHORS</color> des deux cartes de ta main ?";
                n = "\n<size=0%></size>";
                break;
            case 4:
                m = "on part sur 1 chance sur 4. Essaie de trouver la famille de la prochaine carte !";
                n = "\n";
                break;
        }

        // The heading "MANCHE n" is followed by the current player's displayed name, the round's
        // question and its trailing spacing; pl_scripts shares indices with players, so the name
        // matches the player being asked.
        main_text.SetText("<color=yellow><size=120%>MANCHE " + round + "</size></color>" + "\n\n" + pl_scripts[current_player].Name_Text.text + ", " + m + n);
    }

    void getAllInstances()
    {
        //Find game objects
        cards = GameObject.FindGameObjectsWithTag("CARD_tag");
        cards_mgr = new Card_Manager[cards.Length];

        // Turn order for the whole game is the order this search returns the players in.
        pl_objects = GameObject.FindGameObjectsWithTag("PLAYER_tag");
        players = new string[pl_objects.Length];
        pl_scripts = new Player_Manager[pl_objects.Length];

        for (int i = 0; i < cards.Length; i++)
        {
            cards_mgr[i] = cards[i].GetComponent<Card_Manager>();
        }

        for(int i=0; i < pl_objects.Length; i++)
        {
            players[i] = pl_objects[i].name;
            pl_scripts[i] = pl_objects[i].GetComponent<Player_Manager>();
        }

        total_players = players.Length;

        // Indexed by round number; entries 2 and 3 point to the same object.
        round_buttons = new GameObject[5];

        GameObject mPanel = GameObject.FindGameObjectWithTag("MAIN_UI_tag").transform.Find("Main Panel").gameObject;
        round_buttons[0] = mPanel.transform.Find("Start Button").gameObject;
        round_buttons[1] = mPanel.transform.Find("R1 Buttons").gameObject;
        round_buttons[2] = mPanel.transform.Find("R2_R3 Buttons").gameObject;
        round_buttons[3] = mPanel.transform.Find("R2_R3 Buttons").gameObject;
        round_buttons[4] = mPanel.transform.Find("R4 Buttons").gameObject;

        right_pan = mPanel.transform.Find("Right Panel").gameObject;
        wrong_pan = mPanel.transform.Find("Wrong Panel").gameObject;
        next_btn = mPanel.transform.Find("Next Button").gameObject;
    }

    void escapeGame()
    {
        // Escape swaps the main UI for the pause UI, and ContinueGame swaps them back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            pause_ui.SetActive(true);
            main_ui.SetActive(false);
        }
    }

    public Card_Manager[] Cards_Mgr_Array
    {
        get { return cards_mgr; }
    }
}
