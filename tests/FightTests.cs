/*
 * Plays a whole round of three fights with chosen cards and checks what each fight reports, the
 * lives that follow and the screen left afterwards. Fights hangs a recorder on the fight's finish
 * event through PlayToFight, which deals the cards and makes the three picks. One click on
 * MainButton then runs the fights. The recorded list opens with one (0, 0) per pick, the
 * presentations, before the three real fights.
 */
using System.Collections.Generic;
using Xunit;
using static Game;
using Modifier = CardParams.CardModifierTypeEnum;
using Type = CardParams.CardTypeEnum;

public class FightTests
{
    /// <summary>
    /// Plays the chosen cards to the end of the three fights and returns what each fight reported,
    /// the three presentations first.
    /// </summary>
    static List<(int, int)> Fights(CardParams[] player, CardParams[] opponent, out string screen)
    {
        var results = new List<(int, int)>();
        // The lambda appends every (player change, opponent change) pair in the order reported,
        // and the returned screen is the one left after the last fight.
        screen = PlayToFight(player, opponent, (playerPointsChange, opponentPointsChange) => results.Add((playerPointsChange, opponentPointsChange))).Run("click MainButton");
        return results;
    }

    [Fact]
    public void PlayerWinsWithRockOverScissorsScissorsOverPaperAndPaperOverRock()
    {
        var results = Fights(new[] { Params(Type.Rock, 3), Params(Type.Scissors, 2), Params(Type.Paper, 1) },
                             new[] { Params(Type.Scissors, 5), Params(Type.Paper, 5), Params(Type.Rock, 5) }, out string screen);
        // Each player card beats its opponent card, so the opponent loses the winner's points (3,
        // 2 and 1) after the three presentation zeros, which leaves 10 - 6 = 4 lives.
        Assert.Equal(new[] { (0, 0), (0, 0), (0, 0), (0, -3), (0, -2), (0, -1) }, results);
        Assert.Contains("lives: you 10, opponent 4", screen);
        Assert.Contains("info bar: Buy some cards and press continue when done.", screen);
        Assert.Equal(4, Get<CardHand>("CardStore").NumberOfCards);
    }

    [Fact]
    public void OpponentWinsDrawsAndDealsDoubleDamageWithDoublePoints()
    {
        var results = Fights(new[] { Params(Type.Scissors, 5), Params(Type.Rock, 5), Params(Type.Rock, 5) },
                             new[] { Params(Type.Rock, 2), Params(Type.Rock, 1), Params(Type.Paper, 2, Modifier.DoublePoints, Type.Paper) }, out string screen);
        // GetRange(3, 3) skips the three presentations: rock beats scissors for -2, rock against
        // rock draws for 0, and paper beats rock with its DoublePoints modifier turning 2 into 4.
        // The player ends at 10 - 2 - 4 = 4.
        Assert.Equal(new[] { (-2, 0), (0, 0), (-4, 0) }, results.GetRange(3, 3));
        Assert.Contains("lives: you 4, opponent 10", screen);
    }
}
