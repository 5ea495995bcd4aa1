/*
 * Drives the card game through text commands to Program and checks either the returned screen text
 * or the Unity objects behind it. Run starts each scenario from Program.Boot and feeds commands in
 * order; later steps call Program.Command directly, so they carry on from the state the earlier
 * commands left. Cards, Next and Hand read the deck array held by the H_Script component. Several
 * tests set a card's Number before answering, which fixes whether an answer is right without
 * depending on the shuffle.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the example's scenes and commands, and reads the printed screen or the
/// scripts' objects.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Goes from intro to a started game with three players: Ok leaves the intro, Plus_+1 adds a
    /// third name field, and OK (upper case) starts the game.
    /// </summary>
    static readonly string[] ToGame = { "click Ok Button", "click Plus_+1", "type 0 Ann", "type 1 Bob", "type 2 Cy", "click OK Button" };
    static readonly string[] Names = { "Ann", "Bob", "Cy" };

    static string Run(params string[] commands)
    {
        // Each Run begins at Program.Boot, so the returned text is the screen after the last
        // command, or the boot screen when no commands are given.
        string screen = Program.Boot();
        foreach (string command in commands)
        {
            screen = Program.Command(command);
        }
        return screen;
    }

    static string[] Buttons(string screen)
    {
        // The dot does not cross a newline, so only the rest of the first "buttons:" line is
        // split. With no such line, the result is one empty string.
        return Regex.Match(screen, "buttons: (.*)").Groups[1].Value.Split(", ");
    }

    static Card_Manager[] Cards()
    {
        return GameObject.FindGameObjectWithTag("H_MGR_tag").GetComponent<H_Script>().Cards_Mgr_Array;
    }

    /// <summary>
    /// The card the next answer deals: dealing goes on from index 10, the stock's first card.
    /// </summary>
    static Card_Manager Next()
    {
        // First throws if every stock card is already on the game.
        return Cards().Skip(10).First(c => !c.IsOnGame);
    }

    static Card_Manager[] Hand(string player)
    {
        // Cards come back in deck order, so index 0 is the first card that player was dealt.
        return Cards().Where(c => c.BelongsTo == player + "_player").ToArray();
    }

    /// <summary>
    /// Answers, reveals and goes on with whatever button is shown, until the screen shows the
    /// given word.
    /// </summary>
    static string PlayUntil(string screen, string word)
    {
        while (!screen.Contains(word))
        {
            // Candidate order matters: Start first, then one answer for each round (colour, Pos,
            // family), then the interlude's Ok, then Next. The answers may be right or wrong; only
            // the flow counts. First throws if none of these buttons is shown.
            screen = Program.Command("click " + new[] { "Start Button", "red", "Pos", "clubs", "Ok Button", "Next Button" }.First(Buttons(screen).Contains));
        }
        return screen;
    }

    [Fact]
    public void IntroOkOpensMenuAndQuitEndsTheProgram()
    {
        Assert.Contains("== Menu ==", Run("click Ok Button"));

        // Main reads commands from the console. Quit is read before Ok, so the menu never appears
        // and the second line is never acted on.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("click Quit Button\nclick Ok Button\n"));
        Program.Main();
        Assert.Contains("== Intro ==", output.ToString());
        Assert.DoesNotContain("== Menu ==", output.ToString());
    }

    [Fact]
    public void RulesButtonShowsRulesAndBackReturns()
    {
        string screen = Run("click Ok Button", "click Rules button");
        Assert.Contains("Rules Text", screen);
        Assert.Equal(new[] { "Back Button" }, Buttons(screen));

        screen = Program.Command("click Back Button");
        Assert.DoesNotContain("Rules Text", screen);
        // Back leads to a screen whose buttons include the menu's OK Button.
        Assert.Contains("OK Button", Buttons(screen));
    }

    [Fact]
    public void NameFieldsGoFromTwoToTenTwoALine()
    {
        string screen = Run("click Ok Button");
        Assert.Contains("field 0 [Joueur 1]", screen);
        Assert.Contains("field 1 [Joueur 2]", screen);
        // Multiline makes ^ match at each line start, so this counts one line per name field.
        Assert.Equal(2, Regex.Matches(screen, "^field ", RegexOptions.Multiline).Count);

        // Nine clicks from two fields would make eleven; the assertion below expects ten, so the
        // count stops there.
        for (int i = 0; i < 9; i++)
        {
            screen = Program.Command("click Plus_+1");
        }
        Assert.Equal(10, Regex.Matches(screen, "^field ", RegexOptions.Multiline).Count);
        // Even-indexed fields sit at x -85 and odd-indexed ones at 85, two to a line.
        Assert.Contains("field 8 [Joueur 9] \"\" at (-85.00, -100.00, 0.00)", screen);
        Assert.Contains("field 9 [Joueur 10] \"\" at (85.00, -100.00, 0.00)", screen);

        for (int i = 0; i < 9; i++)
        {
            screen = Program.Command("click Plus_-1");
        }
        // Nine clicks down from ten would leave one; the count stops at two.
        Assert.Equal(2, Regex.Matches(screen, "^field ", RegexOptions.Multiline).Count);
        Assert.Contains("field 1 [Joueur 2] \"\" at (85.00, 0.00, 0.00)", screen);
    }

    [Fact]
    public void TypedNameKeepsTenLettersAndDigits()
    {
        // "Al-1ce Bob_Cy99" loses its dash, space and underscore, giving "Al1ceBobCy99", which is
        // then cut to its first ten characters.
        Assert.Contains("field 0 [Joueur 1] \"Al1ceBobCy\"", Run("click Ok Button", "type 0 Al-1ce Bob_Cy99"));
    }

    [Fact]
    public void GameStartsOnlyWithTwoDistinctNames()
    {
        // One filled name, or two equal names, leaves the menu on screen.
        Assert.Contains("== Menu ==", Run("click Ok Button", "type 0 Ann", "click OK Button"));
        Assert.Contains("== Menu ==", Run("click Ok Button", "type 0 Ann", "type 1 Ann", "click OK Button"));

        string screen = Run(ToGame);
        Assert.Contains("== Game ==", screen);
        Assert.Equal(3, Regex.Matches(screen, "^player (Ann|Bob|Cy) ", RegexOptions.Multiline).Count);
    }

    [Theory]
    [InlineData(5, 1, 1, 2, 1)]
    [InlineData(6, 2, 1, 2, 1)]
    public void TableDealsPyramidStockAndSeats(int players, int north, int south, int west, int east)
    {
        // Four clicks raise the field count to six. The first `players` fields get names P0, P1
        // and so on, so five or six players sit down.
        Run(new[] { "click Ok Button", "click Plus_+1", "click Plus_+1", "click Plus_+1", "click Plus_+1" }
            .Concat(Enumerable.Range(0, players).Select(i => "type " + i + " P" + i)).Append("click OK Button").ToArray());

        Assert.Equal(52, Cards().Length);
        // The first ten cards form the hidden pyramid, owned by "H". The other 42 are the hidden
        // stock.
        Assert.All(Cards().Take(10), c => Assert.True(c.IsHidden && c.BelongsTo == "H"));
        Assert.All(Cards().Skip(10), c => Assert.True(c.IsHidden && c.BelongsTo == "Stock"));

        Vector3[] seats = GameObject.FindGameObjectsWithTag("PLAYER_tag").Select(p => p.transform.position).ToArray();
        // For 5 players, seats are 1 at z 6, 1 at z -6, 2 at x -8 and 1 at x 8. The sixth player
        // adds a second seat at z 6.
        Assert.Equal(north, seats.Count(p => p.z == 6));
        Assert.Equal(south, seats.Count(p => p.z == -6));
        Assert.Equal(west, seats.Count(p => p.x == -8));
        Assert.Equal(east, seats.Count(p => p.x == 8));
    }

    [Fact]
    public void CardNumberAndColorFollowItsName()
    {
        Run(ToGame);
        foreach (Card_Manager card in Cards())
        {
            string[] parts = card.name.Split("_of_");
            int face = Array.IndexOf(new[] { "jack", "queen", "king", "ace" }, parts[0]);
            // jack to ace map to 11 to 14; other ranks parse from the name, so "10_of_hearts" is
            // 10 and red.
            Assert.Equal(face >= 0 ? 11 + face : int.Parse(parts[0]), card.Number);
            Assert.Equal(parts[1] == "hearts" || parts[1] == "diamonds" ? "red" : "black", card.Color);
        }
    }

    [Fact]
    public void GuessingRoundsGiveRightOrWrongAndDealTheCard()
    {
        string screen = Run(ToGame.Append("click Start Button").ToArray());
        for (int round = 1; round <= 4; round++)
        {
            for (int p = 0; p < 3; p++)
            {
                Assert.Contains("Main Text: MANCHE " + round + " " + Names[p] + ",", screen);
                Card_Manager next = Next();
                // Above any held card, so "Pos" is right in rounds 2 and 3.
                next.Number = 13 + round;
                // Round 1 asks colour, rounds 2 and 3 take "Pos", and round 4 asks the suit. The
                // wrong answer flips red and black, or picks hearts when the right suit is clubs.
                string right = round == 1 ? next.Color : round == 4 ? next.Family : "Pos";
                string wrong = round == 1 ? (right == "red" ? "black" : "red") : round == 4 ? (right == "clubs" ? "hearts" : "clubs") : "Neg";

                // Only Bob, at p == 1, answers wrong. Either way the card is dealt to the player
                // face up and shrunk, and the sip count equals the round number.
                screen = Program.Command("click " + (p == 1 ? wrong : right));
                Assert.Contains((p == 1 ? "WrongMore: " : "RightMore: ") + round + (round == 1 ? " GORGÉE !" : " GORGÉES !"), screen);
                Assert.Equal(Names[p] + "_player", next.BelongsTo);
                Assert.False(next.IsHidden);
                Assert.True(next.transform.localScale.x < 1);
                Assert.Contains(next.name + "]", screen);

                screen = Program.Command("click Next Button");
            }
        }
        // After four rounds of three turns, the pyramid's first interlude text appears.
        Assert.Contains("TempText1", screen);
    }

    [Fact]
    public void RoundTwoAndThreeTiesAndLabels()
    {
        // Plays round 1 for all three players with "red", right or wrong.
        string screen = Run(ToGame.Append("click Start Button").Concat(Enumerable.Repeat(new[] { "click red", "click Next Button" }, 3).SelectMany(c => c)).ToArray());
        Assert.Contains("TextPos: PLUS", screen);
        Assert.Contains("TextNeg: MOINS", screen);
        string[] answers = { "Pos", "Neg", "Egal" };
        for (int p = 0; p < 3; p++)
        {
            // Makes the new card equal the player's first card, so only "Egal" is right, and only
            // Cy gives it.
            Next().Number = Hand(Names[p])[0].Number;
            Assert.Contains(p == 2 ? "RightMore" : "WrongMore", Program.Command("click " + answers[p]));
            screen = Program.Command("click Next Button");
        }

        Assert.Contains("TextPos: EN DEHORS", screen);
        Assert.Contains("TextNeg: ENTRE", screen);
        for (int p = 0; p < 3; p++)
        {
            // Ann and Bob each tie one of their two held cards, so Pos and Neg are wrong. Cy gets
            // 15, above both cards, so Egal is wrong.
            Next().Number = p == 2 ? 15 : Hand(Names[p])[p].Number;
            Assert.Contains("WrongMore", Program.Command("click " + answers[p]));
            Program.Command("click Next Button");
        }
    }

    [Fact]
    public void PyramidRevealsWithMultiplierColoursInterludeAndFin()
    {
        PlayUntil(Run(ToGame), "TempText1");
        string screen = Program.Command("click Ok Button");
        int[] multiplier = { 1, 1, 2, 2, 3, 3, 4, 4, 1, 1 };
        for (int c = 0; c < 10; c++)
        {
            // Giving each pyramid card Ann's first number makes sure Ann always matches at least
            // once.
            Cards()[c].Number = Hand("Ann")[0].Number;
            screen = Program.Command("click Next Button");
            // Before the ninth card, an interlude (TempText2) holds that card hidden until Ok and
            // a further Next.
            if (c == 8)
            {
                Assert.Contains("TempText2", screen);
                Assert.True(Cards()[c].IsHidden);
                Program.Command("click Ok Button");
                screen = Program.Command("click Next Button");
            }
            Assert.False(Cards()[c].IsHidden);
            foreach (string name in Names)
            {
                int matches = Hand(name).Count(h => h.Number == Cards()[c].Number);
                Player_Manager player = GameObject.Find(name + "_player").GetComponent<Player_Manager>();
                // A player's shown sips are matches times that card's multiplier, or empty with no
                // match. For example, two matches on card 4 show "6".
                Assert.Equal(matches > 0 ? (matches * multiplier[c]).ToString() : string.Empty, player.drinkText.text);
            }
            Player_Manager ann = GameObject.Find("Ann_player").GetComponent<Player_Manager>();
            // The panel's red channel alternates by card: 55/255 on even indexes, 210/255 on odd
            // ones.
            Assert.Equal(c % 2 == 0 ? 55 / 255f : 210 / 255f, ann.drinkPanel.GetComponent<UnityEngine.UI.Image>().color.r);
        }
        Assert.Contains("NextText: FIN", screen);
        Func<string[]> sips = () => Names.Select(n => GameObject.Find(n + "_player").GetComponent<Player_Manager>().drinkText.text).ToArray();
        string[] last_sips = sips();
        // Leaving the pyramid through FIN opens the end menu without changing any player's sip
        // text.
        Assert.Contains("Replay Button", Program.Command("click Next Button"));
        Assert.Equal(last_sips, sips());
    }

    [Fact]
    public void EscapePausesAndContinueResumes()
    {
        string screen = Run(ToGame.Append("key Escape").ToArray());
        // Pausing leaves only Continue and hides the main text. Continuing brings back the Start
        // button.
        Assert.Equal(new[] { "Continue Button" }, Buttons(screen));
        Assert.DoesNotContain("Main Text", screen);

        screen = Program.Command("click Continue Button");
        Assert.Equal(new[] { "Start Button" }, Buttons(screen));
    }

    [Fact]
    public void EndMenuReplaysForTheSamePlayersOrGoesBackToMenu()
    {
        PlayUntil(Run(ToGame), "Replay Button");
        string screen = Program.Command("click Replay Button");
        Assert.Equal(new[] { "Start Button" }, Buttons(screen));
        Assert.All(Names, name => Assert.Contains("player " + name + " ", screen));
        // Replay keeps the players but returns all 52 cards face down and 42 to the stock, with 10
        // again in the pyramid.
        Assert.Equal(52, Cards().Count(c => c.IsHidden));
        Assert.Equal(42, Cards().Count(c => c.BelongsTo == "Stock"));

        PlayUntil(screen, "Replay Button");
        screen = Program.Command("click Menu Button");
        Assert.Contains("== Menu ==", screen);
        // Going back to the menu restores two empty default fields and leaves a single PG_tag
        // object.
        Assert.Equal(2, Regex.Matches(screen, "^field \\d \\[Joueur \\d\\] \"\"", RegexOptions.Multiline).Count);
        Assert.Single(GameObject.FindGameObjectsWithTag("PG_tag"));
    }
}
