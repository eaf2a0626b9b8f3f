using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Modifier = CardParams.CardModifierTypeEnum;
using Type = CardParams.CardTypeEnum;

// The engine stand-in is static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's host and its scenes, placing chosen cards with the game's
/// own calls.
/// </summary>
static class Game
{
    public static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    public static List<Card> Cards(string place) => Host.CardsAt(GameObject.Find(place)).ToList();

    public static CardParams Params(Type type, int points = 1, Modifier modifier = Modifier.None, Type target = Type.Undefined, int coins = 1, int price = 1)
        => new CardParams(type, modifier, target, price, coins, points);

    public static Card Spawn(CardParams cardParams) => Get<MainDeck>("MainDeck").SpawnCard(cardParams);

    /// <summary>
    /// From the menu to a match whose hands are full.
    /// </summary>
    public static Host StartMatch()
    {
        var host = new Host();
        host.Run("click StartButton");
        host.Run("click MainButton");
        return host;
    }

    /// <summary>
    /// Swaps a hand's cards for the chosen ones; the cards it held go to its owner's discard pile.
    /// </summary>
    public static void Deal(string owner, params CardParams[] cards)
    {
        var hand = Get<CardHand>(owner + "Hand");
        while (hand.NumberOfCards > 0)
        {
            Get<CardPile>(owner + "DiscardedCards").AddCard(hand.ReleaseCard(hand.GetFirstCard()));
        }
        foreach (var cardParams in cards)
        {
            hand.AddCard(Spawn(cardParams));
        }
    }

    /// <summary>
    /// Picks the first card of the player's hand three times; returns the last screen.
    /// </summary>
    public static string PickThree(Host host)
    {
        host.Run("click PlayerHand/0");
        host.Run("click PlayerHand/0");
        return host.Run("click PlayerHand/0");
    }

    /// <summary>
    /// Plays a match's first round with the cards dealt to the fights, and on to the store.
    /// </summary>
    public static Host OpenStore()
    {
        var host = StartMatch();
        PickThree(host);
        host.Run("click MainButton");
        return host;
    }

    /// <summary>
    /// Starts a match, deals the chosen cards and picks all three: the opponent answers each pick
    /// with its first card, so the lines hold the cards in the order given. onFight, when given,
    /// hears every result of the fight, the presentations of the picks included.
    /// </summary>
    public static Host PlayToFight(CardParams[] player, CardParams[] opponent, System.Action<int, int> onFight = null)
    {
        var host = StartMatch();
        Deal("Player", player);
        Deal("Opponent", opponent);
        if (onFight != null) Get<CardFight>("CardFight").FightDidFinishEvent += onFight;
        PickThree(host);
        return host;
    }

    public static string Types(string place) => string.Join(" ", Cards(place).Select(card => card.Params.CardType));
}
