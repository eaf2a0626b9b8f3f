/*
 * Tints a sprite with the hover color while the mouse is over it and restores the normal color
 * when the mouse leaves. Awake applies the normal color first.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer _spriteRenderer;
    [SerializeField]
    private Color _hoverColor;
    [SerializeField]
    private Color _normalColor;

    void Awake() {
        Check.Null(_spriteRenderer);

        _spriteRenderer.color = _normalColor;
    }

    void OnMouseEnter() {
        _spriteRenderer.color = _hoverColor;
    }

    void OnMouseExit() {
        _spriteRenderer.color = _normalColor;
    }
}
