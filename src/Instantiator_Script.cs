/*
 * Builds the table at scene start. It reads player names from the Player_Getter_Script object,
 * creates one shuffled card per resource in Cards at the stock and moves the first cards onto the
 * H's points. Then it seats the players evenly around the edges of the GP_tag object and
 * instantiates the UI, pause, end and H manager prefabs. Cards must exist before Create_H, which
 * indexes card_list by point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Instantiator_Script : MonoBehaviour
{
    public GameObject card_prefab;

    public GameObject player_prefab;
    public GameObject h_manager_prefab;
    public GameObject ui_prefab;
    public GameObject pause_prefab;
    public GameObject end_prefab;

    private GameObject h, stock;
    private GameObject[] all_go;

    private Object[] card_textures;

    private Transform gp;

    private string _path, _name, _family, _value;

    private List<Transform> h_points;
    private List<GameObject> card_list;
    private Card_Manager current_card_manager;

    private float gpHeight, gpWidth;

    private Vector3 stockPos;

    private List<string> players_getter_names, players_N, players_S, players_E, players_W;

    private Dictionary<string, List<string> > sides_list;

    private bool nb_players_is_odd;

    private string[,] players_final;

    // Start is called before the first frame update
    void Start()
    {
        //Get player names
        List<string> players_names = new List<string>();
        
        // The names are copied into a new list, and that copy is what Instantiate_Players
        // receives.
        players_getter_names = GameObject.FindGameObjectWithTag("PG_tag").GetComponent<Player_Getter_Script>().Players_List;

        foreach (string name in players_getter_names)
        {
            players_names.Add(name);
        }

        //Instantiate Cards
        Instantiate_Cards();

        //Create H and get all points
        Create_H();

        //Instantiate Players
        Instantiate_Players(players_names);

        //Instantiate Main UI
        Instantiate(ui_prefab);

        //Instantiate Pause UI
        Instantiate(pause_prefab);

        //Instantiate End UI
        Instantiate(end_prefab);

        //Instantiate H Manager
        Instantiate(h_manager_prefab);
    }

    void Instantiate_Players(List<string> players_list)
    {
        gp = GameObject.FindGameObjectWithTag("GP_tag").transform;
        gpHeight = gp.lossyScale.y;
        gpWidth = gp.lossyScale.x;

        //Instanciating Players       
        int n = players_list.Count;
        int j = 0;
        int side_slot = 0;
        
        nb_players_is_odd = (n % 2 == 0) ? false : true;
        players_final = new string[n,4];
        sides_list = new Dictionary<string, List<string>>();
        players_N = new List<string>();
        players_S = new List<string>();
        players_E = new List<string>();
        players_W = new List<string>();

        foreach (string name in players_list)
        {
            switch (side_slot)
            {
                case 0:
                    players_S.Add(name);
                    break;
                case 1:
                    if(nb_players_is_odd)
                        players_W.Add(name);
                    else
                        players_N.Add(name);
                    break;
                case 2:
                    if(nb_players_is_odd)
                        players_E.Add(name);
                    else
                        players_W.Add(name); 
                    break;
                case 3:
                    if(nb_players_is_odd)
                        players_N.Add(name);
                    else
                        players_E.Add(name);
                    break;
                default:
                    break;
            }

            // side_slot runs 0, 1, 2, 3, 1, 2, 3, 1 and so on, so only the first player sits
            // south. With an even count the later players go north, west, east in turn, and with
            // an odd count west, east, north. For example, 5 players sit S, W, E, N, W and 4 sit
            // S, N, W, E.
            side_slot = (side_slot >= 3) ? side_slot - 2 : side_slot + 1;
        }
        
        sides_list.Add("south", players_S);
        sides_list.Add("north", players_N);
        sides_list.Add("west", players_W);
        sides_list.Add("east", players_E);
        
        float x, z;
        foreach (KeyValuePair<string, List<string> > item in sides_list)
        {
            // n_side counts the seats along one side from 1, so the seats split the edge into
            // side_num + 1 equal gaps: two players on a width of 9 sit 3 and 6 from the left end.
            float n_side = 1;
            int side_num = item.Value.Count;

            foreach(string name in item.Value)
            {
                float rot_y = 0;

                // South and north seats face 0 and 180 degrees and vary in x; west and east seats
                // face 90 and -90 and vary in z.
                if (item.Key == "south" || item.Key == "north")
                {                    
                    if (item.Key == "south")
                    {
                        z = gp.position.z - gpHeight/2f;
                        rot_y = 0;
                    }
                    else
                    {
                        z = gp.position.z + gpHeight/2f;
                        rot_y = 180f;
                    }
                    x = gp.position.x - gpWidth/2f + (gpWidth/(side_num+1)) * n_side;
                }
                else
                {                   
                    if (item.Key == "west")
                    {
                        x = gp.position.x - gpWidth/2f;
                        rot_y = 90;
                    }   
                    else
                    {
                        x = gp.position.x + gpWidth/2f;
                        rot_y = -90;
                    }
                    // Only X and Z are worked out here; the players' height comes from the prefab.
                    z = gp.position.z - gpHeight/2f + (gpHeight/(side_num+1)) * n_side;
                }

                // j runs across all sides, so each player fills one row. The coordinates are
                // stored as strings and parsed back when the players are instantiated.
                players_final[j, 0] = name;
                players_final[j, 1] = x.ToString();
                players_final[j, 2] = z.ToString();
                players_final[j, 3] = rot_y.ToString();

                j++;
                n_side++;
            }
        }
        
        for (int i = 0; i < n; i++)
        {
            GameObject player = Instantiate(player_prefab, new Vector3(float.Parse(players_final[i, 1]), player_prefab.transform.position.y, float.Parse(players_final[i, 2])), Quaternion.Euler(0f, float.Parse(players_final[i, 3]), 0f));
            player.GetComponent<Player_Manager>().Name_Text.text = players_final[i, 0];
            // The "_player" suffix makes the object name that H_Script keeps in players and that
            // Card_Manager.GoesTo looks up.
            player.name = players_final[i, 0] + "_player";
            player.tag = "PLAYER_tag";
        }
    }

    void Instantiate_Cards()
    {
        // Every object in the Cards resource folder becomes one card.
        card_textures = Resources.LoadAll("Cards");
        List<string> cards_names = new List<string>();


        foreach (Object obj in card_textures)
        {
            cards_names.Add(obj.name);
        }

        // Creates the deck
        stock = GameObject.FindGameObjectWithTag("Stock_tag");
        stockPos = stock.transform.position;

        //Shuffling algo
        System.Random rd = new System.Random();
        int n, randomIdx;
        card_list = new List<GameObject>();
        List<string> cards_to_draw = new List<string>();
        List<string> random_cards_names = new List<string>();

        foreach (string c_name in cards_names)
        {
                cards_to_draw.Add(c_name);
        }

        n = cards_to_draw.Count;
        // Each step takes a random name from those left and removes it, so every name appears
        // exactly once in random_cards_names, in shuffled order.
        for (int i = 0; i < n; i++)
        {    
            randomIdx = rd.Next(cards_to_draw.Count);
            random_cards_names.Add(cards_to_draw[randomIdx]);
            cards_to_draw.RemoveAt(randomIdx);
        }
        //Shuffling algo

        foreach(string c_name in random_cards_names)
        {
            // Cards start at the stock, face down through a 180 degree x rotation.
            GameObject card = Instantiate(card_prefab, stockPos, Quaternion.Euler(180f, 0, 0));
            // The text before the first '.' is the card name. Its first '_' part is the value and
            // its third is the family, so "queen_of_hearts" gives value "queen" and family
            // "hearts".
            _name = c_name.Split('.')[0];
            _family = _name.Split('_')[2];
            _value = _name.Split('_')[0];

            card.name = _name;
            card.tag = "CARD_tag";

            current_card_manager = card.GetComponent<Card_Manager>();
            current_card_manager.Name = _name;
            current_card_manager.Family = _family;
            current_card_manager.Value = _value;
            current_card_manager.BelongsTo = stock.name;
            // Card_Manager.Start reads this flag and turns the card face down to match.
            current_card_manager.IsHidden = true;
            current_card_manager.IsOnGame = false;
            card_list.Add(card);
        }
    }

    void Create_H()
    {
        h_points = new List<Transform>();
        h = GameObject.FindGameObjectWithTag("H_tag").gameObject;
        // GetComponentsInChildren also returns h's own transform; the name test below leaves out
        // any transform named "H".
        Transform[] all = h.GetComponentsInChildren<Transform>();

        foreach (Transform points in all)
        {
            if (points.name != "H")
                h_points.Add(points);
        }

        // The first h_points.Count shuffled cards go to the points and take each point's y
        // heading, so card_list must hold at least that many cards.
        for (int i = 0; i < h_points.Count; i++)
        {
            card_list[i].transform.position = h_points[i].transform.position;
            transform.rotation = card_list[i].transform.rotation = Quaternion.Euler(card_list[i].transform.eulerAngles.x, h_points[i].transform.eulerAngles.y, card_list[i].transform.eulerAngles.z);
            card_list[i].GetComponent<Card_Manager>().IsOnGame = true;
            card_list[i].GetComponent<Card_Manager>().BelongsTo = h.name;
        }
    }  
}
