/*
 * Holds a face-down stack of cards and animates a shuffle. AddCard stacks cards by index, and
 * cards can be taken from either end. ShuffleCards starts a coroutine that runs three rounds. In
 * each round it splits the stack to the left and right, reorders the list, and then gathers the
 * cards back into one stack in the new order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CardShuffler : MonoBehaviour
{
    [SerializeField] float _cardsSeparator = 0.05f;
    [SerializeField] Vector3 _shuffleXOffset = new Vector3(1, 0, 0);

    List<Card> _cards = new List<Card>();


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

    public Card ReleaseBottomCard()
    {
        if (_cards.Count == 0)
        {
            return null;
        }

        var card = _cards[0];
        _cards.RemoveAt(0);

        return card;
    }


    public void AddCard(Card card)
    {
        card.transform.parent = transform;
        _cards.Add(card);

        LayoutCard(card);
    }
	
	
	public void ShuffleCards()
	{
	    StartCoroutine(ShuffleCardsCoroutine());
	}


    void LayoutCard(Card card)
    {
        int cardIdx = _cards.IndexOf(card);

        if (cardIdx >= 0)
        {
            card.MoveTo(transform.position + new Vector3(0, cardIdx * _cardsSeparator, 0), Random.Range(-4.0f, 4.0f), false, 7, 9);
        }
    }
	
	
	IEnumerator ShuffleCardsCoroutine()
	{
	    for (int shuffleRounds = 0; shuffleRounds < 3; shuffleRounds++)
	    {
	    
	        Vector3 pos = transform.position;
	        
	        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
	        {
	            // Even indexes move by +_shuffleXOffset and odd ones by -_shuffleXOffset,
	            // splitting the stack into two side piles. The stack height still follows each
	            // card's old index.
	            _cards[cardIdx].MoveTo(pos + new Vector3(0, cardIdx * _cardsSeparator, 0) + ((cardIdx % 2 == 0) ? _shuffleXOffset : -_shuffleXOffset), Random.Range(-4.0f, 4.0f), false);
	        }
	        
	        // This is a Fisher-Yates pass: each step swaps the last unshuffled slot with a random
	        // slot at or below it, so every ordering is equally likely.
	        for (int i = _cards.Count; i > 1; i--)
	        {
                // Range(0, i) on ints picks from 0 to i - 1, so a card may keep its place.
                int k = Random.Range(0, i);
                var value = _cards[k];
                _cards[k] = _cards[i - 1];
                _cards[i - 1] = value;
	        }
	        
	        // The pause lets the split animation start before the cards are gathered again in
	        // their new order.
	        yield return new WaitForSeconds(0.15f);
	        
	        for (int cardIdx = 0; cardIdx < _cards.Count; cardIdx++)
	        {
	            _cards[cardIdx].MoveTo(pos + new Vector3(0, cardIdx * _cardsSeparator, 0), Random.Range(-4.0f, 4.0f), false);
	        }

	        yield return new WaitForSeconds(0.1f);
	    }
	}
}
