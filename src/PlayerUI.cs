/*
 * Shows the player's coin and point counts in text meshes, drives a speech bubble through the
 * animator's "ShowBubble" bool, and queues actions to run on the next bubble click. Coin losses
 * play out over time: a coroutine lowers the count one coin at a time and launches a flying coin
 * from the coins target at each step.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayerUI : MonoBehaviour {

    public Transform _coinsTarget;

    [SerializeField]
    private TextMesh _coinsText;
    [SerializeField]
    private TextMesh _pointsText;
    [SerializeField]
    private Animator _animator;


    [SerializeField]
    private TextMesh _bubbleText;
    [SerializeField]
    private MouseInputHandler _bubbleInputHandler;

    private Action _bubbleButtonPressedDelegate;

    private int _coinsCount;

    public int CoinsCount {
        get { return _coinsCount; }
        // The setter keeps the stored count and its on-screen text in step. The write-only Points
        // property only updates text and stores no value.
        set {
            _coinsCount = value;
            _coinsText.text = value.ToString();
        }
    }

    public int Points { set { _pointsText.text = value.ToString(); } }

    void Awake() {
        Check.Null(_coinsTarget);
        Check.Null(_coinsText);
        Check.Null(_pointsText);
        Check.Null(_animator);

        Check.Null(_bubbleInputHandler);
        Check.Null(_bubbleText);

        // Each click clears the queue, then runs every completion it held once, so a later click
        // fires nothing until WaitForBubbleButtonPressed is called again, from a completion too.
        _bubbleInputHandler.MouseClickedEvent += delegate(GameObject obj) {
            Action pressed = _bubbleButtonPressedDelegate;
            _bubbleButtonPressedDelegate = null;
            if (pressed != null) {
                pressed();
            }
        };
    }

    public void WaitForBubbleButtonPressed(Action completion) {
        // Completions add to one multicast delegate, so several calls made before a click all run
        // on that single click.
        _bubbleButtonPressedDelegate += completion;
    }

    public void ShowBubble(string text) {
        _bubbleText.text = text;
        _animator.SetBool ("ShowBubble", true);
    }

    public void HideBubble() {
        _animator.SetBool ("ShowBubble", false);
    }

    public void ShowLoosingCoins(int count) {
        StartCoroutine(ShowLoosingCoinsCoroutine(count));
    }

    /// <summary>
    /// A count of 3 lowers CoinsCount at 0, 0.1 and 0.2 seconds. A count of zero or less changes
    /// nothing.
    /// </summary>
    IEnumerator ShowLoosingCoinsCoroutine(int count) {
        for (int i = 0; i < count; i++) {
            CoinsCount--;
            // Each coin flies from the target straight back along -Z by 8 units over 1.2 seconds.
            Singleton<MainEffects>.Instance._flyingCoinsManager.SpawnAndAnimateCoin(_coinsTarget.position, _coinsTarget.position + new Vector3(0, 0f, -8f), 1.2f, null);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
