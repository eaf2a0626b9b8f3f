using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Holds the player's and the opponent's card face up at their places. Once both are in, it either
/// presents them for a moment or lets them fight, then reports the change of both lives.
/// </summary>
public class CardFight : MonoBehaviour
{
    [SerializeField] Transform _playerCardPlace;
    [SerializeField] Transform _opponentCardPlace;

    Card _playerCard;
    Card _opponentCard;


    /// <summary>
    /// Raised with (playerPointsChange, opponentPointsChange); a hit is a negative change.
    /// </summary>
    public event Action<int, int> FightDidFinishEvent;


    public bool PresentationOnly { get; set; }


    void Awake()
    {
        Check.Null(_playerCardPlace);
        Check.Null(_opponentCardPlace);
    }


    public void AddPlayerCard(Card card)
    {
        _playerCard = card;
        PlaceCard(card, _playerCardPlace);
    }

    public void AddOpponentCard(Card card)
    {
        _opponentCard = card;
        PlaceCard(card, _opponentCardPlace);
    }


    public Card ReleasePlayerCard()
    {
        var card = _playerCard;
        _playerCard = null;
        return card;
    }

    public Card ReleaseOpponentCard()
    {
        var card = _opponentCard;
        _opponentCard = null;
        return card;
    }


    void PlaceCard(Card card, Transform place)
    {
        card.transform.parent = transform;
        card.MoveTo(place.position, 0, true);

        // The result is raised from the coroutine, never from here, since the caller may still
        // be registering what runs after it.
        if (_playerCard != null && _opponentCard != null)
        {
            StartCoroutine(FightCoroutine(PresentationOnly));
        }
    }


    /// <summary>
    /// Rock beats scissors, scissors beats paper and paper beats rock; the same type is a draw. The
    /// winner deals its points as damage, twice that when its DoublePoints flag is set.
    /// </summary>
    IEnumerator FightCoroutine(bool presentationOnly)
    {
        yield return new WaitForSeconds(0.8f);

        int playerPointsChange = 0;
        int opponentPointsChange = 0;

        if (!presentationOnly && _playerCard.Params.CardType != _opponentCard.Params.CardType)
        {
            bool opponentWins = Beats(_opponentCard.Params.CardType, _playerCard.Params.CardType);
            Card winner = opponentWins ? _opponentCard : _playerCard;
            Card loser = opponentWins ? _playerCard : _opponentCard;
            int damage = winner.Params.Points * (winner.DoublePoints ? 2 : 1);

            if (opponentWins)
            {
                playerPointsChange = -damage;
            }
            else
            {
                opponentPointsChange = -damage;
            }

            Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(opponentWins, winner.transform.position + new Vector3(0, 0.1f, 0), loser.transform.position + new Vector3(0, 0.1f, 0), 0.5f, delegate()
            {
                Singleton<GameSoundManager>.Instance.PlayHit();
                Singleton<MainGameParts>.Instance._screenshake.Shake(0.4f, 0.3f, 60);
            });
            yield return new WaitForSeconds(1);
        }

        if (FightDidFinishEvent != null)
        {
            FightDidFinishEvent(playerPointsChange, opponentPointsChange);
        }
    }


    static bool Beats(CardParams.CardTypeEnum cardType, CardParams.CardTypeEnum otherCardType)
    {
        return cardType == CardParams.CardTypeEnum.Rock && otherCardType == CardParams.CardTypeEnum.Scissors ||
               cardType == CardParams.CardTypeEnum.Scissors && otherCardType == CardParams.CardTypeEnum.Paper ||
               cardType == CardParams.CardTypeEnum.Paper && otherCardType == CardParams.CardTypeEnum.Rock;
    }
}
