/*
 * Lays cards in a row of evenly spaced slots across _width, centred on this object, each with a
 * small random tilt. A card's list index is its slot. AddCard and SwitchCards lay out the cards
 * they touch, while releasing a card leaves the others where they are.
 */
using System.Collections.Generic;
using UnityEngine;


public class CardLine : MonoBehaviour
{
    [SerializeField] float _width = 10;
    [SerializeField] int _slotsCount = 3;

    List<Card> _cards = new List<Card>();


    public int NumberOfCards { get { return _cards.Count; } }


    public Card GetCard(int idx)
    {
        return _cards[idx];
    }

    public Card GetLastCard()
    {
        if (_cards.Count > 0)
        {
            return _cards[_cards.Count - 1];
        }
        return null;
    }

    public Card GetFirstCard()
    {
        if (_cards.Count > 0)
        {
            return _cards[0];
        }
        return null;
    }


    public Card ReleaseCard(Card card)
    {
        // The null check lets ReleaseFirstCard on an empty line return null.
        if (card != null && _cards.Remove(card))
        {
            return card;
        }

        return null;
    }

    public Card ReleaseFirstCard()
    {
        return ReleaseCard(GetFirstCard());
    }


    /// <summary>
    /// Swaps two cards in the list and moves only those two to their new slots.
    /// </summary>
    public void SwitchCards(int idx0, int idx1)
    {
        var card = _cards[idx0];
        _cards[idx0] = _cards[idx1];
        _cards[idx1] = card;

        LayoutCard(_cards[idx0]);
        LayoutCard(_cards[idx1]);
    }


    public void AddCard(Card card)
    {
        card.transform.parent = transform;
        _cards.Add(card);

        LayoutCard(card);
    }


    void LayoutCard(Card card)
    {
        int idx = _cards.IndexOf(card);

        if (idx >= 0)
        {
            // Slot spacing is _width / (_slotsCount - 1). With width 10 and 3 slots, indexes 0, 1
            // and 2 sit at x -5, 0 and 5 from the centre. A fresh tilt between -3 and 3 degrees is
            // drawn on each layout.
            card.MoveTo(transform.position + new Vector3(-_width * 0.5f + idx * (_width / (_slotsCount - 1)), 0, 0), Random.Range(-3.0f, 3.0f), true);
        }
    }


    void OnDrawGizmos()
    {
	    Gizmos.color = Color.yellow;
	    Gizmos.DrawCube(transform.position, new Vector3(_width, 0.1f, 0.5f));
    }
}
