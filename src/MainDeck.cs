/*
 * Builds the pool of card descriptions the game draws from and turns them into card objects. Awake
 * validates the prefab, fills a fixed list of 18 transformation templates, and then builds and
 * shuffles the 336-entry draw pile. SpawnNextCard takes descriptions off the front of that pile
 * until it is empty, while the start and basic spawners make cards without touching it. Every path
 * ends in SpawnCard, which instantiates the prefab under this object. Awake must run before any
 * spawn call, because both lists are empty until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainDeck : MonoBehaviour {	

	/// <summary>
	/// Template for every card; each spawn path instantiates a fresh copy of it.
	/// </summary>
	[SerializeField] private Card _cardPrefab;
	
	/// <summary>
	/// The draw pile, with index 0 as the top card. RandomizeMainDeck appends to it and shuffles
	/// it, SpawnNextCard removes from it, and nothing else changes it.
	/// </summary>
	private List<CardParams> _cardParamsList = new List<CardParams>();
	/// <summary>
	/// Fixed set of 18 transformation templates. It is filled once in Awake and only read by
	/// SpawnOtherStartCard, so the same entry can be drawn any number of times.
	/// </summary>
	private List<CardParams> _transformCards = new List<CardParams>();


	/// <summary>
	/// The templates are filled before RandomizeMainDeck runs, so both lists are complete before
	/// any Start method in the loaded scene can spawn from them. There are six templates per
	/// transformation modifier, with each card type appearing twice. The second type is fixed per
	/// modifier: Scissors for rock, Rock for paper and Paper for scissors.
	/// </summary>
	private void Awake() {
		Check.Null(_cardPrefab);

		// Transformation cards start
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		_transformCards.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
		// Transformation cards end
		
		RandomizeMainDeck();
	}
	
	/// <summary>
	/// Appends four identical passes of 84 descriptions, 336 in all, then shuffles the whole list
	/// in place. The list is not cleared first, so calling this again while cards remain adds
	/// another 336 and mixes them in with the leftovers.
	/// </summary>
	public void RandomizeMainDeck() {
		// Each pass adds 3 switch blockers, 9 transformation blockers, 18 position switchers, 18
		// transformations, 12 double coins, 12 double points and 12 normal cards, so changing a
		// group changes all four passes the same way.
		for (int i = 0; i < 4; i++) {
			// opponent switch blockers
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentSwitchBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			// Each group lists Rock, Paper and Scissors in that order, so before the shuffle the
			// pile is grouped by modifier, and only the shuffle below mixes it.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentSwitchBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentSwitchBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			// transformation blockers
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			// Three blockers with Undefined and 8, then six that pair each type twice with a
			// second type: Rock with Scissors, Paper with Rock and Scissors with Paper.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Scissors, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.TransformationBlocker, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			// position switch start
			for (int u = 0; u < 6; u++) {
				// Runs six times per pass, giving 18 position switchers per pass and 72 in total,
				// tied with the transformation cards as the largest groups in the pile.
				_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.PositionSwitcher, CardParams.CardTypeEnum.Undefined, 6, 1, 1));	
				_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.PositionSwitcher, CardParams.CardTypeEnum.Undefined, 6, 1, 1));	
				_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.PositionSwitcher, CardParams.CardTypeEnum.Undefined, 6, 1, 1));	
			}
			// position switch end
			// transformation start
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			// These 18 entries repeat _transformCards argument for argument, except that the six
			// rock transformations end in 2 instead of 1.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation, CardParams.CardTypeEnum.Scissors, 4, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation, CardParams.CardTypeEnum.Rock, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation, CardParams.CardTypeEnum.Paper, 4, 1, 1));
			// transformation end
			// double coins
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Undefined, 9, 1, 1));
			// Three entries with Undefined and 9, then all nine pairings of card type and second
			// type, each with 2.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Undefined, 9, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Undefined, 9, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Rock, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Rock, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Rock, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Paper, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Paper, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Paper, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Scissors, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Scissors, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoubleCoins, CardParams.CardTypeEnum.Scissors, 2, 1, 1));
			// double coins end
			// double points start
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Undefined, 8, 1, 3));
			// Same layout as the double coins, with 8 instead of 9 on the Undefined entries. The
			// last number follows the card type throughout: 3 for Rock, 1 for Paper and 2 for
			// Scissors.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Undefined, 8, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Undefined, 8, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Rock, 2, 1, 3));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Rock, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Rock, 2, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Paper, 2, 1, 3));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Paper, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Paper, 2, 1, 2));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Scissors, 2, 1, 3));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Scissors, 2, 1, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.DoublePoints, CardParams.CardTypeEnum.Scissors, 2, 1, 2));
			// double points end
#region Normal cards
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 1, 3));
			// Each type gets the same four entries, (3,1,3), (3,3,1), (5,1,5) and (5,5,1), so in
			// every one the first number equals the larger of the other two.
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 3, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 1, 5));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 5, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 1, 3));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 3, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 1, 5));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 5, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 1, 3));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 3, 3, 1));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 1, 5));
			_cardParamsList.Add(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 5, 5, 1));
#endregion Normal cards
		}
		
		// shuffle
		var n = _cardParamsList.Count;
		// Shuffles from the back. n steps down from the last index, and each step swaps entry n
		// with an entry k picked from 0 to n, n included, so an entry may keep its place; the
		// bound is n + 1 since Unity's integer Random.Range excludes its upper bound. With 336
		// entries, the first step swaps index 335 with one of 0..335. The loop ends once n
		// reaches 1, and an empty or one-entry list is left unchanged.
		while (n > 1) {
			n--;
			var k = Random.Range(0, n + 1);
			CardParams cardDescription = _cardParamsList[k];
			_cardParamsList[k] = _cardParamsList[n];
			_cardParamsList[n] = cardDescription;
		}
	}

	/// <summary>
	/// Picks one of the 18 templates uniformly; because they come in identical pairs, each distinct
	/// card has a 1 in 9 chance. The template list is never drawn down. Before Awake it is empty,
	/// and the index would throw.
	/// </summary>
	public Card SpawnOtherStartCard() {
		return SpawnCard(_transformCards[Random.Range(0, _transformCards.Count)]);
	}

	/// <summary>
	/// Builds a plain Rock card on the spot without drawing from the pile; the Scissors and Paper
	/// versions below differ only in card type.
	/// </summary>
	public Card SpawnBasicRockCard() {
		return SpawnCard(new CardParams(CardParams.CardTypeEnum.Rock, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 1, 1, 1));
	}
	
	public Card SpawnBasicScissorsCard() {
		return SpawnCard(new CardParams(CardParams.CardTypeEnum.Scissors, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 1, 1, 1));
	}
	
	public Card SpawnBasicPaperCard() {
		return SpawnCard(new CardParams(CardParams.CardTypeEnum.Paper, CardParams.CardModifierTypeEnum.None, CardParams.CardTypeEnum.Undefined, 1, 1, 1));
	}
	
	/// <summary>
	/// Takes the top description and removes it, so no entry is spawned twice. It returns null once
	/// all entries are used, for example on the 337th call after a single RandomizeMainDeck, so
	/// callers must check for null. RemoveAt(0) shifts every remaining entry down one place.
	/// </summary>
	public Card SpawnNextCard() {
		if (_cardParamsList.Count == 0) {
			return null;
		}
		CardParams cardDescription = _cardParamsList[0];
		_cardParamsList.RemoveAt(0);
		return SpawnCard(cardDescription);
	}
	
	/// <summary>
	/// Spawns at the deck's position with Euler rotation (0, 90, 180), whose Z of 180 matches the
	/// flip MoveTo applies when frontFace is false. Assigning transform.parent after InitWithParams
	/// keeps the card's world position and rotation. Being public, this also spawns descriptions
	/// that never entered the pile.
	/// </summary>
	public Card SpawnCard(CardParams cardParams) {
		Card card = Instantiate(_cardPrefab, transform.position, Quaternion.Euler(0, 90, 180));
		card.InitWithParams(cardParams);
		card.transform.parent = transform;
		return card;
	}
}
