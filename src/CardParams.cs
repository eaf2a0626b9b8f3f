/*
 * Holds the fixed data for one card: its type, a modifier with an optional target type, and its
 * price, coin and point values. CardParamsWithType copies everything except the type. ModifierText
 * turns the modifier into the multi-line label that Card displays.
 */
using UnityEngine;


public struct CardParams
{
    public enum CardTypeEnum
    {
        Undefined,
        /// <summary>
        /// All shares the value 0 with Undefined, so a target of All equals Undefined, and the
        /// blocker and doubling texts read it as every card.
        /// </summary>
        All = Undefined,
        Rock,
        Paper,
        Scissors
    }

    public enum CardModifierTypeEnum
    {
        None,
        OpponentSwitchBlocker,
        TransformationBlocker,
        PositionSwitcher,
        OpponentToRockCardTransformation,
        OpponentToPaperCardTransformation,
        OpponentToScissorsCardTransformation,
        DoubleCoins,
        DoublePoints
    }

    int _price;
    int _coins;
    int _points;
    CardTypeEnum _cardType;
    CardModifierTypeEnum _modifierType;
    /// <summary>
    /// The card type the modifier acts on. For the blocker and doubling modifiers, Undefined widens
    /// the text to all cards.
    /// </summary>
    CardTypeEnum _modifierTargetCardType;


    public CardParams(CardTypeEnum cardType, CardModifierTypeEnum modifierType, CardTypeEnum modifierTargetCardType,
                        int price, int coins, int points)
    {
        _price = price;
        _cardType = cardType;
        _coins = coins;
        _points = points;
        _modifierType = modifierType;
        _modifierTargetCardType = modifierTargetCardType;
	}
	
	
	public int Price { get { return _price; } }
	
	public int Coins { get { return _coins; } }
	
    public int Points { get { return _points; } }

    public CardModifierTypeEnum ModifierType { get { return _modifierType; } }

    public CardTypeEnum ModifierTargetCardType { get { return _modifierTargetCardType; } }

    public CardTypeEnum CardType { get { return _cardType; } }


    /// <summary>
    /// Returns a copy with only the type changed; as this is a struct, the original value stays
    /// untouched.
    /// </summary>
    public CardParams CardParamsWithType(CardTypeEnum cardType)
    {
        return new CardParams(cardType, _modifierType, _modifierTargetCardType, _price, _coins, _points);
    }


    /// <summary>
    /// Embedded line breaks split the label into fixed rows. None and any unlisted value give an
    /// empty string.
    /// </summary>
    public string ModifierText()
    {
        switch (_modifierType)
        {
            case CardModifierTypeEnum.None: return string.Empty;
            case CardModifierTypeEnum.PositionSwitcher: return "Switch your\ntwo other\ncards\npositions";

            case CardModifierTypeEnum.OpponentSwitchBlocker: return "Opponent can't\nswitch card\npositions";

            case CardModifierTypeEnum.TransformationBlocker:
                // For example, a TransformationBlocker targeting Rock reads "Opponent can't",
                // "transform your", "rock cards" on three rows.
                return _modifierTargetCardType == CardTypeEnum.Undefined ? "Opponent can't\ntransform your\ncards" : "Opponent can't\ntransform your\n" + CardTypeText(_modifierTargetCardType) + " cards";

            case CardModifierTypeEnum.OpponentToPaperCardTransformation: return "Transform\nopponent's\n" + CardTypeText(_modifierTargetCardType) + " cards\nto paper";
            case CardModifierTypeEnum.OpponentToRockCardTransformation: return "Transform\nopponent's\n" + CardTypeText(_modifierTargetCardType) + " cards\nto rock";
            case CardModifierTypeEnum.OpponentToScissorsCardTransformation: return "Transform\nopponent's\n" + CardTypeText(_modifierTargetCardType) + " cards\nto scissors";

            case CardModifierTypeEnum.DoubleCoins:
                return _modifierTargetCardType == CardTypeEnum.Undefined ? "Receive 2x more\ncoins from\nall cards" : "Receive 2x more\ncoins from\n" + CardTypeText(_modifierTargetCardType) + " cards";

            case CardModifierTypeEnum.DoublePoints:
                return _modifierTargetCardType == CardTypeEnum.Undefined ? "Deal 2x more\ndamage from\nall cards" : "Deal 2x more\ndamage from\n" + CardTypeText(_modifierTargetCardType) + " cards";
        }

        return string.Empty;
    }


    /// <summary>
    /// Undefined, and any other unlisted value, maps to an empty string.
    /// </summary>
    string CardTypeText(CardTypeEnum cardType)
    {
        switch (cardType)
        {
            case CardTypeEnum.Paper: return "paper";
            case CardTypeEnum.Rock: return "rock";
            case CardTypeEnum.Scissors: return "scissors";
        }

        return string.Empty;
    }
}
