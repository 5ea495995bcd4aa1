// The host: does the engine's part for the game scripts. It builds the Intro, Menu and Game scenes
// from plain GameObjects, with the names and tags the scripts look up, runs the frames, turns
// typed commands into clicks, typing and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button's click listener as the editor stores it: a method of a script on the button, and
/// the word it passes, if any.
/// </summary>
public class Click : Component
{
    /// <summary>
    /// The behaviour whose method a click calls; Button puts it on the same object as this Click,
    /// so a copied button's Click is remapped to the copy's own behaviour.
    /// </summary>
    public MonoBehaviour target;
    /// <summary>
    /// A null argument makes the call pass no arguments; otherwise the word is passed as the single
    /// argument.
    /// </summary>
    public string method, argument;
}

public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Boot());
        string line;
        // The quit flag is checked before each read, so a command that calls Application.Quit ends
        // the loop once its screen is printed; end of input ends it too.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>
    /// Registers the scenes and opens the intro, leaving nothing of a game before.
    /// </summary>
    public static string Boot()
    {
        // Scenes must be registered before Boot, because the first Frame looks the scene name up
        // among the registered builders and builds that scene at the end of the frame.
        Engine.Register("Intro", Intro);
        Engine.Register("Menu", Menu);
        Engine.Register("Game", Game);
        Engine.Boot("Intro");
        return Settle();
    }

    /// <summary>
    /// Carries out "click NAME", "type FIELD TEXT" or "key KEY" and returns the screen; a command
    /// that can't be carried out says so and changes nothing.
    /// </summary>
    public static string Command(string line)
    {
        // Only the first space splits: "type Name Ann Lee" gives "type" and "Name Ann Lee", and
        // the type case splits that again into the field "Name" and the text "Ann Lee".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "click":
                // Only active objects count, and the first match in creation order wins, so of two
                // active buttons with the same name the earlier-built one is clicked.
                Click button = Live<Click>().FirstOrDefault(c => c.name == rest);
                if (button == null)
                {
                    return "no active button " + rest;
                }
                // The method is found by name through reflection; a name the script lacks does
                // nothing, and an exception thrown inside it is written to standard error.
                Engine.Call(button.target, button.method, button.argument == null ? null : new object[] { button.argument });
                break;
            case "type":
                string[] field_text = rest.Split(' ', 2);
                InputField field = Live<InputField>().FirstOrDefault(f => f.name == field_text[0]);
                if (field == null)
                {
                    return "no active field " + field_text[0];
                }
                // The setter applies the field's content type and character limit and shows the
                // result in its text component; a command with no text clears the field.
                field.text = field_text.Length > 1 ? field_text[1] : string.Empty;
                break;
            case "key":
                // The word must name a KeyCode member, as in "key Escape".
                if (!Enum.TryParse(rest, out KeyCode key))
                {
                    return "no key " + rest;
                }
                // The key reads as down only during the frame that Settle runs next.
                Engine.Press(key);
                break;
            default:
                return "unknown command " + line;
        }
        return Settle();
    }

    /// <summary>
    /// Runs frames until every new script has started and any scene load is done, then prints the
    /// screen: texts, fields, buttons and, in a game, the hands and the pyramid.
    /// </summary>
    static string Settle()
    {
        // At least one frame runs, so Updates see the command and any pressed key; a scene load
        // ends one frame and its new behaviours start in the next, so a load takes at least two
        // frames.
        do
        {
            Engine.Frame();
        }
        while (!Engine.Settled);

        StringBuilder screen = new StringBuilder("== " + Engine.SceneName + " ==\n");
        // Objects under an input field are skipped, since their text and placeholder appear in the
        // field's own line.
        foreach (GameObject go in Engine.Live().Where(go => go.transform.parent?.GetComponent<InputField>() == null))
        {
            // A UI Text wins over a TextMeshPro text on the same object.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
            if (!string.IsNullOrEmpty(text))
            {
                // Rich-text tags are dropped and whitespace runs collapse: "<b>PRÊTS</b>\n ?"
                // prints as "PRÊTS ?".
                screen.AppendLine(go.name + ": " + Regex.Replace(Regex.Replace(text, "<[^>]*>", string.Empty), @"\s+", " "));
            }
        }
        foreach (InputField f in Live<InputField>())
        {
            // Placeholder text goes in brackets and typed text in quotes; the position is local to
            // the field's parent.
            screen.AppendLine($"field {f.name} [{f.transform.Find("Placeholder").GetComponent<Text>().text}] \"{f.text}\" at {f.transform.localPosition}");
        }
        screen.AppendLine("buttons: " + string.Join(", ", Live<Click>().Select(c => c.name)));
        foreach (Player_Manager p in Live<Player_Manager>())
        {
            // The position is the world one, built from every parent's position, angles and scale.
            screen.AppendLine($"player {p.Name_Text.text} at {p.transform.position}: cards [{Faces(p.MyCards)}] drinks [{p.drinkText.text}]");
        }
        H_Script h = Live<H_Script>().FirstOrDefault();
        if (h != null)
        {
            // Only the first ten entries of the array are printed.
            screen.AppendLine("pyramid: [" + Faces(h.Cards_Mgr_Array.Take(10).Select(c => c.gameObject)) + "]");
        }
        return screen.ToString();
    }

    static string Faces(IEnumerable<GameObject> cards)
    {
        // A hidden card prints "back"; otherwise it prints the name of the texture on its Front
        // child's material, which Resources takes from the file name without its extension.
        return string.Join(" ", cards.Select(c => c.GetComponent<Card_Manager>().IsHidden ? "back" : c.transform.Find("Front").GetComponent<MeshRenderer>().material.mainTexture.name));
    }

    static IEnumerable<T> Live<T>()
    {
        // Each object gives at most its first component of type T; results follow creation order
        // and skip inactive objects.
        return Engine.Live().Select(go => go.GetComponent<T>()).Where(c => c != null);
    }

    static void Intro()
    {
        // Both buttons call the same method with no argument, each on its own Intro_Script.
        Button<Intro_Script>(null, "Ok Button", "Load_Or_Quit");
        Button<Intro_Script>(null, "Quit Button", "Load_Or_Quit");
    }

    static void Menu()
    {
        GameObject lang = Make("Language Manager");
        GameObject menu = Make("Menu Panel");
        GameObject rules = Make("Rules Panel");
        // rect is a field, not a property, so this assignment sets the height on the transform's
        // own Rect.
        Make("Select Panel", menu, rect: true).GetComponent<RectTransform>().rect.height = 300;
        Button<Plus_Minus_Btn_Script>(menu, "Plus_+1", "Plus_Minus_Player", "plus");
        Button<Plus_Minus_Btn_Script>(menu, "Plus_-1", "Plus_Minus_Player", "minus");
        Button<Add_Player_Script>(menu, "OK Button", "Save_Players").lang_manager = lang;
        // The menu's Rules button and the rules panel's Back button both get the same two panels.
        foreach (Show_Rules_Script rs in new[] { Button<Show_Rules_Script>(menu, "Rules button", "Show_Rules"), Button<Show_Rules_Script>(rules, "Back Button", "Show_Rules") })
        {
            rs.menu_panel = menu;
            rs.rules_panel = rules;
        }
        Label(rules, "Rules Text", "Quatre manches pour deviner la carte suivante, puis la pyramide.");

        // The field is built whole, children included, before Prefab takes its tree out of the
        // scene; textComponent must be set because setting text writes to it.
        GameObject field = Make("Input Field", null, "PL_INPUT_NAME_TAG", rect: true);
        field.AddComponent<Control_IF_Script>();
        field.AddComponent<InputField>().textComponent = Make("Text", field).AddComponent<Text>();
        Make("Placeholder", field).AddComponent<Text>();
        GameObject npm = Make("Number Player Manager", null, "NPM_tag");
        // Prefab removes the field from the scene, so no Find sees it and no script on it runs;
        // only its copies appear.
        npm.AddComponent<Number_Player_Script>().IF_prefab = Engine.Prefab(field);
        GameObject pg = Make("Players Getter", null, "PG_tag");
        pg.AddComponent<Player_Getter_Script>();
        Start_Menu_Script start = Make("Start Menu").AddComponent<Start_Menu_Script>();
        // The manager and the getter leave the scene the same way, so only their copies can be
        // found by tag.
        start.number_player_manager = Engine.Prefab(npm);
        start.players_getter = Engine.Prefab(pg);
    }

    static void Game()
    {
        Make("Stock", null, "Stock_tag").transform.localPosition = new Vector3(-8, 0, 0);
        GameObject h = Make("H", null, "H_tag");
        // Point i sits at x = i - 4.5, so the ten points run from -4.5 to 4.5, one unit apart.
        for (int i = 0; i < 10; i++)
        {
            Make("Point " + i, h).transform.localPosition = new Vector3(i - 4.5f, 0, 0);
        }
        Make("Table", null, "GP_tag").transform.localScale = new Vector3(16, 12, 1);

        GameObject card = Make("Card");
        card.AddComponent<Card_Manager>();
        // Each copy of the card gets its own materials, because MeshRenderer clones its material.
        Make("Front", card).AddComponent<MeshRenderer>();
        Make("Back", card).AddComponent<MeshRenderer>();

        GameObject player = Make("Player");
        Player_Manager pm = player.AddComponent<Player_Manager>();
        pm.Name_Text = Label(player, "Name Text", string.Empty);
        pm.cards_holder = Make("Cards Holder", player).transform;
        // Children of the holder are stretched four times along x in world space: a card at local
        // x 0.5 ends up 2 units right of the holder.
        pm.cards_holder.localScale = new Vector3(4, 1, 1);
        pm.selectPanel = Panel(player, "Select");
        pm.aroundPanel = Panel(player, "Around Panel");
        pm.drinkPanel = Panel(player, "Drink Panel");
        // The drink text sits three panels deep; Copy remaps these fields so each player copy
        // points at its own children.
        pm.drinkText = Label(Panel(Panel(pm.drinkPanel, "InnerPanel"), "NumberPanel"), "Drink Text", string.Empty);

        GameObject h_manager = Make("H Manager", null, "H_MGR_tag");
        h_manager.AddComponent<H_Script>();

        GameObject ui = Make("Main UI", null, "MAIN_UI_tag");
        GameObject main = Make("Main Panel", ui);
        Label(main, "Main Text", "PRÊTS ?", "MAIN_TXT_tag");
        Button<Btn_Script>(main, "Start Button", "H_NextRound");
        Answers(main, "R1 Buttons", "red", "black");
        GameObject r2_r3 = Answers(main, "R2_R3 Buttons", "Pos", "Neg", "Egal");
        // Find reaches inactive children too, so these labels go on the hidden Pos and Neg
        // buttons.
        Label(r2_r3.transform.Find("Pos").gameObject, "TextPos", "PLUS");
        Label(r2_r3.transform.Find("Neg").gameObject, "TextNeg", "MOINS");
        Answers(main, "R4 Buttons", "clubs", "diamonds", "hearts", "spades");
        // The Right and Wrong panels start hidden, and their labels with them.
        Label(Make("Right Panel", main, active: false), "RightMore", string.Empty);
        Label(Make("Wrong Panel", main, active: false), "WrongMore", string.Empty);
        // This button starts hidden; the H Panel's button of the same name is built later, so a
        // click by that name takes this one whenever both are active.
        Button<Btn_Script>(main, "Next Button", "H_NextPlayer").gameObject.SetActive(false);
        GameObject h_panel = Make("H Panel", ui);
        GameObject temp = Make("Temp Panel", h_panel);
        Label(temp, "TempText1", "LA PYRAMIDE");
        Label(temp, "TempText2", "LES DEUX DERNIÈRES CARTES");
        Label(Button<Btn_Script>(h_panel, "Next Button", "H_CheckHResults").gameObject, "NextText", "SUIVANT");
        Button<Btn_Script>(h_panel, "Ok Button", "H_Start_next_part");

        GameObject pause = Make("Pause UI", null, "PAUSE_UI_tag");
        Button<Btn_Script>(pause, "Continue Button", "H_continue_game");
        GameObject end = Make("End UI", null, "END_UI_tag");
        // The two end buttons call the same method and differ only by their argument.
        Button<Btn_Script>(end, "Replay Button", "H_Choose_End_Game", "replay");
        Button<Btn_Script>(end, "Menu Button", "H_Choose_End_Game", "end");

        // Card, player, H manager and the three UIs leave the scene as prefabs below, so only the
        // Instantiator, Stock, H with its points and Table stay live.
        Instantiator_Script inst = Make("Instantiator").AddComponent<Instantiator_Script>();
        inst.card_prefab = Engine.Prefab(card);
        inst.player_prefab = Engine.Prefab(player);
        inst.h_manager_prefab = Engine.Prefab(h_manager);
        inst.ui_prefab = Engine.Prefab(ui);
        inst.pause_prefab = Engine.Prefab(pause);
        inst.end_prefab = Engine.Prefab(end);
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true, bool rect = false)
    {
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.tag = tag;
        // An inactive object hides its whole subtree, since activeInHierarchy checks every parent.
        go.SetActive(active);
        if (parent != null)
        {
            // Local values are kept, so a position set on a child is read relative to this parent.
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static GameObject Panel(GameObject parent, string name)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    static TextMeshProUGUI Label(GameObject parent, string name, string text, string tag = "Untagged")
    {
        TextMeshProUGUI t = Make(name, parent, tag).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static T Button<T>(GameObject parent, string name, string method, string argument = null) where T : MonoBehaviour, new()
    {
        GameObject go = Make(name, parent);
        // The behaviour sits on the button itself, and Button returns it so callers can set its
        // fields.
        Click click = go.AddComponent<Click>();
        click.target = go.AddComponent<T>();
        click.method = method;
        click.argument = argument;
        return (T)click.target;
    }

    /// <summary>
    /// A hidden group of answer buttons, each named for the answer it gives.
    /// </summary>
    static GameObject Answers(GameObject parent, string name, params string[] answers)
    {
        // The group starts hidden; every answer button calls H_CheckAnswer with no argument, so
        // the buttons differ only by name.
        GameObject group = Make(name, parent, active: false);
        foreach (string answer in answers)
        {
            Button<Btn_Script>(group, answer, "H_CheckAnswer");
        }
        return group;
    }
}
