/*
 * Flies a particle effect to a target with iTween and tints it by side. For the opponent both
 * particles and hit sprite are reddish; otherwise the particles are bluish and the sprite white.
 * After the flight it stops emission, calls the callback, and waits one more second before
 * destroying itself.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;


public class FlyingMagic : MonoBehaviour
{
    [SerializeField] Animator _animator;
    [SerializeField] ParticleSystem _particleSystem;
    [SerializeField] SpriteRenderer _hitSpriteRenderer;

    void Awake()
    {
        Check.Null(_animator);
        Check.Null(_particleSystem);
        Check.Null(_hitSpriteRenderer);
    }
    
    
    public void MoveToAndDestroy(bool opponent, Vector3 pos, float duration, System.Action completionHandler)
	{
        _particleSystem.startColor = opponent ? new Color(1, 0.25f, 0.25f) : new Color(0.25f, 0.25f, 1);
        _hitSpriteRenderer.color = opponent ? new Color(1, 0.8f, 0.8f) : new Color(1, 1, 1);

        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", duration, "easetype", iTween.EaseType.easeInOutCubic));
        // The animator speed is 1 / duration, so a one-second clip spans the flight; a duration of
        // 2 gives speed 0.5.
        _animator.SetFloat("Speed", 1.0f / duration);

        _animator.SetTrigger("Start");

        StartCoroutine(SpawnFinishAndDestroy(duration, completionHandler));
	}
	

    IEnumerator SpawnFinishAndDestroy(float delay, System.Action completionHandler)
    {
		yield return new WaitForSeconds(delay);

        _particleSystem.Stop();

        if (completionHandler != null) completionHandler();
        
        // Stop halts only new emission, so the extra second lets particles already emitted finish
        // before the object is removed.
        yield return new WaitForSeconds(1);

	    Destroy(gameObject);
    }
}
