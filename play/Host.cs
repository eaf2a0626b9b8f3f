// The start's host: does Unity's part for the console. It opens the first scene, runs frames, turns
// typed commands into mouse messages and prints the screen as a player would read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host
{
    static readonly string[] CardPlaces =
    {
        "OpponentHand", "OpponentDeck", "OpponentCardShuffler", "OpponentDiscardedCards", "OpponentIntroCards", "OpponentPlayedCards",
        "CardFight", "PresentationSlot", "CardStore", "UnusedStoreCards",
        "PlayerPlayedCards", "PlayerIntroCards", "PlayerDiscardedCards", "PlayerCardShuffler", "PlayerDeck", "PlayerHand"
    };

    GameObject _hovered;

    /// <summary>
    /// Starts in MainMenu, as Unity opens the first scene.
    /// </summary>
    public Host()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        RunUntilIdle();
    }

    /// <summary>
    /// Runs one command (click PATH, hover PATH, wait SECONDS or show), then frames until the game
    /// waits for the player, and returns the screen; a command it can't run is said in one line.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        if (verb == "click" || verb == "hover")
        {
            var target = Find(argument);
            if (target == null) return "nothing found at '" + argument + "'\n";
            if (target != _hovered)
            {
                if (_hovered) _hovered.SendMessage("OnMouseExit");
                _hovered = target;
                target.SendMessage("OnMouseEnter");
            }
            if (verb == "click") target.SendMessage("OnMouseDown");
        }
        else if (verb == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.RunSeconds(seconds);
        }
        else if (verb != "show")
        {
            return "unknown command '" + command + "': try click PATH, hover PATH, wait SECONDS, show or quit\n";
        }
        RunUntilIdle();
        return Screen();
    }

    /// <summary>
    /// PATH is an object's name, then /N for its N-th child from 0, as often as needed.
    /// </summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var found = GameObject.Find(parts[0]);
        foreach (string part in parts.Skip(1))
        {
            if (found == null || !int.TryParse(part, out int index) || index < 0 || index >= found.transform.childCount) return null;
            found = found.transform.GetChild(index).gameObject;
        }
        return found;
    }

    /// <summary>
    /// Runs frames until no coroutine has waited on time for a second, so the moves have settled;
    /// ten minutes of game time at most, so a stuck game still returns.
    /// </summary>
    static void RunUntilIdle()
    {
        for (int idleFrames = 0, frames = 0; idleFrames < 60 && frames < 36000; frames++)
        {
            Engine.Frame();
            idleFrames = Engine.WaitsOnTime ? 0 : idleFrames + 1;
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder("== " + Engine.SceneName + " ==\n");
        if (Engine.SceneName == "MainMenu")
        {
            screen.Append("help: " + (Shows("Help", "ShowHelp") ? "shown" : "hidden") + "\n");
            return screen.ToString();
        }
        if (Shows("MainUI", "ShowMainButton")) screen.Append("main button: " + Text("MainButton") + "\n");
        if (Shows("MainUI", "ShowInfoBar")) screen.Append("info bar: " + Text("InfoBar") + "\n");
        if (Shows("MainUI", "ShowWinBar")) screen.Append("win bar: " + Text("WinBar") + "\n");
        if (Shows("PlayerUI", "ShowBubble")) screen.Append("you say: " + Text("PlayerBubble") + "\n");
        if (Shows("OpponentUI", "ShowBubble")) screen.Append("opponent says: " + Text("OpponentBubble") + "\n");
        screen.Append("lives: you " + Text("PlayerPoints") + ", opponent " + Text("OpponentPoints") + "; your coins: " + GameObject.Find("PlayerUI").GetComponent<PlayerUI>().CoinsCount + "\n");
        var sounds = GameObject.Find("GameSoundManager").GetComponent<AudioSource>().played;
        screen.Append("sounds: " + string.Join(", ", sounds.Select(clip => clip.name)) + "\n");
        sounds.Clear();
        foreach (string place in CardPlaces)
        {
            var cards = CardsAt(GameObject.Find(place)).Select(Describe).ToList();
            if (cards.Count > 0) screen.Append(place + ": " + string.Join(" | ", cards) + "\n");
        }
        return screen.ToString();
    }

    static bool Shows(string name, string parameter) => GameObject.Find(name).GetComponent<Animator>().GetBool(parameter);

    static string Text(string name) => OneLine(GameObject.Find(name).GetComponent<TextMesh>().text);

    static string OneLine(string text) => string.Join(" ", (text ?? "").Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));

    /// <summary>
    /// A place's cards in its own order (a line's slots, a pile from the bottom), else its children.
    /// </summary>
    public static IEnumerable<Card> CardsAt(GameObject place)
    {
        var hand = place.GetComponent<CardHand>();
        var line = place.GetComponent<CardLine>();
        var pile = place.GetComponent<CardPile>();
        if (hand) return Enumerable.Range(0, hand.NumberOfCards).Select(hand.GetCard);
        if (line) return Enumerable.Range(0, line.NumberOfCards).Select(line.GetCard);
        if (pile) return Enumerable.Range(0, pile.NumberOfCards).Select(pile.GetCard);
        return Enumerable.Range(0, place.transform.childCount).Select(i => place.transform.GetChild(i).GetComponent<Card>()).Where(card => card);
    }

    static string Describe(Card card)
    {
        if ((card.transform.rotation * Vector3.up).y < 0) return "face down";
        var cardParams = card.Params;
        return cardParams.CardType + " price " + cardParams.Price + " coins " + cardParams.Coins + " points " + cardParams.Points
            + (cardParams.ModifierType == CardParams.CardModifierTypeEnum.None ? "" : " \"" + OneLine(cardParams.ModifierText()) + "\"")
            + (card.DoubleCoins ? " [2x coins]" : "") + (card.DoublePoints ? " [2x damage]" : "") + (card.ModifierIsDisabled ? " [disabled]" : "");
    }
}
