/*
 * Plays sound effects through one shared AudioSource: single clips play at fixed volumes, while
 * card and hit sounds are drawn from random pickers that Awake builds.
 */
using UnityEngine;

public class GameSoundManager : Singleton<GameSoundManager> {
    private RandomObjectPicker<AudioClip> _cardAudioClipPicker;
    private RandomObjectPicker<AudioClip> _hitAudioClipPicker;

    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private AudioClip[] _cardAudioClips;
    [SerializeField] private AudioClip _buttonAppearAudioClip;
    [SerializeField] private AudioClip _buttonDisappearAudioClip;
    [SerializeField] private AudioClip _coinAudioClip;
    [SerializeField] private AudioClip[] _hitAudioClips;

    void Awake() {
        // param check
        Check.Null(_audioSource);
        Check.Array(_cardAudioClips, 1, enableLog: true);
        Check.Null(_buttonAppearAudioClip);
        Check.Null(_buttonDisappearAudioClip);
        Check.Null(_coinAudioClip);
        Check.Array(_hitAudioClips, 1, enableLog: true);

        // The pickers are created only after the inspector fields are checked; before Awake runs
        // they are null, so PlayCardSound and PlayHit would fail.
        _cardAudioClipPicker = new RandomObjectPicker<AudioClip>(_cardAudioClips, 0.01f);
        _hitAudioClipPicker = new RandomObjectPicker<AudioClip>(_hitAudioClips, 0.01f);
    }

    private void PlaySoundFromPicker(RandomObjectPicker<AudioClip> picker, float volume) {
        AudioClip clip = picker.PickRandomObject();
        // A null pick is skipped, so nothing plays.
        if(clip != null) _audioSource.PlayOneShot(clip, volume);
    }

    public void PlayButtonAppear() => _audioSource.PlayOneShot(_buttonAppearAudioClip, 0.45f);
    public void PlayButtonDisappear() => _audioSource.PlayOneShot(_buttonDisappearAudioClip, 0.2f);
    /// <summary>
    /// The caller's volume is clamped to 0..1 and then scaled, so 1.5 gives 1 × 0.7 = 0.7 and -0.2
    /// gives 0.
    /// </summary>
    public void PlayCardSound(float volume) => PlaySoundFromPicker(_cardAudioClipPicker, Mathf.Clamp01(volume) * 0.7f);
    public void PlayHit() => PlaySoundFromPicker(_hitAudioClipPicker, 0.5f);
    public void PlayCoinSound() => _audioSource.PlayOneShot(_coinAudioClip, 0.2f);
}
