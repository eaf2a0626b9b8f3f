/*
 * Checks how card modifiers act once both sides have played three cards and reached the fight.
 * Each test builds both hands with Params and plays them through PlayToFight. It then reads the
 * played cards back by object name through Cards and Types, comparing card types in order along
 * with the disabled, transformed and doubling flags. The aliases shorten the nested enum names.
 */
using System.Linq;
using Xunit;
using static Game;
using Modifier = CardParams.CardModifierTypeEnum;
using Type = CardParams.CardTypeEnum;

public class ModifierTests
{
    [Fact]
    public void SwitchBlockerDisablesTheOpponentsPositionSwitcherWhileAnUnblockedOneSwapsTheOtherTwo()
    {
        // The opponent's blocker disables the player's switcher on card 0, so the player's order
        // stays put. The opponent's own switcher on card 2 swaps the two cards before it, so Rock
        // Paper becomes Paper Rock.
        PlayToFight(new[] { Params(Type.Rock, modifier: Modifier.PositionSwitcher), Params(Type.Paper), Params(Type.Scissors) },
                    new[] { Params(Type.Rock, modifier: Modifier.OpponentSwitchBlocker), Params(Type.Paper), Params(Type.Scissors, modifier: Modifier.PositionSwitcher) });
        Assert.Equal("Rock Paper Scissors", Types("PlayerPlayedCards"));
        Assert.True(Cards("PlayerPlayedCards")[0].ModifierIsDisabled);
        Assert.Equal("Paper Rock Scissors", Types("OpponentPlayedCards"));
        Assert.False(Cards("OpponentPlayedCards")[2].ModifierIsDisabled);
    }

    [Fact]
    public void TransformationBlockerStopsTransformationsOfItsTargetOrOfAllCards()
    {
        var opponent = new[] { Params(Type.Rock, modifier: Modifier.OpponentToPaperCardTransformation, target: Type.Rock),
                               Params(Type.Scissors, modifier: Modifier.OpponentToScissorsCardTransformation, target: Type.Paper), Params(Type.Paper) };
        // With its target set to Rock, the blocker disables only the first opponent card. The
        // second opponent card still turns the player's Paper into Scissors, and the player's
        // Rocks stay because the card that would turn them into Paper is off.
        PlayToFight(new[] { Params(Type.Paper, modifier: Modifier.TransformationBlocker, target: Type.Rock), Params(Type.Rock), Params(Type.Rock) }, opponent);
        Assert.Equal(new[] { true, false, false }, Cards("OpponentPlayedCards").Select(card => card.ModifierIsDisabled));
        Assert.Equal("Scissors Rock Rock", Types("PlayerPlayedCards"));

        // With no target, the blocker disables both transforming cards, so the player's hand keeps
        // Paper Rock Rock; the plain Paper is never marked.
        PlayToFight(new[] { Params(Type.Paper, modifier: Modifier.TransformationBlocker), Params(Type.Rock), Params(Type.Rock) }, opponent);
        Assert.Equal(new[] { true, true, false }, Cards("OpponentPlayedCards").Select(card => card.ModifierIsDisabled));
        Assert.Equal("Paper Rock Rock", Types("PlayerPlayedCards"));
    }

    [Fact]
    public void TransformationsTurnEachOpposingCardOfTheirTargetOnce()
    {
        PlayToFight(new[] { Params(Type.Paper, modifier: Modifier.OpponentToRockCardTransformation, target: Type.Scissors),
                            Params(Type.Paper, modifier: Modifier.OpponentToPaperCardTransformation, target: Type.Rock),
                            Params(Type.Rock, modifier: Modifier.OpponentToScissorsCardTransformation, target: Type.Paper) },
                    new[] { Params(Type.Scissors), Params(Type.Rock), Params(Type.Paper) });
        // Scissors becomes Rock, Rock becomes Paper and Paper becomes Scissors. Because the cards
        // end as Rock Paper Scissors rather than going further along the chain, each opposing card
        // is turned once, and the player's own cards are untouched.
        Assert.Equal("Rock Paper Scissors", Types("OpponentPlayedCards"));
        Assert.All(Cards("OpponentPlayedCards"), card => Assert.True(card.WasTransformed));
        Assert.Equal("Paper Paper Rock", Types("PlayerPlayedCards"));
    }

    [Fact]
    public void DoubleCoinsMarksItsTargetAndDoublePointsWithNoTargetMarksAllCards()
    {
        string screen = PlayToFight(new[] { Params(Type.Rock, modifier: Modifier.DoubleCoins, target: Type.Rock, coins: 2), Params(Type.Rock, coins: 3), Params(Type.Paper) },
                                    new[] { Params(Type.Scissors, modifier: Modifier.DoublePoints), Params(Type.Paper), Params(Type.Rock) }).Run("show");
        // With its target set to Rock, DoubleCoins marks both Rock cards, including itself, but
        // not the Paper.
        Assert.Equal(new[] { true, true, false }, Cards("PlayerPlayedCards").Select(card => card.DoubleCoins));
        Assert.Contains("your coins: 11", screen);
        // DoublePoints with no target marks every opponent card and none of the player's cards.
        Assert.All(Cards("OpponentPlayedCards"), card => Assert.True(card.DoublePoints));
        Assert.DoesNotContain(Cards("PlayerPlayedCards"), card => card.DoublePoints);
    }
}
