/*
 * Holds one card's identity, owner and pose on the table. Instantiator_Script sets its name,
 * family, value and hidden flag, and Start then works out the numeric rank and colour, loads the
 * face texture and applies the facing. H_Script moves cards with GoesTo and flips them with Shows.
 * It also reads Number, Color and Family to judge answers and count drinks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Card_Manager : MonoBehaviour
{
    public GameObject stock;
    private GameObject front;

    private int _number;

    private float hide_rot;
    
    private float def_scale_x;
    private float def_scale_z;

    private float scale_changer;

    private string _name;
    private string _value;
    private string _color;
    private string _family;
    private string _belongs_to;

    private bool _is_hidden;
    private bool _is_on_game;

    /// <summary>
    /// Only face cards and aces are mapped here, ace ranking highest at 14; Start fills the map
    /// through Define_Dict.
    /// </summary>
    private Dictionary<string, int> _value_number = new Dictionary<string, int>();

    // Start is called before the first frame update, once Instantiator_Script has set Family, Value
    // and IsHidden
    void Start()
    {
        Define_Dict();
        // A value found in the map, such as "queen", becomes 12, while "7" is parsed to 7; any
        // other text that isn't a number makes int.Parse throw.
        _number = _value_number.ContainsKey(_value) ? _value_number[_value] : int.Parse(_value);
        _color = (_family == "hearts" || _family == "diamonds") ? "red" : "black";
        stock = GameObject.FindGameObjectWithTag("Stock_tag");

        def_scale_x = transform.localScale.x;
        def_scale_z = transform.localScale.z;
        hide_rot = 180f;
        scale_changer = 0.6f;

        front = transform.Find("Front").gameObject;
        // The face texture is loaded from the Cards resource folder under this GameObject's name,
        // so that name must match a texture there.
        front.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Cards/" + name);
        // Passing the preset flag through Shows sets the z roll to match it, so a card marked
        // hidden starts face down.
        Shows(!_is_hidden);
    }

    private void Define_Dict()
    {
        _value_number.Add("jack", 11);
        _value_number.Add("queen", 12);
        _value_number.Add("king", 13);
        _value_number.Add("ace", 14);
    }

    public void GoesTo(string entity_name)
    {
        Vector3 scale;
        // The target is looked up by GameObject name and needs the stock found in Start. A card
        // moving into a player's hand is scaled by 0.6 in x and z, so a default width of 1 becomes
        // 0.6; any other target gets the default scale back.
        GameObject go = GameObject.Find(entity_name);
        if (go.tag != "PLAYER_tag")
        {
            scale = new Vector3(def_scale_x, 1f, def_scale_z);
        }
        else
        {
            scale = new Vector3(def_scale_x * scale_changer, 1f, def_scale_z * scale_changer);
        }
        
        _belongs_to = go.name;
        // Only a move to the stock takes the card out of play.
        _is_on_game = (go.name != stock.name);
        transform.position = go.transform.position;
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, go.transform.eulerAngles.y, transform.eulerAngles.z);
        transform.localScale = scale;

        if (go.tag == "PLAYER_tag")
        {
            go.GetComponent<Player_Manager>().AdaptTransformMyCards();
        }
    }

    public void Shows(bool show)
    {
        _is_hidden = !show;

        // Face down is a 180 degree z roll; x and y are kept, so a card flipped in place keeps the
        // heading GoesTo gave it.
        float rot = _is_hidden ? hide_rot : 0;
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, rot);
    }

    public string Value
    {
        get { return _value; } 
        set { _value = value; }
    }

    public int Number
    {
        get { return _number; }
        set { _number = value; }
    }

    public string Color
    {
        get { return _color; }
    }

    public string Family
    {
        get { return _family; }
        set { _family = value; }
    }

    public string Name {
        get { return _name; }
        set { _name = value; }
    }

    public string BelongsTo
    {
        get { return _belongs_to; }
        set { _belongs_to = value; }
    }

    public bool IsHidden
    {
        get { return _is_hidden; }
        set { _is_hidden = value; }
    }

    public bool IsOnGame
    {
        get { return _is_on_game; }
        set { _is_on_game = value; }
    }
}
