/*
 * Runs one match of a two-sided card game, the player against a computer opponent, as a chain of
 * coroutines that pass control on through completion callbacks. Start attaches three handlers. A
 * pick from the hand sends that card and the opponent's first card to the fight area as a preview.
 * The fight-finished handler first stacks previews into the played lines; once three are played,
 * it resolves modifiers, counts coins and replays the cards as real fights. A store pick buys a
 * card. After the played cards have fought, both sides shop, and the next round refills hands from
 * the deck and reshuffled discards, with life, coins and the round number kept in this component's
 * fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.Collections;

public class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Hand size limit. The refill draws until a hand holds this many cards, and the five-card
	/// starting deck fills an empty hand in one draw.
	/// </summary>
	const int kMaxNumberOfCardsInHand = 5;
	/// <summary>
	/// Number of cards each side lays down before fighting. The position-switching pass in
	/// ProcessModifiersCoroutine handles only slot indexes 0 to 2, which matches this count.
	/// </summary>
	const int kMaxPlayedCards = 3;
	/// <summary>
	/// Starting life for both sides. A side loses once its life reaches zero or less.
	/// </summary>
	const int kStartLife = 10;
	[SerializeField]
	MainDeck _mainDeck;
	[SerializeField]
	CardHand _playerHand;
	[SerializeField]
	CardHand _opponentHand;
	[SerializeField]
	CardFight _cardFight;
	[SerializeField]
	CardLine _playerPlayedCards;
	[SerializeField]
	CardLine _opponentPlayedCards;
	[SerializeField]
	CardLine _playerIntroCards;
	[SerializeField]
	CardLine _opponentIntroCards;
	[SerializeField]
	CardPile _playerDiscardedCards;
	[SerializeField]
	CardPile _opponentDiscardedCards;
	[SerializeField]
	CardPile _playerDeck;
	[SerializeField]
	CardPile _opponentDeck;
	/// <summary>
	/// Holds store cards nobody bought between rounds. PresentStoreCoroutine puts them back into
	/// the store before topping it up from the main deck.
	/// </summary>
	[SerializeField]
	CardPile _unusedStoreCards;
	[SerializeField]
	CardHand _cardStore;
	[SerializeField]
	CardShuffler _playerCardShuffler;
	[SerializeField]
	CardShuffler _opponentCardShuffler;
	/// <summary>
	/// Holds the card the opponent is buying while the player confirms with the main button.
	/// </summary>
	[SerializeField]
	CardPile _presentationSlot;

	/// <summary>
	/// Starts at 0 and rises by one after each store visit. Its parity decides who shops first, and
	/// the value 2 enables the deck-growing bubble.
	/// </summary>
	int _roundNumber;
	/// <summary>
	/// Player coins are earned with animation in CountCoinsCoroutine and spent in the store pick
	/// handler. Opponent coins are earned without animation and spent in OpponentBuyCardsCoroutine.
	/// </summary>
	int _playerCoins;
	int _opponentCoins;
	/// <summary>
	/// Life can go below zero after a fight; only the displayed value is clamped at 0.
	/// </summary>
	int _playerLife = kStartLife;
	int _opponentLife = kStartLife;
	
	// Use this for initialization
	void Start ()
	{
		Check.Null(_mainDeck);
		Check.Null(_playerHand);
		Check.Null(_opponentHand);
		Check.Null(_cardFight);
		Check.Null(_playerPlayedCards);
		Check.Null(_opponentPlayedCards);
		Check.Null(_playerDiscardedCards);
		Check.Null(_opponentDiscardedCards);
		Check.Null(_playerDeck);
		Check.Null(_opponentDeck);
		Check.Null(_cardStore);
		Check.Null(_playerCardShuffler);
		Check.Null(_opponentCardShuffler);
		Check.Null(_playerIntroCards);
		Check.Null(_opponentIntroCards);
		Check.Null(_unusedStoreCards);
		Check.Null(_presentationSlot);
		// The UI shows starting life before any card is dealt.
		Singleton<MainGameParts>.Instance._playerUI.Points = _playerLife;
		Singleton<MainGameParts>.Instance._opponentUI.Points = _opponentLife;
		// StartNewGame only schedules coroutines and keeps hand and store interaction off, so the
		// handlers below are attached before any pick can happen.
		StartNewGame();

		_playerHand.PlayerDidPickCardEvent += delegate(Card card)
		{
			// Marks this fight as a planning preview; the finish handler reads the flag to tell
			// previews from real fights.
			_cardFight.PresentationOnly = true;
			// Picking stays off until the preview finishes, so the fight area holds at most one
			// card per side.
			_playerHand.EnableUserInteraction = false;
			_cardFight.AddPlayerCard(_playerHand.ReleaseCard(card));
			// The opponent makes no choice: it always plays the first card in its hand.
			_cardFight.AddOpponentCard(_opponentHand.ReleaseCard(_opponentHand.GetFirstCard()));
		};

		_cardFight.FightDidFinishEvent += delegate(int playerPointsChange, int opponentPointsChange)
		{
			// Previews only move cards into the played lines, and the point changes passed in are
			// ignored in this branch.
			if(_cardFight.PresentationOnly)
			{
				// planning phase finished
				_playerPlayedCards.AddCard(_cardFight.ReleasePlayerCard());
				_opponentPlayedCards.AddCard(_cardFight.ReleaseOpponentCard());

				// Each preview adds one card per side, so after the third pick both lines hold
				// three cards and the fight sequence starts.
				if(_playerPlayedCards.NumberOfCards == kMaxPlayedCards)
				{
					// go to pre-fight analysis & calculations
					ProcessModifiers(0.3f, delegate()
					{
						CountCoins(0.3f, delegate()
						{
							Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Fight!");
							Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
							{
								Singleton<MainGameParts>.Instance._mainUI.HideMainButton();

								// From here fights count, and cards are taken from the front of
								// each played line in order.
								_cardFight.PresentationOnly = false;
								_cardFight.AddPlayerCard(_playerPlayedCards.ReleaseFirstCard());
								_cardFight.AddOpponentCard(_opponentPlayedCards.ReleaseFirstCard());
							});
						});		
					});		
				}
				else
				{
					// idle
					_playerHand.EnableUserInteraction = true;
				}
			}
			else
			{
				// fighting phase finished, next planning phase	soon...
				_playerLife += playerPointsChange;
				// Fight results are added as deltas. Example: life 2 with a change of -3 stores -1
				// and shows 0.
				_opponentLife += opponentPointsChange;
				Singleton<MainGameParts>.Instance._playerUI.Points = Mathf.Max(_playerLife, 0);
				Singleton<MainGameParts>.Instance._opponentUI.Points = Mathf.Max(_opponentLife, 0);

				// The opponent is checked first, so if both sides reach zero in the same fight,
				// the player wins.
				if(_opponentLife <= 0)
				{
					Singleton<MainGameParts>.Instance._mainUI.ShowWinBar("Congratulations!\nYou have won.");
					Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Awesome!");
					Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
					{
						Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
						GoToMainMenu();
					});
				}
				else if(_playerLife <= 0)
				{
					Singleton<MainGameParts>.Instance._mainUI.ShowWinBar("You have been defeated!");
					Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Ok");
					Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
					{
						Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
						GoToMainMenu();
					});
				}
				else
				{
					// Each fought card is reset and goes to its owner's discard pile, from which
					// the refill later reshuffles it into the deck.
					Card playerCard = _cardFight.ReleasePlayerCard();
					playerCard.Reset();
					_playerDiscardedCards.AddCard(playerCard);
					Card opponentCard = _cardFight.ReleaseOpponentCard();
					opponentCard.Reset();
					_opponentDiscardedCards.AddCard(opponentCard);
				
					// Both played lines lose one card per fight, so checking the player's line
					// alone tells whether another pair remains.
					if(_playerPlayedCards.NumberOfCards > 0)
					{
						WaitForSeconds(0.4f, delegate()
						{
							_cardFight.AddPlayerCard(_playerPlayedCards.ReleaseFirstCard());
							_cardFight.AddOpponentCard(_opponentPlayedCards.ReleaseFirstCard());
						});
					}
					else
					{
						// go to card store
						PresentStore(0.5f, delegate()
						{
							// on even rounds the player buys first
							if(_roundNumber % 2 == 0)
							{
								// The player shops first. The opponent buys only after Continue is
								// pressed, then the leftover store cards are set aside and the
								// round advances.
								Singleton<MainGameParts>.Instance._mainUI.ShowInfoBar("Buy some cards and press continue\n when done.");				
								_cardStore.EnableUserInteraction = true;
								

								Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Continue");
								Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
								{
									Singleton<MainGameParts>.Instance._mainUI.HideInfoBar();	
									Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
									_cardStore.EnableUserInteraction = false;

									OpponentBuyCards(0.2f, delegate()
									{
										MoveStoreCardsToUnusedPile(0.0f, delegate()
										{
											// The counter advances before StartNextRound so the
											// refill sees the new round number.
											_roundNumber++;
											StartNextRound();
										});
									});
								});
							}
							else
							{
								// On odd rounds the opponent buys first, after a longer lead-in
								// delay, and the player shops afterwards.
								OpponentBuyCards(0.7f, delegate()
								{
									Singleton<MainGameParts>.Instance._mainUI.ShowInfoBar("Buy some cards and press continue\n when done.");
									_cardStore.EnableUserInteraction = true;
									
									Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Continue");
									Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
									{
										Singleton<MainGameParts>.Instance._mainUI.HideInfoBar();	
										Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
										_cardStore.EnableUserInteraction = false;

										MoveStoreCardsToUnusedPile(0.0f, delegate()
										{
											_roundNumber++;
											StartNextRound();
										});
									});
								});
							}
						});
					}
				}
			}
		};

		_cardStore.PlayerDidPickCardEvent += delegate (Card card) 
		{
			// A card the player cannot afford is ignored without feedback. A bought card goes to
			// the discard pile, not the hand, and a new main-deck card takes its store slot.
			if(_playerCoins >= card.Params.Price)
			{
				_playerCoins -= card.Params.Price;
				Singleton<MainGameParts>.Instance._playerUI.ShowLoosingCoins(card.Params.Price);
				_playerDiscardedCards.AddCard(_cardStore.ReleaseCard(card));
				_cardStore.AddCard(_mainDeck.SpawnNextCard());
			}
		};
	}

	/// <summary>
	/// Builds both starting decks, then waits for the start button before the first round.
	/// </summary>
	void StartNewGame()
	{
		_playerHand.EnableUserInteraction = false;
		_cardStore.EnableUserInteraction = false;
		PrepareIntroDecks(0.5f, delegate()
		{
			Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Start match!");
			Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
			{
				Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
				StartNextRound();
			});
		});
	}

	/// <summary>
	/// Refills both hands and then lets the player pick, which raises PlayerDidPickCardEvent and
	/// drives the rest of the round.
	/// </summary>
	void StartNextRound()
	{
		PreparePlayerHandForNewRound(0.1f, delegate()
		{
			_playerHand.EnableUserInteraction = true;

		});
	}

	/// <summary>
	/// Each of these wrappers starts its coroutine and returns at once. The caller continues in
	/// completionHandler, which may be null.
	/// </summary>
	void PrepareIntroDecks(float delay, Action completionHandler)
	{
		StartCoroutine(PrepareIntroDecksCoroutine(delay, completionHandler));
	}

	void PrepareIntroCards(float delay, Action completionHandler)
	{
		StartCoroutine(PrepareIntroCardsCoroutine(delay, completionHandler));
	}

	void MoveIntroCardsToDeck(float delay, Action completionHandler)
	{
		StartCoroutine(MoveIntroCardsToDeckCoroutine(delay, completionHandler));
	}

	void ShuffleCards(float delay, Action completionHandler)
	{
		StartCoroutine(ShuffleCardsCoroutine(delay, completionHandler));
	}

	void MoveShuffledCardsToHands(float delay, Action completionHandler)
	{
		StartCoroutine(MoveShuffledCardsToHandsCoroutine(delay, completionHandler));
	}

	void CountCoins(float delay, Action completionHandler)	
	{
		StartCoroutine(CountCoinsCoroutine(delay, completionHandler));
	}

	void DiscardAllPlayedCards(float delay, Action completionHandler)
	{
		StartCoroutine(DiscardAllPlayedCardsCoroutine(delay, completionHandler));
	}

	void DiscardAllCardsOnHands(float delay, Action completionHandler)
	{
		StartCoroutine(DiscardAllCardsOnHandsCoroutine(delay, completionHandler));
	}

	void PresentStore(float delay, Action completionHandler)
	{
	
		StartCoroutine(PresentStoreCoroutine(delay, completionHandler));
	}

	void MoveStoreCardsToUnusedPile(float delay, Action completionHandler)
	{
		StartCoroutine(MoveStoreCardsToUnusedPileCoroutine(delay, completionHandler));
	}
	void PreparePlayerHandForNewRound(float delay, Action completionHandler)
	{
		StartCoroutine(PreparePlayerHandForNewRoundCoroutine(delay, completionHandler));
	}

	void WaitForSeconds(float duration, Action completionHandler)
	{
		StartCoroutine(WaitForSecondsCoroutine(duration, completionHandler));
	}
	void ProcessModifiers(float delay, Action completionHandler)
	{
		StartCoroutine(ProcessModifiersCoroutine(delay, completionHandler));
	}

	void OpponentBuyCards(float delay, Action completionHandler)
	{
		StartCoroutine(OpponentBuyCardsCoroutine(delay, completionHandler));
	}

	/// <summary>
	/// Fades the screen out and loads the MainMenu scene only once the fade reports completion.
	/// </summary>
	void GoToMainMenu()
	{
		Singleton<MainGameParts>.Instance._fadeInOut.FadeOut(delegate()
		{
			SceneManager.LoadScene("MainMenu");
		});
	}

	/// <summary>
	/// Callback form of a delay, used for plain pauses between chained steps.
	/// </summary>
	IEnumerator WaitForSecondsCoroutine(float duration, Action completionHandler)
	{
		yield return new WaitForSeconds(duration);

		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Polls once per frame until Input.anyKey reports a held key or mouse button, then calls the
	/// handler.
	/// </summary>
	IEnumerator WaitForAnyKeyCoroutine(Action completionHandler)
	{
		while (!Input.anyKey)
		{
			yield return null;
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Repeats buy cycles until no store card is affordable. Each cycle shows the purchase, waits
	/// for the player's Ok, charges the opponent and refills the store slot, so the opponent can
	/// buy several cards in one visit.
	/// </summary>
	IEnumerator OpponentBuyCardsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		do
		{
			// decide what to buy
			Card cardToBuy = null;
			
			// The last affordable card in store order wins. Example: prices 3, 1, 2 with 2 coins
			// picks the price-2 card; the 0 coins left then end the loop on the next pass.
			for(int i = 0; i < _cardStore.NumberOfCards; i++)	// buy the last card AI can afford
			{
				Card card = _cardStore.GetCard(i);
				
				if(card.Params.Price <= _opponentCoins)
				{
					cardToBuy = card;
				}
			}

			// break the buy sequence if we cant buy anything
			if(cardToBuy == null)
			{
				// The bubble is hidden only on this exit path; it stays up for the whole buying
				// sequence.
				Singleton<MainGameParts>.Instance._opponentUI.HideBubble();
				break;
			}

			// show decide what to buy
			Singleton<MainGameParts>.Instance._opponentUI.ShowBubble("I'm buying.");
			// The pauses let each step play out on screen before the next card movement.
			yield return new WaitForSeconds(0.3f);
			
			// move card into presentation slot
			_presentationSlot.AddCard(_cardStore.ReleaseCard(cardToBuy));
			yield return new WaitForSeconds(0.3f);
			
			// wait for the player to confirm
			bool buttonPressed = false;
			
			// The button callback fires in a later frame, so it sets a local flag and the
			// coroutine polls that flag each frame instead of continuing inside the callback.
			Singleton<MainGameParts>.Instance._mainUI.ShowMainButton("Ok");
			Singleton<MainGameParts>.Instance._mainUI.WaitForMainButtonPressed(delegate()
			{
				Singleton<MainGameParts>.Instance._mainUI.HideMainButton();
				buttonPressed = true;
			});
			
			while(!buttonPressed)
			{
				yield return new WaitForEndOfFrame();
			}
			
			// buy and discard
			_opponentCoins -= cardToBuy.Params.Price;
			_opponentDiscardedCards.AddCard(_presentationSlot.ReleaseTopCard());
			
			// deal new card
			_cardStore.AddCard(_mainDeck.SpawnNextCard());

			// A pause before the next buy cycle re-runs the affordability scan against the
			// refilled store.
			yield return new WaitForSeconds(0.7f);
		}
		while(true);
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Empties both shufflers into the hands. Player cards come off the top and opponent cards off
	/// the bottom, 0.2 s apart.
	/// </summary>
	IEnumerator MoveShuffledCardsToHandsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);
		
		Card card;
		
		// The assignment in the condition ends the loop once the release yields a card that tests
		// false, which is how an empty source is detected.
		while(card = _playerCardShuffler.ReleaseTopCard())
		{
			_playerHand.AddCard(card);
			yield return new WaitForSeconds(0.2f);
		}
		
		while(card = _opponentCardShuffler.ReleaseBottomCard())
		{
			_opponentHand.AddCard(card);
			yield return new WaitForSeconds(0.2f);
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Shuffles the player's cards, then the opponent's 0.1 s later, and waits a fixed 1.2 s before
	/// calling back.
	/// </summary>
	IEnumerator ShuffleCardsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		_playerCardShuffler.ShuffleCards();
		yield return new WaitForSeconds(0.1f);
		_opponentCardShuffler.ShuffleCards();
		yield return new WaitForSeconds(1.2f);

		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Moves each intro line's cards, front first, into the matching deck, 0.25 s apart, the
	/// player's line before the opponent's.
	/// </summary>
	IEnumerator MoveIntroCardsToDeckCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);
		
		Card card;

		while(card = _playerIntroCards.GetFirstCard())
		{
			_playerDeck.AddCard(_playerIntroCards.ReleaseCard(card));
			yield return new WaitForSeconds(0.25f);
		}
		
		while(card = _opponentIntroCards.GetFirstCard())
		{
			_opponentDeck.AddCard(_opponentIntroCards.ReleaseCard(card));
			yield return new WaitForSeconds(0.25f);
		}

		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Lays one rock, one paper and one scissors card into each side's intro line, player first,
	/// 0.1 s apart, then pauses 0.6 s.
	/// </summary>
	IEnumerator PrepareIntroCardsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		_playerIntroCards.AddCard(_mainDeck.SpawnBasicRockCard());
		yield return new WaitForSeconds(0.1f);
		_playerIntroCards.AddCard(_mainDeck.SpawnBasicPaperCard());
		yield return new WaitForSeconds(0.1f);
		_playerIntroCards.AddCard(_mainDeck.SpawnBasicScissorsCard());
		yield return new WaitForSeconds(0.1f);

		_opponentIntroCards.AddCard(_mainDeck.SpawnBasicRockCard());
		yield return new WaitForSeconds(0.1f);
		_opponentIntroCards.AddCard(_mainDeck.SpawnBasicPaperCard());
		yield return new WaitForSeconds(0.1f);
		_opponentIntroCards.AddCard(_mainDeck.SpawnBasicScissorsCard());
		yield return new WaitForSeconds(0.6f);
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Gives each deck five cards: rock, paper, scissors and two from SpawnOtherStartCard. Cards
	/// arrive 0.1 s apart, with a 0.6 s pause at the end. With five cards and an empty hand, the
	/// first refill draws the whole deck.
	/// </summary>
	IEnumerator PrepareIntroDecksCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		_playerDeck.AddCard(_mainDeck.SpawnBasicRockCard());
		yield return new WaitForSeconds(0.1f);
		_playerDeck.AddCard(_mainDeck.SpawnBasicPaperCard());
		yield return new WaitForSeconds(0.1f);
		_playerDeck.AddCard(_mainDeck.SpawnBasicScissorsCard());
		yield return new WaitForSeconds(0.1f);
		_playerDeck.AddCard(_mainDeck.SpawnOtherStartCard());
		yield return new WaitForSeconds(0.1f);
		_playerDeck.AddCard(_mainDeck.SpawnOtherStartCard());
		yield return new WaitForSeconds(0.1f);
		
		_opponentDeck.AddCard(_mainDeck.SpawnBasicRockCard());
		yield return new WaitForSeconds(0.1f);
		_opponentDeck.AddCard(_mainDeck.SpawnBasicPaperCard());
		yield return new WaitForSeconds(0.1f);
		_opponentDeck.AddCard(_mainDeck.SpawnBasicScissorsCard());
		yield return new WaitForSeconds(0.1f);
		_opponentDeck.AddCard(_mainDeck.SpawnOtherStartCard());
		yield return new WaitForSeconds(0.1f);
		_opponentDeck.AddCard(_mainDeck.SpawnOtherStartCard());
		yield return new WaitForSeconds(0.6f);
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Adds each played card's coins to both totals. The player's coins are animated one by one,
	/// while the opponent's are added at once afterwards.
	/// </summary>
	IEnumerator CountCoinsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		Card card = null;
		
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			card = _playerPlayedCards.GetCard(i);
			
			// The loop bound is the card's coins, doubled if flagged. Example: Coins 2 with
			// DoubleCoins gives 4 coins, about 0.2 s of spawning plus the 0.5 s pause after the
			// card.
			for(int j = 0; j < card.Params.Coins * (card.DoubleCoins ? 2 : 1); j++)
			{
				_playerCoins++;

				// Each coin flies for 0.75 s from just above the card to the player's coin
				// counter. The displayed count rises only on arrival, so it lags behind
				// _playerCoins.
				Singleton<MainEffects>.Instance._flyingCoinsManager.SpawnAndAnimateCoin(card._coinsCenter.position + new Vector3(0, 0.5f, 0), 
				                                                                    Singleton<MainGameParts>.Instance._playerUI._coinsTarget.position, 
				                                                                    0.75f,
				                                                                    delegate()
				{
					Singleton<MainGameParts>.Instance._playerUI.CoinsCount++;
				});
				yield return new WaitForSeconds(0.05f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		// Opponent coins use the same formula with no animation and no delay.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			card = _opponentPlayedCards.GetCard(i);
			_opponentCoins += card.Params.Coins * (card.DoubleCoins ? 2 : 1);
		}

		if(completionHandler != null)
		{
			completionHandler();
		}
	}

	/// <summary>
	/// Resolves played-card modifiers in a fixed order: switch blockers, transformation blockers,
	/// position switchers, transformations, double coins, then double points. Blockers run first so
	/// the switch and transformation passes see the ModifierIsDisabled flags they set. Each effect
	/// plays a one-second flying-magic animation before it applies. The first SpawnAndAnimate
	/// argument is false when a player card is the source and true when an opponent card is.
	/// </summary>
	IEnumerator ProcessModifiersCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		// The camera stays zoomed in for the whole modifier phase and is reset at the end.
		Singleton<MainGameParts>.Instance._cameraZoom.ZoomIn();
		yield return new WaitForSeconds(0.5f);

		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);
			
			// Only the first OpponentSwitchBlocker in the player's line acts, because of the break
			// below. It disables every still-enabled PositionSwitcher on the opponent's side.
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentSwitchBlocker)
			{
				for(int j = 0; j < _opponentPlayedCards.NumberOfCards; j++)
				{
					Card card = _opponentPlayedCards.GetCard(j);

					if(card.ModifierIsDisabled)
					{
						continue;
					}

					if(card.Params.ModifierType == CardParams.CardModifierTypeEnum.PositionSwitcher)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
						yield return new WaitForSeconds(1);
						card.ModifierIsDisabled = true;
					}
				}
				break;
			}
		}

		// Mirror of the pass above, with the opponent's blocker disabling the player's switchers.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentSwitchBlocker)
			{
				for(int j = 0; j < _playerPlayedCards.NumberOfCards; j++)
				{
					Card card = _playerPlayedCards.GetCard(j);
					
					if(card.ModifierIsDisabled)
					{
						continue;
					}
					
					if(card.Params.ModifierType == CardParams.CardModifierTypeEnum.PositionSwitcher)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
						yield return new WaitForSeconds(1);
						card.ModifierIsDisabled = true;
					}
				}
				break;
			}
		}

		// Every TransformationBlocker acts, with no break. Each one disables still-enabled
		// transformation cards on the other side, filtered by a ModifierTargetCardType match
		// unless the blocker's target is All.
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.TransformationBlocker)
			{
				for(int j = 0; j < _opponentPlayedCards.NumberOfCards; j++)
				{
					Card card = _opponentPlayedCards.GetCard(j);
					
					if(card.ModifierIsDisabled)
					{
						continue;
					}
					
					if(card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation &&
					   card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation &&
					   card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.ModifierTargetCardType)
						{
							continue;
						}
					}

					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.ModifierIsDisabled = true;
				}
			}
		}

		// Mirror of the pass above, with the opponent's blockers acting on the player's line.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.TransformationBlocker)
			{
				for(int j = 0; j < _playerPlayedCards.NumberOfCards; j++)
				{
					Card card = _playerPlayedCards.GetCard(j);
					
					if(card.ModifierIsDisabled)
					{
						continue;
					}
					
					if(card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation &&
					   card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation &&
					   card.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.ModifierTargetCardType)
						{
							continue;
						}
					}
					
					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.ModifierIsDisabled = true;
				}
			}
		}


		// An enabled PositionSwitcher swaps the other two slots of its own line. Example: a
		// switcher at index 1 swaps slots 0 and 2, and one at index 0 swaps 1 and 2.
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);

			if(modifierCard.ModifierIsDisabled)
			{
				continue;
			}
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.PositionSwitcher)
			{
				int[] switchIdxs = new int[2];
				
				if(i == 0)
				{
					switchIdxs[0] = 1;
					switchIdxs[1] = 2;
				}
				else if(i == 1)
				{
					switchIdxs[0] = 0;
					switchIdxs[1] = 2;
				}
				else if(i == 2)
				{
					switchIdxs[0] = 0;
					switchIdxs[1] = 1;
				}
				
				_playerPlayedCards.SwitchCards(switchIdxs[0], switchIdxs[1]);
			}
		}

		
		// The same swap rule applies to the opponent's line, after the player's swaps are done.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.ModifierIsDisabled)
			{
				continue;
			}
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.PositionSwitcher)
			{
				int[] switchIdxs = new int[2];
				
				if(i == 0)
				{
					switchIdxs[0] = 1;
					switchIdxs[1] = 2;
				}
				else if(i == 1)
				{
					switchIdxs[0] = 0;
					switchIdxs[1] = 2;
				}
				else if(i == 2)
				{
					switchIdxs[0] = 0;
					switchIdxs[1] = 1;
				}
				
				_opponentPlayedCards.SwitchCards(switchIdxs[0], switchIdxs[1]);
			}
		}	

		// Each enabled transformation card on the player's side re-initialises every opponent card
		// whose CardType equals its ModifierTargetCardType. The card gets params of the new type:
		// paper, rock or scissors.
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);
			
			if(modifierCard.ModifierIsDisabled)
			{
				continue;
			}

			if(modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation &&
			   modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation &&
			   modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
			{
				continue;
			}
			
			for(int j = 0; j < _opponentPlayedCards.NumberOfCards; j++)
			{
				Card card = _opponentPlayedCards.GetCard(j);
				
				// Cards flagged WasTransformed are skipped, so a card is not turned again by a
				// second transformer.
				if(card.WasTransformed)
				{
					continue;
				}
				
				if(card.Params.CardType == modifierCard.Params.ModifierTargetCardType)
				{
					if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						// InitWithParams takes the card's own params with only the type replaced,
						// and it runs after the animation wait.
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Paper));
					}
					else if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Rock));
					}
					else if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Scissors));
					}
				}
			}
		}

		// Mirror of the pass above, with opponent transformers acting on the player's cards.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.ModifierIsDisabled)
			{
				continue;
			}

			if(modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation &&
			   modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation &&
			   modifierCard.Params.ModifierType != CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
			{
				continue;
			}
			
			for(int j = 0; j < _playerPlayedCards.NumberOfCards; j++)
			{
				Card card = _playerPlayedCards.GetCard(j);
				
				if(card.WasTransformed)
				{
					continue;
				}
				
				if(card.Params.CardType == modifierCard.Params.ModifierTargetCardType)
				{
					if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToPaperCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Paper));
					}
					else if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToRockCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Rock));
					}
					else if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.OpponentToScissorsCardTransformation)
					{
						Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1, null);
						yield return new WaitForSeconds(1);
						card.InitWithParams(card.Params.CardParamsWithType(CardParams.CardTypeEnum.Scissors));
					}
				}
			}
		}

		// A DoubleCoins card flags every card on its own side whose CardType matches its target,
		// or every card if the target is All, itself included when it matches. Cards already
		// flagged are skipped, so two such cards give double coins, not four times.
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.DoubleCoins)
			{
				for(int j = 0; j < _playerPlayedCards.NumberOfCards; j++)
				{
					Card card = _playerPlayedCards.GetCard(j);
					
					if(card.DoubleCoins)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.CardType)
						{
							continue;
						}
					}

					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.DoubleCoins = true;
				}
			}
		}
		
		// Mirror of the pass above for the opponent's line.
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.DoubleCoins)
			{
				for(int j = 0; j < _opponentPlayedCards.NumberOfCards; j++)
				{
					Card card = _opponentPlayedCards.GetCard(j);
					
					if(card.DoubleCoins)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.CardType)
						{
							continue;
						}
					}

					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.DoubleCoins = true;
				}
			}
		}


		// DoublePoints follows the same rules as DoubleCoins: same side, target type or All, and
		// no repeat doubling.
		for(int i = 0; i < _playerPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _playerPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.DoublePoints)
			{
				for(int j = 0; j < _playerPlayedCards.NumberOfCards; j++)
				{
					Card card = _playerPlayedCards.GetCard(j);
					
					if(card.DoublePoints)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.CardType)
						{
							continue;
						}
					}
					
					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(false, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.DoublePoints = true;
				}
			}
		}
		
		for(int i = 0; i < _opponentPlayedCards.NumberOfCards; i++)
		{
			Card modifierCard = _opponentPlayedCards.GetCard(i);
			
			if(modifierCard.Params.ModifierType == CardParams.CardModifierTypeEnum.DoublePoints)
			{
				for(int j = 0; j < _opponentPlayedCards.NumberOfCards; j++)
				{
					Card card = _opponentPlayedCards.GetCard(j);
					
					if(card.DoublePoints)
					{
						continue;
					}
					
					if(modifierCard.Params.ModifierTargetCardType != CardParams.CardTypeEnum.All)
					{
						if(modifierCard.Params.ModifierTargetCardType != card.Params.CardType)
						{
							continue;
						}
					}
					
					Singleton<MainEffects>.Instance._flyingMagicManager.SpawnAndAnimate(true, modifierCard.transform.position + new Vector3(0, 0.1f, 0), card.transform.position + new Vector3(0, 0.1f, 0), 1.0f, null);
					yield return new WaitForSeconds(1);
					card.DoublePoints = true;
				}
			}
		}
		
		// A short pause lets the last effect settle before the zoom resets and control returns.
		yield return new WaitForSeconds(0.6f);
		Singleton<MainGameParts>.Instance._cameraZoom.ResetZoom();

		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	
	/// <summary>
	/// Moves every card in both hands to the matching discard pile, front first, the player's hand
	/// before the opponent's.
	/// </summary>
	IEnumerator DiscardAllCardsOnHandsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);
		
		Card card;
		
		while(card = _playerHand.GetFirstCard())
		{
			_playerDiscardedCards.AddCard(_playerHand.ReleaseCard(card));
			yield return new WaitForSeconds(0.05f);
		}
		
		while(card = _opponentHand.GetFirstCard())
		{
			_opponentDiscardedCards.AddCard(_opponentHand.ReleaseCard(card));
			yield return new WaitForSeconds(0.05f);
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Clears both played lines into their discard piles, taking each line's last card first.
	/// </summary>
	IEnumerator DiscardAllPlayedCardsCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);
		
		Card card;
		
		while(card = _playerPlayedCards.GetLastCard())
		{
			_playerDiscardedCards.AddCard(_playerPlayedCards.ReleaseCard(card));
			yield return new WaitForSeconds(0.05f);
		}
		
		while(card = _opponentPlayedCards.GetLastCard())
		{
			_opponentDiscardedCards.AddCard(_opponentPlayedCards.ReleaseCard(card));
			yield return new WaitForSeconds(0.05f);
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Rebuilds the store: first every card set aside last visit, then new main-deck cards up to
	/// four.
	/// </summary>
	IEnumerator PresentStoreCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		Card card;
		
		while(card = _unusedStoreCards.GetFirstCard())
		{
			_cardStore.AddCard(_unusedStoreCards.ReleaseCard(card));
			yield return new WaitForSeconds(0.1f);
		}
		
		// Example: three cards returned from the unused pile give one new card. If the store
		// already holds four or more, the count is zero or negative and nothing is spawned.
		int numberOfMissingCards = 4 - _cardStore.NumberOfCards;
		
		for(int i = 0; i < numberOfMissingCards; i++)
		{
			_cardStore.AddCard(_mainDeck.SpawnNextCard());
			yield return new WaitForSeconds(0.1f);
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Empties the store into the unused pile so the unbought cards reappear at the next visit.
	/// </summary>
	IEnumerator MoveStoreCardsToUnusedPileCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);
		
		Card card;
		
		while(card = _cardStore.GetFirstCard())
		{
			_unusedStoreCards.AddCard(_cardStore.ReleaseCard(card));
			yield return new WaitForSeconds(0.1f);
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
	
	/// <summary>
	/// Tops each hand up to kMaxNumberOfCardsInHand from its deck. If the deck runs short, the
	/// whole discard pile goes through the shuffler into the deck and drawing resumes. The player's
	/// hand is refilled before the opponent's.
	/// </summary>
	IEnumerator PreparePlayerHandForNewRoundCoroutine(float delay, Action completionHandler)
	{
		yield return new WaitForSeconds(delay);

		bool growingTextWasShown = false;
		
		// In round 2 the bubble appears if the player owns more than five cards in discard, hand
		// and deck, which happens once the player has bought something.
		if(_roundNumber == 2)
		{
			if(_playerDiscardedCards.NumberOfCards + _playerHand.NumberOfCards + _playerDeck.NumberOfCards > kMaxNumberOfCardsInHand)
			{
				growingTextWasShown = true;
				Singleton<MainGameParts>.Instance._playerUI.ShowBubble("My deck is\ngrowing!");
			}
		}
		
		Card card = null;
		int cardsToAddCount = 0;
		
		// The draw is limited by both the deck size and the free hand space. Example: a hand of 2
		// and a deck of 1 draws 1.
		cardsToAddCount = Mathf.Min(_playerDeck.NumberOfCards, kMaxNumberOfCardsInHand - _playerHand.NumberOfCards);
		
		for(int i = 0; i < cardsToAddCount; i++)
		{
			_playerHand.AddCard(_playerDeck.ReleaseTopCard());
			yield return new WaitForSeconds(0.1f);
		}
		
		// Reshuffling happens only when the hand is still short and discards exist; otherwise the
		// hand stays below the limit.
		if(_playerHand.NumberOfCards < kMaxNumberOfCardsInHand)
		{
			if(_playerDiscardedCards.NumberOfCards > 0)
			{
				yield return new WaitForSeconds(0.3f);
				
				while(card = _playerDiscardedCards.GetFirstCard())
				{
					_playerCardShuffler.AddCard(_playerDiscardedCards.ReleaseCard(card));
					yield return new WaitForSeconds(0.1f);
				}
				
				yield return new WaitForSeconds(0.3f);
				
				_playerCardShuffler.ShuffleCards();
				yield return new WaitForSeconds(1.2f);
				
				// Cards return to the deck from the shuffler's bottom until it is empty.
				while(card = _playerCardShuffler.ReleaseBottomCard())
				{
					_playerDeck.AddCard(card);
					yield return new WaitForSeconds(0.1f);
				}
				
				yield return new WaitForSeconds(0.3f);
				
				// Recomputed because the deck now holds the reshuffled cards. Example: an empty
				// hand, a 2-card deck and 6 discards draws 2 first, then 3 after the reshuffle.
				cardsToAddCount = Mathf.Min(_playerDeck.NumberOfCards, kMaxNumberOfCardsInHand - _playerHand.NumberOfCards);
				
				for(int i = 0; i < cardsToAddCount; i++)
				{
					_playerHand.AddCard(_playerDeck.ReleaseTopCard());
					
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		
		// The bubble is hidden only after the player's refill, so it stays up during the
		// reshuffle.
		if(growingTextWasShown)
		{
			Singleton<MainGameParts>.Instance._playerUI.HideBubble();
		}
		
		// do the same for opponent
		
		cardsToAddCount = Mathf.Min(_opponentDeck.NumberOfCards, kMaxNumberOfCardsInHand - _opponentHand.NumberOfCards);
		
		// The opponent follows the same draw and reshuffle rules as the player, without the
		// bubble.
		for(int i = 0; i < cardsToAddCount; i++)
		{
			_opponentHand.AddCard(_opponentDeck.ReleaseTopCard());
			yield return new WaitForSeconds(0.1f);
		}
		
		// As for the player, the opponent reshuffles only when its hand is short and its discard
		// pile is not empty.
		if(_opponentHand.NumberOfCards < kMaxNumberOfCardsInHand)
		{
			if(_opponentDiscardedCards.NumberOfCards > 0)
			{
				yield return new WaitForSeconds(0.3f);
				
				while(card = _opponentDiscardedCards.GetFirstCard())
				{
					_opponentCardShuffler.AddCard(_opponentDiscardedCards.ReleaseCard(card));
					yield return new WaitForSeconds(0.1f);
				}
				
				yield return new WaitForSeconds(0.3f);
				
				_opponentCardShuffler.ShuffleCards();
				yield return new WaitForSeconds(1.2f);
				
				while(card = _opponentCardShuffler.ReleaseBottomCard())
				{
					_opponentDeck.AddCard(card);
					yield return new WaitForSeconds(0.1f);
				}
				
				yield return new WaitForSeconds(0.3f);
				
				cardsToAddCount = Mathf.Min(_opponentDeck.NumberOfCards, kMaxNumberOfCardsInHand - _opponentHand.NumberOfCards);
				
				for(int i = 0; i < cardsToAddCount; i++)
				{
					_opponentHand.AddCard(_opponentDeck.ReleaseTopCard());
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		
		if(completionHandler != null)
		{
			completionHandler();
		}
	}
}
