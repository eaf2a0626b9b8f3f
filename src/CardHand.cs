/*
 * Fans a set of cards around this object's position, turning and spacing each by fixed steps, and
 * lifts the hovered card while interaction is enabled. AddCard subscribes to a card's mouse events
 * and ReleaseCard unsubscribes; both re-run LayoutCards. Hovering changes only the tracked index
 * and lays the hand out again. A click is passed on as PlayerDidPickCardEvent only while
 * interaction is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CardHand : MonoBehaviour
{
    [SerializeField] bool _enableUserInteraction;
    [SerializeField] bool _faceUp;
    [SerializeField] float _angleStep = 5;
    [SerializeField] Vector3 _posStep = new Vector3(5, 0.1f, 0);

    [SerializeField] Vector3 _hoveredCardOffset = new Vector3(0, 0, 2);

    List<Card> _cards = new List<Card>();
    /// <summary>
    /// Holds -1 when no card is hovered. Because it is a list index, it must be reset whenever the
    /// list shifts.
    /// </summary>
    int _hoveredCardIdx = -1;


    public event Action<Card> PlayerDidPickCardEvent;


    public bool EnableUserInteraction
    {
        get { return _enableUserInteraction; }
        set
        {
            _enableUserInteraction = value;
            LayoutCards();
        }
    }

    public int NumberOfCards { get { return _cards.Count; } }


    /// <summary>
    /// Unsubscribes from the cards still held so they stop calling into this destroyed hand.
    /// </summary>
    void OnDestroy()
    {
        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
        {
            _cards[cardIdx].MouseEnterEvent -= HandleMouseEnterEvent;
            _cards[cardIdx].MouseExitEvent -= HandleMouseExitEvent;
            _cards[cardIdx].MouseClickedEvent -= HandleMouseClickedEvent;
        }
    }


    public Card GetFirstCard()
    {
        if (_cards.Count > 0)
        {
            return _cards[0];
        }
        return null;
    }

    public Card GetCard(int idx)
    {
        return _cards[idx];
    }


    public Card ReleaseCard(Card card)
    {
        // Hover is cleared even when the card isn't held. Removal shifts later cards down, so a
        // kept index would lift the wrong card.
        _hoveredCardIdx = -1;
        if (_cards.Remove(card))
        {
            card.MouseEnterEvent -= HandleMouseEnterEvent;
            card.MouseExitEvent -= HandleMouseExitEvent;
            card.MouseClickedEvent -= HandleMouseClickedEvent;

            LayoutCards();
            return card;
        }

        return null;
    }


    public void AddCard(Card card)
    {
        card.transform.parent = transform;
        _cards.Add(card);

        card.MouseEnterEvent += HandleMouseEnterEvent;
        card.MouseExitEvent += HandleMouseExitEvent;
        card.MouseClickedEvent += HandleMouseClickedEvent;

        // Hover is taken from the card's current state rather than waiting for a new enter event.
        if (card.MouseIsInside)
        {
            _hoveredCardIdx = _cards.Count - 1;
        }

        LayoutCards();
    }


    void LayoutCards()
    {
        // Centres the fan. With 3 cards and an angle step of 5 the angles are -5, 0 and 5, and
        // positions run from position minus _posStep to position plus _posStep.
        float angle = -_angleStep * 0.5f * (_cards.Count - 1);
        Vector3 pos = transform.position - _posStep * 0.5f * (_cards.Count - 1);

        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
        {
            // The hover offset applies only while interaction is enabled, which is why setting
            // EnableUserInteraction lays the hand out again.
            _cards[cardIdx].MoveTo(pos + (cardIdx == _hoveredCardIdx && EnableUserInteraction ? _hoveredCardOffset : Vector3.zero), angle, _faceUp);
            angle += _angleStep;
            pos += _posStep;
        }
    }

    void HandleMouseEnterEvent(Card card)
    {
        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
        {
            if (_cards[cardIdx] == card)
            {
                _hoveredCardIdx = cardIdx;
                LayoutCards();
                break;
            }
        }
    }

    void HandleMouseExitEvent(Card card)
    {
        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
        {
            // Exit clears hover only if this card is the hovered one, so a late exit from an
            // earlier card doesn't cancel a newer hover.
            if (_cards[cardIdx] == card && _hoveredCardIdx == cardIdx)
            {
                _hoveredCardIdx = -1;
                LayoutCards();
                break;
            }
        }
    }

    void HandleMouseClickedEvent(Card card)
    {
        if (!EnableUserInteraction) return;

        // The loop makes sure the card still belongs to this hand before raising the pick event.
        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
        {
            if (_cards[cardIdx] == card)
            {
                if (PlayerDidPickCardEvent != null)
                {
                    PlayerDidPickCardEvent(card);
                }
                break;
            }
        }
    }
}
