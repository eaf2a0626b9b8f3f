/*
 * Stacks cards at this object's position, raising each index by _separator and giving it the
 * pile's rotation plus a random offset of up to 4 degrees. Cards leave from the top through
 * ReleaseTopCard or by reference through ReleaseCard. Neither call lays out the remaining cards
 * again.
 */
using System.Collections.Generic;
using UnityEngine;


public class CardPile : MonoBehaviour
{
    [SerializeField] bool _faceUp;
    [SerializeField] float _rotation;
    [SerializeField] float _separator = 0.1f;

    List<Card> _cards = new List<Card>();


    public int NumberOfCards { get { return _cards.Count; } }


    public Card GetCard(int idx)
    {
        return _cards[idx];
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
        if (_cards.Remove(card))
        {
            return card;
        }

        return null;
    }

    public Card ReleaseTopCard()
    {
        if (_cards.Count == 0)
        {
            return null;
        }

        int topCardIdx = _cards.Count - 1;

        var card = _cards[topCardIdx];
        _cards.RemoveAt(topCardIdx);

        return card;
    }


    public void AddCard(Card card)
    {
        card.transform.parent = transform;
        _cards.Add(card);

        LayoutCard(card);
    }


    void LayoutCard(Card card)
    {
        int cardIdx = _cards.IndexOf(card);

        if (cardIdx >= 0)
        {
            // The last card added sits highest: index 3 with a separator of 0.1 lies 0.3 above the
            // pile origin.
            card.MoveTo(transform.position + new Vector3(0, cardIdx * _separator, 0), _rotation + Random.Range(-4.0f, 4.0f), _faceUp, 6, 9);
        }
    }
}
