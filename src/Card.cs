/*
 * Represents one playing card. It picks its front sprite from its type and from whether it has a
 * modifier, spawns coin objects once, shows price, points and modifier text, and raises events on
 * mouse enter, exit and click. Callers set state through InitWithParams and the three flag
 * properties, each of which fades an overlay image. Reset clears the flags. MoveTo plays a sound
 * scaled by travel distance, then forwards the target to the LerpTransformer.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


public class Card : MonoBehaviour
{
    [SerializeField] LerpTransformer _lerpTransformer;
    [SerializeField] SpriteRenderer _frontFaceRenderer;
    [SerializeField] SpriteRenderer _backFaceRenderer;
    [SerializeField] Sprite _rockCardTextSprite;
    [SerializeField] Sprite _paperCardTextSprite;
    [SerializeField] Sprite _scissorsCardTextSprite;
    [SerializeField] Sprite _rockCardSprite;
    [SerializeField] Sprite _paperCardSprite;
    [SerializeField] Sprite _scissorsCardSprite;
    [SerializeField] float _coinSeparator = 0.5f;
    [SerializeField] Transform _coinPrefab;
    public Transform _coinsCenter;
    [SerializeField] Text _priceText;
    [SerializeField] Text _pointsText;
    [SerializeField] Text _modifierText;
    [SerializeField] Image _doublePointsImage;
    [SerializeField] Image _doubleCoinsImage;
    [SerializeField] Image _modifierDisabledImage;
    bool _modifierIsDisabled;
    bool _doubleCoins;
    bool _doublePoints;
    /// <summary>
    /// Set only by a second or later InitWithParams call, so it marks a card whose params were
    /// replaced after first setup; Reset clears it.
    /// </summary>
    bool _wasTransformed;
    /// <summary>
    /// Turns true after the first InitWithParams and never turns false again; it decides both the
    /// transformed mark and whether coins are spawned.
    /// </summary>
    bool _wasInitialized;

    CardParams _cardParams;
    bool _mouseIsInside;


    public event Action<Card> MouseClickedEvent;
    public event Action<Card> MouseEnterEvent;
    public event Action<Card> MouseExitEvent;


    public CardParams Params { get { return _cardParams; } }

    public bool MouseIsInside { get { return _mouseIsInside; } }

    /// <summary>
    /// Each flag setter stores the value and fades its overlay to full or zero alpha over 0.3 s.
    /// Because ignoreTimeScale is false, the fade follows Time.timeScale.
    /// </summary>
    public bool ModifierIsDisabled
    {
        get { return _modifierIsDisabled; }
        set
        {
            _modifierIsDisabled = value;
            _modifierDisabledImage.CrossFadeAlpha(_modifierIsDisabled ? 1f : 0f, 0.3f, false);
        }
    }

    public bool DoubleCoins
    {
        get { return _doubleCoins; }
        set
        {
            _doubleCoins = value;
            _doubleCoinsImage.CrossFadeAlpha(_doubleCoins ? 1f : 0f, 0.3f, false);
        }
    }

    public bool DoublePoints
    {
        get { return _doublePoints; }
        set
        {
            _doublePoints = value;
            _doublePointsImage.CrossFadeAlpha(_doublePoints ? 1f : 0f, 0.3f, false);
        }
    }

    public bool WasTransformed { get { return _wasTransformed; } }

    void Awake()
    {
        Check.Null(_backFaceRenderer);
        Check.Null(_frontFaceRenderer);

        Check.Null(_lerpTransformer);

        Check.Null(_rockCardSprite);
        Check.Null(_paperCardSprite);
        Check.Null(_scissorsCardSprite);
        Check.Null(_coinPrefab);
        Check.Null(_coinsCenter);

        Check.Null(_priceText);
        Check.Null(_pointsText);

        Check.Null(_rockCardTextSprite);
        Check.Null(_paperCardTextSprite);
        Check.Null(_scissorsCardTextSprite);

        Check.Null(_doublePointsImage);
        Check.Null(_doubleCoinsImage);
        Check.Null(_modifierDisabledImage);

        // The overlays start fully transparent to match the flags' false defaults, so the first
        // setter call fades in from a hidden state.
        _doubleCoinsImage.canvasRenderer.SetAlpha(0f);
        _doublePointsImage.canvasRenderer.SetAlpha(0f);
        _modifierDisabledImage.canvasRenderer.SetAlpha(0f);
    }


    /// <summary>
    /// Clears the three flags through their setters, so the overlays fade out, and clears the
    /// transformed mark. The params, sprite, texts, spawned coins and the initialized mark stay as
    /// they are.
    /// </summary>
    public void Reset()
    {
        ModifierIsDisabled = false;
        DoubleCoins = false;
        DoublePoints = false;
        _wasTransformed = false;
    }
    

    public void InitWithParams(CardParams cardParams)
    {
        // A repeat call marks the card as transformed before the new params overwrite the old
        // ones.
        if (_wasInitialized)
        {
            _wasTransformed = true;
        }

        _cardParams = cardParams;

        // Each type has two sprites: the plain one when the modifier is None and the text variant
        // otherwise. Undefined matches no case and keeps the current sprite.
        switch (_cardParams.CardType)
        {
            case CardParams.CardTypeEnum.Paper:
                _frontFaceRenderer.sprite = _cardParams.ModifierType == CardParams.CardModifierTypeEnum.None ? _paperCardSprite : _paperCardTextSprite;

                break;
            case CardParams.CardTypeEnum.Scissors:
                _frontFaceRenderer.sprite = _cardParams.ModifierType == CardParams.CardModifierTypeEnum.None ? _scissorsCardSprite : _scissorsCardTextSprite;

                break;
            case CardParams.CardTypeEnum.Rock:
                _frontFaceRenderer.sprite = _cardParams.ModifierType == CardParams.CardModifierTypeEnum.None ? _rockCardSprite : _rockCardTextSprite;

                break;
        }

        // Coins are spawned only on the first call, so a later call with a different Coins value
        // keeps the original coins.
        if (!_wasInitialized)
        {
            for (int coinIdx = 0; coinIdx < _cardParams.Coins; coinIdx++)
            {
                float coinSeparatorOffset = coinIdx * _coinSeparator;

                var coin = Instantiate(_coinPrefab);

                coin.parent = transform;
                // Coins spread along local X by _coinSeparator per coin and rise 0.005 per coin,
                // so later coins sit slightly above earlier ones. For example, with separator 0.5
                // the coin at index 2 sits 1.0 right of _coinsCenter and 0.01 above it.
                coin.localPosition = _coinsCenter.localPosition + new Vector3(coinSeparatorOffset, coinIdx * 0.005f, 0);
                coin.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
        }

        _priceText.text = _cardParams.Price.ToString();
        _pointsText.text = _cardParams.Points.ToString();

        _modifierText.text = _cardParams.ModifierText();

        _wasInitialized = true;
    }


    public void MoveTo(Vector3 pos, float rot, bool frontFace, float posSmooth = 6, float rotSmooth = 6)
    {
        // Volume grows by 0.1 per unit of distance, so a 10-unit move plays at 1.0 and a card
        // already at its target plays at 0. The value is not clamped here.
        float volume = (transform.position - pos).magnitude * 0.1f;
        Singleton<GameSoundManager>.Instance.PlayCardSound(volume);

        _lerpTransformer.MoveTo(pos, rot, frontFace, posSmooth, rotSmooth);
    }


    void OnMouseEnter()
    {
        // The flag lets CardHand.AddCard detect a card that arrives already under the pointer.
        _mouseIsInside = true;

        if (MouseEnterEvent != null)
        {
            MouseEnterEvent(this);
        }
    }


    void OnMouseExit()
    {
        _mouseIsInside = false;

        if (MouseExitEvent != null)
        {
            MouseExitEvent(this);
        }
    }


    /// <summary>
    /// Clicks are forwarded whatever the card's state; CardHand decides whether to act on them.
    /// </summary>
    void OnMouseDown()
    {
        if (MouseClickedEvent != null)
        {
            MouseClickedEvent(this);
        }
    }
}
