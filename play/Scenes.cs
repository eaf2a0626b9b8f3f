// The start's scenes, MainMenu and Main, built in code the way the Unity editor would have saved
// them: each object with its components and the serialized fields that src/ reads. Art and sound
// are blank placeholders named for what they are.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds MainMenu and Main as object trees in code. Each builder runs inside Engine's Load, which
/// calls Awake on the new behaviours only after the whole builder has returned, so every Set below
/// lands before any Awake checks its references.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run after Engine.Reset, which forgets all builders, and before the first load takes
    /// effect. Load looks the builder up with the dictionary indexer, so a scene name never
    /// registered throws KeyNotFoundException at the end of that frame.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("Main", BuildMain);
    }

    static void BuildMainMenu()
    {
        var fadeInOut = FadeInOut();
        // The Help object's Animator goes to the controller, so the help panel's state is the
        // ShowHelp bool that Host prints on the menu screen.
        var controller = Add<MainMenuController>("MainMenuController").Set("_fadeInOut", fadeInOut, "_animator", Add<Animator>("Help"));
        Button("StartButton", 0, controller.StartGameButtonPressed);
        Button("HelpButton", -2, controller.HelpButtonPressed);
        Button("CloseHelpButton", -4, controller.CloseHelpButtonPressed);
    }

    /// <summary>
    /// A menu button: its click calls pressed, as the button's event in the scene would.
    /// </summary>
    static void Button(string name, float z, Action pressed)
    {
        // The name is both the object's name and its sprite's name; Host's click and hover
        // commands find the button by this name.
        var spriteRenderer = Add<SpriteRenderer>(name, null, new Vector3(0, 0, z));
        spriteRenderer.sprite = Sprite(name);
        spriteRenderer.gameObject.AddComponent<SpriteButton>().Set("_spriteRenderer", spriteRenderer, "_hoverColor", new Color(1, 0.8f, 0.2f), "_normalColor", new Color(1, 1, 1));
        // A delegate written without a parameter list fits any event signature, so whatever the
        // handler passes is dropped and pressed is called with no arguments.
        spriteRenderer.gameObject.AddComponent<MouseInputHandler>().MouseClickedEvent += delegate { pressed(); };
    }

    static void BuildMain()
    {
        // Engine.Asset runs BuildCard with its asset flag set, so the card and its children are
        // not live objects until cloned; MainDeck receives it as _cardPrefab.
        var cardPrefab = Engine.Asset(BuildCard);
        var flyingCoinPrefab = Engine.Asset(() =>
        {
            var coin = Add<FlyingCoin>("FlyingCoin");
            coin._animator = coin.gameObject.AddComponent<Animator>();
            return coin;
        });
        var flyingMagicPrefab = Engine.Asset(() =>
        {
            var magic = Add<FlyingMagic>("FlyingMagic");
            // Set returns the component it was called on, so this lambda returns the FlyingMagic
            // itself as the prefab; the Hit renderer is built as a child of the magic's transform.
            return magic.Set("_animator", magic.gameObject.AddComponent<Animator>(), "_particleSystem", magic.gameObject.AddComponent<ParticleSystem>(),
                             "_hitSpriteRenderer", Add<SpriteRenderer>("Hit", magic.transform));
        });

        var audioSource = Add<AudioSource>("GameSoundManager");
        // Each clip is a blank AudioClip named for its role. The stub AudioSource records every
        // clip it plays, and Host prints the recorded names on its sounds line and then clears the
        // list, so these names are what the console shows.
        audioSource.gameObject.AddComponent<GameSoundManager>().Set("_audioSource", audioSource, "_cardAudioClips", Clips("Card1", "Card2", "Card3"),
            "_buttonAppearAudioClip", Clips("ButtonAppear")[0], "_buttonDisappearAudioClip", Clips("ButtonDisappear")[0],
            "_coinAudioClip", Clips("Coin")[0], "_hitAudioClips", Clips("Hit1", "Hit2"));
        // These effect managers are found by their type through Singleton's Instance, as CardFight
        // does when it spawns flying magic.
        var effects = Add<MainEffects>("MainEffects");
        effects._flyingCoinsManager = Add<FlyingCoinsManager>("FlyingCoinsManager").Set("_flyingCoinPrefab", flyingCoinPrefab);
        effects._flyingMagicManager = Add<FlyingMagicManager>("FlyingMagicManager").Set("_flyingMagicPrefab", flyingMagicPrefab);

        var parts = Add<MainGameParts>("MainGameParts");
        // The strength curve goes from 1 at time 0 to 0 at time 1.
        parts._screenshake = Add<Screenshake>("Screenshake").Set("_strengthCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));
        // The camera is a child of the Screenshake object, 20 units up, so moving that parent
        // moves the camera with it.
        parts._mainCamera = Add<Camera>("MainCamera", parts._screenshake.transform, new Vector3(0, 20, 0));
        parts._cameraZoom = parts._mainCamera.gameObject.AddComponent<CameraZoom>().Set("_lerpTransformer", parts._mainCamera.gameObject.AddComponent<LerpTransformer>());
        parts._fadeInOut = FadeInOut();

        // Player-side objects sit at negative z and opponent-side objects at positive z. The UIs
        // are at z -10 and 10, the hands likewise, and the fight places at -2 and 2.
        parts._playerUI = Add<PlayerUI>("PlayerUI", null, new Vector3(-12, 0, -10));
        parts._playerUI._coinsTarget = Add<Transform>("CoinsTarget", parts._playerUI.transform);
        // The bubble's TextMesh object also carries a MouseInputHandler, so click PlayerBubble
        // sends OnMouseDown to the object the PlayerUI listens on.
        var playerBubble = Add<TextMesh>("PlayerBubble", parts._playerUI.transform);
        parts._playerUI.Set("_coinsText", Add<TextMesh>("PlayerCoins", parts._playerUI.transform), "_pointsText", Add<TextMesh>("PlayerPoints", parts._playerUI.transform),
            "_animator", parts._playerUI.gameObject.AddComponent<Animator>(), "_bubbleText", playerBubble, "_bubbleInputHandler", playerBubble.gameObject.AddComponent<MouseInputHandler>());
        parts._opponentUI = Add<OpponentUI>("OpponentUI", null, new Vector3(-12, 0, 10));
        parts._opponentUI.Set("_pointsText", Add<TextMesh>("OpponentPoints", parts._opponentUI.transform), "_animator", parts._opponentUI.gameObject.AddComponent<Animator>(),
            "_bubbleText", Add<TextMesh>("OpponentBubble", parts._opponentUI.transform));
        parts._mainUI = Add<MainUI>("MainUI");
        var mainButton = Add<TextMesh>("MainButton", parts._mainUI.transform);
        parts._mainUI.Set("_animator", parts._mainUI.gameObject.AddComponent<Animator>(), "_mainButtonText", mainButton,
            "_mainButtonInputHandler", mainButton.gameObject.AddComponent<MouseInputHandler>(), "_infoBarText", Add<TextMesh>("InfoBar", parts._mainUI.transform),
            "_winBarText", Add<TextMesh>("WinBar", parts._mainUI.transform), "_restartButton", Add<MouseInputHandler>("RestartButton", parts._mainUI.transform),
            "_homeButton", Add<MouseInputHandler>("HomeButton", parts._mainUI.transform));

        var cardFight = Add<CardFight>("CardFight", null, new Vector3(8, 0, 0));
        cardFight.Set("_playerCardPlace", Add<Transform>("PlayerCardPlace", cardFight.transform, new Vector3(0, 0, -2)),
                      "_opponentCardPlace", Add<Transform>("OpponentCardPlace", cardFight.transform, new Vector3(0, 0, 2)));
        // Every place name here matches an entry in Host's CardPlaces, which Host looks up with
        // GameObject.Find. Renaming one would make Find return null and Screen fail on that place.
        Add<GameplayManager>("GameplayManager").Set(
            "_mainDeck", Add<MainDeck>("MainDeck", null, new Vector3(18, 0, 0)).Set("_cardPrefab", cardPrefab),
            "_playerHand", Hand("PlayerHand", -10, true),
            "_opponentHand", Hand("OpponentHand", 10, false),
            "_cardStore", Hand("CardStore", 0, true),
            "_cardFight", cardFight,
            "_playerPlayedCards", Add<CardLine>("PlayerPlayedCards", null, new Vector3(0, 0, -5)),
            "_opponentPlayedCards", Add<CardLine>("OpponentPlayedCards", null, new Vector3(0, 0, 5)),
            "_playerIntroCards", Add<CardLine>("PlayerIntroCards", null, new Vector3(-20, 0, -5)),
            "_opponentIntroCards", Add<CardLine>("OpponentIntroCards", null, new Vector3(-20, 0, 5)),
            "_playerDiscardedCards", Pile("PlayerDiscardedCards", -14, -6, true),
            "_opponentDiscardedCards", Pile("OpponentDiscardedCards", -14, 6, true),
            "_playerDeck", Pile("PlayerDeck", 14, -6, false),
            "_opponentDeck", Pile("OpponentDeck", 14, 6, false),
            "_unusedStoreCards", Pile("UnusedStoreCards", 18, -12, false),
            "_playerCardShuffler", Add<CardShuffler>("PlayerCardShuffler", null, new Vector3(10, 0, -10)),
            "_opponentCardShuffler", Add<CardShuffler>("OpponentCardShuffler", null, new Vector3(10, 0, 10)),
            "_presentationSlot", Pile("PresentationSlot", 0, 3, true));
    }

    /// <summary>
    /// User interaction follows faceUp. The player's hand and the store are face up and clickable;
    /// the opponent's hand is neither.
    /// </summary>
    static CardHand Hand(string name, float z, bool faceUp)
        => Add<CardHand>(name, null, new Vector3(0, 0, z)).Set("_enableUserInteraction", faceUp, "_faceUp", faceUp);

    /// <summary>
    /// The discard piles and the presentation slot are face up. Both decks and the unused store
    /// cards are face down.
    /// </summary>
    static CardPile Pile(string name, float x, float z, bool faceUp) => Add<CardPile>(name, null, new Vector3(x, 0, z)).Set("_faceUp", faceUp);

    /// <summary>
    /// The card prefab: front and back faces, the coins centre, the price, points and modifier
    /// texts and the three badges.
    /// </summary>
    static Card BuildCard()
    {
        var card = Add<Card>("Card");
        // The coins centre is placed at a local position on the card, under the card's transform.
        card._coinsCenter = Add<Transform>("CoinsCenter", card.transform, new Vector3(-1, 0.05f, -1.5f));
        card.Set("_lerpTransformer", card.gameObject.AddComponent<LerpTransformer>(),
            "_frontFaceRenderer", Face("Front", card, 0.01f), "_backFaceRenderer", Face("Back", card, -0.01f),
            "_rockCardTextSprite", Sprite("RockText"), "_paperCardTextSprite", Sprite("PaperText"), "_scissorsCardTextSprite", Sprite("ScissorsText"),
            "_rockCardSprite", Sprite("Rock"), "_paperCardSprite", Sprite("Paper"), "_scissorsCardSprite", Sprite("Scissors"),
            "_coinPrefab", new GameObject("Coin").transform,
            "_priceText", Add<Text>("Price", card.transform), "_pointsText", Add<Text>("Points", card.transform), "_modifierText", Add<Text>("Modifier", card.transform),
            "_doublePointsImage", Add<Image>("DoublePoints", card.transform), "_doubleCoinsImage", Add<Image>("DoubleCoins", card.transform),
            "_modifierDisabledImage", Add<Image>("ModifierDisabled", card.transform));
        return card;
    }

    static SpriteRenderer Face(string name, Card card, float y)
    {
        var face = Add<SpriteRenderer>(name, card.transform, new Vector3(0, y, 0));
        face.gameObject.AddComponent<ShadowCasting>();
        // Faces sit 0.01 above and below the card's centre. Only the back gets a sprite here; the
        // front starts with none.
        if (name == "Back") face.sprite = Sprite("CardBack");
        return face;
    }

    static FadeInOut FadeInOut()
    {
        // Each call makes a new FadeInOut object, so the menu and the main scene each own one, and
        // it is rebuilt on every load.
        var animator = Add<Animator>("FadeInOut");
        return animator.gameObject.AddComponent<FadeInOut>().Set("_animator", animator);
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// Clips builds one array from the names given; for a single name, callers take element 0.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(name => new AudioClip { name = name }).ToArray();

    /// <summary>
    /// A new object named name, placed at position under parent, holding a T (the object's own
    /// Transform when T is Transform).
    /// </summary>
    static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component
    {
        // The parent is set before localPosition, so the position is relative to the parent. With
        // a null parent it is the world position; with no position given it is the origin.
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = position;
        // A GameObject already has its Transform, so for T = Transform that one is returned
        // instead of adding a component.
        return typeof(T) == typeof(Transform) ? (T)(Component)gameObject.transform : gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Sets serialized fields by name, private ones included: name, value, name, value...
    /// </summary>
    static T Set<T>(this T component, params object[] namesAndValues) where T : Component
    {
        // Arguments come in name, value pairs. For example, Set("_faceUp", true) sets _faceUp at i
        // = 0 and stops at i = 2. An odd count indexes past the end and throws
        // IndexOutOfRangeException.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            // The field is looked up on T, the static type at the call, and only among the fields
            // T declares. A misspelled name makes GetField return null and throws
            // NullReferenceException, and a value of the wrong type makes SetValue throw
            // ArgumentException.
            typeof(T).GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, namesAndValues[i + 1]);
        }
        return component;
    }
}
