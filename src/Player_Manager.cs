/*
 * Spreads the cards owned by this player evenly along its cards holder and colours its panels.
 * GetMyCards keeps the Card_Manager entries whose BelongsTo equals this object's name and finds
 * each card object by name. AdaptTransformMyCards calls it first, then moves each card and raises
 * its render queue by its index. The colour setters change only the Image colours of the select
 * panel, the drink panel and the drink sub-panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Player_Manager : MonoBehaviour
{

    public TextMeshProUGUI Name_Text;
    public Transform cards_holder;
    public GameObject selectPanel, drinkPanel, aroundPanel;
    public TextMeshProUGUI drinkText;

    GameObject drinkInnerPanel, drinkUnderInnerPanel;
    Card_Manager[] cards_mgr_array;
    List<GameObject> myCards, card_fb, under_panels;
    int nb_myCards, default_renderQ;
    float ch_width;


    // Start is called before the first frame update
    void Start()
    {
        // The holder's world x scale serves as the length the cards are spread over.
        ch_width = cards_holder.lossyScale.x;
        myCards = new List<GameObject>();
        under_panels = new List<GameObject>();
        drinkInnerPanel = drinkPanel.transform.Find("InnerPanel").gameObject;
        drinkUnderInnerPanel = drinkInnerPanel.transform.Find("NumberPanel").gameObject;

        // These panels get only the drink alpha in SetMyDrinkColor and keep their own RGB.
        under_panels.Add(drinkInnerPanel);
        under_panels.Add(drinkUnderInnerPanel);
        under_panels.Add(aroundPanel);
    }


    public void AdaptTransformMyCards()
    {
        GetMyCards();

        for (int i = 0; i < nb_myCards; i++)
        {

            float posX, posZ, unit_pos;
            Transform card_trans = myCards[i].transform;
            Vector3 ch_pos = cards_holder.position;

            // Offset from the holder's start: with width 6 and two cards, the offsets are 2 and 4,
            // so cards never sit on the ends.
            unit_pos = ch_width / (nb_myCards + 1) * (i + 1);

            // Whichever of x or z the player's right points along most is the axis the cards are
            // spread on. Its sign picks the end the cards start from, and the other axis and the
            // height stay as they were.
            if (transform.right.x > 0.5 || transform.right.x < -0.5)
            {
                posX = transform.right.x > 0
                       ? ch_pos.x - ch_width / 2 + unit_pos
                       : ch_pos.x + ch_width / 2 - unit_pos;

                posZ = card_trans.position.z;
            }
            else
            {
                posZ = transform.right.z > 0
                       ? ch_pos.z - ch_width / 2 + unit_pos
                       : ch_pos.z + ch_width / 2 - unit_pos;
                posX = card_trans.position.x;
            }


            myCards[i].transform.position = new Vector3(posX, card_trans.position.y, posZ);

            // set renderQueue
            card_fb = new List<GameObject>();
            card_fb.Add(myCards[i].transform.Find("Front").gameObject);
            card_fb.Add(myCards[i].transform.Find("Back").gameObject);

            foreach (GameObject go in card_fb)
            {
                if (i == 0)
                {
                    default_renderQ = go.GetComponent<MeshRenderer>().material.renderQueue;
                }
                // Each card's faces get the base queue plus the card's index, so later cards in
                // the list draw over earlier ones.
                go.GetComponent<MeshRenderer>().material.renderQueue = default_renderQ + i;
            }
        }
    }

    public void GetMyCards()
    {
        myCards.Clear();
        cards_mgr_array = GameObject.FindGameObjectWithTag("H_MGR_tag").GetComponent<H_Script>().Cards_Mgr_Array;

        foreach (Card_Manager cmp in cards_mgr_array)
        {
            if (cmp.BelongsTo == name)
            {
                myCards.Add(GameObject.Find(cmp.Name));
            }
        }

        nb_myCards = myCards.Count;
    }


    public void SetMyAlpha(int alpha)
    {
        Color c = selectPanel.GetComponent<Image>().color;
        // Color channels run from 0 to 1, so an int alpha of 1 is already fully opaque.
        c.a = alpha;
        selectPanel.GetComponent<Image>().color = c;
    }

    public void SetMyDrinkColor(int pA, int pR, int pG, int pB)
    {
        Color c = new Color();

        c.a = pA / 255f;
        c.r = pR / 255f;
        c.g = pG / 255f;
        c.b = pB / 255f;

        drinkPanel.GetComponent<Image>().color = c;

        foreach (var under_panel in under_panels)
        {
            c = under_panel.GetComponent<Image>().color;
            c.a = pA / 255f;

            under_panel.GetComponent<Image>().color = c;
        }
    }

    public void SetMyColor(int r, int g, int b)
    {
        Color c = selectPanel.GetComponent<Image>().color;
        c.r = r;
        c.g = g;
        c.b = b;
        selectPanel.GetComponent<Image>().color = c;
    }

    public List<GameObject> MyCards
    {
        get { return myCards; }
    }




}
