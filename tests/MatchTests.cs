/*
 * Drives whole matches through the start's Host by named clicks and checks the result on the
 * scene's objects and the returned screen text. The tests cover the menu-to-match flow, dealing
 * and picking, buying in the store, the opponent's purchase, the next round, the end of a match,
 * restart and home, button waits, card sound throttling and the shuffler. Each test begins from a
 * new Host, built directly or through the Game helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;
using Type = CardParams.CardTypeEnum;

public class MatchTests
{
    [Fact]
    public void MainOpensWithFullLivesFiveCardDecksAndStartMatch()
    {
        var host = new Host();
        string screen = host.Run("click StartButton");
        Assert.Contains("main button: Start match!", screen);
        Assert.Contains("lives: you 10, opponent 10", screen);
        foreach (string deck in new[] { "PlayerDeck", "OpponentDeck" })
        {
            var cards = Cards(deck);
            Assert.Equal(5, cards.Count);
            // The starter deck holds the three basic types in the order Rock, Paper, Scissors, and
            // every card after them carries a modifier whose name ends in CardTransformation.
            Assert.Equal(new[] { Type.Rock, Type.Paper, Type.Scissors }, cards.Take(3).Select(card => card.Params.CardType));
            Assert.All(cards.Skip(3), card => Assert.EndsWith("CardTransformation", card.Params.ModifierType.ToString()));
        }
    }

    [Fact]
    public void StartMatchFillsBothHands()
    {
        StartMatch();
        Assert.Equal(5, Get<CardHand>("PlayerHand").NumberOfCards);
        Assert.Equal(5, Get<CardHand>("OpponentHand").NumberOfCards);
        // Filling two five-card hands from five-card decks leaves the player's deck empty.
        Assert.Empty(Cards("PlayerDeck"));
    }

    [Fact]
    public void ThreePicksFillBothLinesCountTheCoinsAndShowFight()
    {
        string screen = PickThree(StartMatch());
        Assert.Equal(3, Cards("PlayerPlayedCards").Count);
        Assert.Equal(3, Cards("OpponentPlayedCards").Count);
        Assert.Contains("main button: Fight!", screen);
        Assert.Contains("your coins: 3", screen);
    }

    [Fact]
    public void BuyingTakesThePriceAndRefillsTheStoreWhileAnUnaffordableCardStays()
    {
        var host = OpenStore();
        // The store opens holding four cards, so the two added here sit at index 4 (dear, price 9)
        // and index 5 (cheap, price 2).
        var store = Get<CardHand>("CardStore");
        var dear = Spawn(Params(Type.Rock, price: 9));
        var cheap = Spawn(Params(Type.Paper, price: 2));
        store.AddCard(dear);
        store.AddCard(cheap);
        // The player has 3 coins from the first round, so the price-9 card can't be bought: the
        // store keeps its 6 cards and the coins stay at 3.
        host.Run("click CardStore/4");
        Assert.Equal(6, store.NumberOfCards);
        Assert.Equal(3, Get<PlayerUI>("PlayerUI").CoinsCount);
        // Buying the price-2 card leaves 3 - 2 = 1 coin and sends the card to the player's discard
        // pile. The store is refilled back to 6, and the unaffordable card keeps index 4.
        string screen = host.Run("click CardStore/5");
        Assert.Contains("your coins: 1", screen);
        Assert.Equal(cheap, Cards("PlayerDiscardedCards").Last());
        Assert.Equal(6, store.NumberOfCards);
        Assert.Equal(dear, store.GetCard(4));
    }

    [Fact]
    public void OpponentBuysTheLastCardItCanAffordAfterOk()
    {
        var host = OpenStore();
        var store = Get<CardHand>("CardStore");
        while (store.NumberOfCards > 0) Get<CardPile>("UnusedStoreCards").AddCard(store.ReleaseCard(store.GetFirstCard()));
        var chosen = new[] { Params(Type.Rock, price: 2), Params(Type.Paper, price: 3), Params(Type.Scissors, price: 4) }.Select(Spawn).ToList();
        chosen.ForEach(store.AddCard);
        string screen = host.Run("click MainButton");
        Assert.Contains("main button: Ok", screen);
        Assert.Contains("opponent says: I'm buying.", screen);
        // With prices 2, 3 and 4 the opponent takes index 1 (price 3), the last card in store
        // order that it can pay for, so the price-4 card is beyond its coins. The purchase is
        // shown in the presentation slot while the button reads Ok.
        Assert.Equal(chosen[1], Cards("PresentationSlot").Single());
        host.Run("click MainButton");
        // Either place is accepted, since the assertion only needs the bought card to end up among
        // the opponent's cards.
        Assert.Contains(chosen[1], Cards("OpponentHand").Concat(Cards("OpponentDeck")));
        // The card the opponent passed over is back in the unused pile once Ok is clicked.
        Assert.Contains(chosen[0], Cards("UnusedStoreCards"));
    }

    [Fact]
    public void ContinueStartsTheNextRoundAndTheRefillReshufflesTheDiscardPile()
    {
        var host = OpenStore();
        // Snapshots the player's five cards, split between hand and discard pile, before the next
        // round deals.
        var playerCards = Cards("PlayerHand").Concat(Cards("PlayerDiscardedCards")).ToList();
        string screen = host.Run("click MainButton");
        while (screen.Contains("main button: Ok")) screen = host.Run("click MainButton");
        Assert.Equal(5, Get<CardHand>("PlayerHand").NumberOfCards);
        Assert.Equal(5, Get<CardHand>("OpponentHand").NumberOfCards);
        Assert.Empty(Cards("PlayerDiscardedCards"));
        // With an empty deck and nothing bought, the refill must shuffle the whole discard pile
        // back in, so the new hand is exactly the snapshot.
        Assert.True(playerCards.ToHashSet().SetEquals(Cards("PlayerHand")));
        host.Run("click PlayerHand/0");
        Assert.Single(Cards("PlayerPlayedCards"));
    }

    [Fact]
    public void WinAndDefeatBarsLeadBackToTheMenu()
    {
        // A 10-point rock plus two 1-point rocks take 12 lives against scissors, more than the
        // opponent's 10.
        var host = PlayToFight(new[] { Params(Type.Rock, 10), Params(Type.Rock), Params(Type.Rock) },
                               new[] { Params(Type.Scissors), Params(Type.Scissors), Params(Type.Scissors) });
        string screen = host.Run("click MainButton");
        Assert.Contains("win bar: Congratulations! You have won.", screen);
        Assert.Contains("main button: Awesome!", screen);
        Assert.StartsWith("== MainMenu ==", host.Run("click MainButton"));

        host = PlayToFight(new[] { Params(Type.Scissors), Params(Type.Scissors), Params(Type.Scissors) },
                           new[] { Params(Type.Rock, 10), Params(Type.Rock), Params(Type.Rock) });
        screen = host.Run("click MainButton");
        Assert.Contains("win bar: You have been defeated!", screen);
        // The player takes 12 damage against 10 lives, yet the screen shows 0, so the lives shown
        // don't go below zero.
        Assert.Contains("lives: you 0, opponent 10", screen);
        Assert.StartsWith("== MainMenu ==", host.Run("click MainButton"));
    }

    [Fact]
    public void RestartReloadsMainAndHomeLoadsTheMenu()
    {
        var host = StartMatch();
        string screen = host.Run("click RestartButton");
        Assert.Contains("main button: Start match!", screen);
        // After restart the main scene is loaded again at its start, so the hands are empty and
        // the button asks to start a match.
        Assert.Equal(0, Get<CardHand>("PlayerHand").NumberOfCards);
        Assert.StartsWith("== MainMenu ==", host.Run("click HomeButton"));
    }

    [Fact]
    public void AWaitRegisteredWhileAClickRunsFiresOnTheNextClick()
    {
        var host = new Host();
        host.Run("click StartButton");
        int main = 0, bubble = 0;
        var mainUI = Get<MainUI>("MainUI");
        // Each callback registers a second wait while it runs. Two clicks are needed to reach 2,
        // which shows that a wait registered during a click isn't fired by that same click.
        mainUI.WaitForMainButtonPressed(() => { main++; mainUI.WaitForMainButtonPressed(() => main++); });
        var playerUI = Get<PlayerUI>("PlayerUI");
        playerUI.WaitForBubbleButtonPressed(() => { bubble++; playerUI.WaitForBubbleButtonPressed(() => bubble++); });
        host.Run("click MainButton");
        host.Run("click MainButton");
        host.Run("click PlayerBubble");
        host.Run("click PlayerBubble");
        Assert.Equal(2, bubble);
        Assert.Equal(2, main);
    }

    [Fact]
    public void CardSoundsPlayOnceAFrameAndAgainAfterTheDelay()
    {
        var host = new Host();
        host.Run("click StartButton");
        var sounds = Get<AudioSource>("GameSoundManager").played;
        sounds.Clear();
        // Five calls in one frame give a single sound.
        for (int i = 0; i < 5; i++) Get<GameSoundManager>("GameSoundManager").PlayCardSound(1);
        Assert.Single(sounds);
        // One engine frame is enough for the next card sound to play.
        Engine.Frame();
        Get<GameSoundManager>("GameSoundManager").PlayCardSound(1);
        Assert.Equal(2, sounds.Count);
        Assert.StartsWith("Card", sounds[1].name);
    }

    [Fact]
    public void ShufflerCanEndInEitherOrder()
    {
        new Host().Run("click StartButton");
        var shuffler = Get<CardShuffler>("PlayerCardShuffler");
        var rock = Get<MainDeck>("MainDeck").SpawnBasicRockCard();
        var paper = Get<MainDeck>("MainDeck").SpawnBasicPaperCard();
        var orders = new HashSet<bool>();
        // Each pass adds rock then paper, shuffles, and waits a second of engine time before
        // taking the bottom card and emptying the shuffler. If both orders were equally likely, 60
        // passes would all end alike with odds of 2 × 0.5^60 = 2^-59. The loop stops as soon as
        // both orders have been seen.
        for (int i = 0; i < 60 && orders.Count < 2; i++)
        {
            shuffler.AddCard(rock);
            shuffler.AddCard(paper);
            shuffler.ShuffleCards();
            Engine.RunSeconds(1);
            orders.Add(shuffler.ReleaseBottomCard() == rock);
            shuffler.ReleaseBottomCard();
        }
        Assert.Equal(2, orders.Count);
    }
}
