/*
 * Flies a coin to a target with iTween over a given time while its Animator plays at a speed
 * matched to that time. Afterwards it plays a coin sound, calls the callback and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;


public class FlyingCoin : MonoBehaviour
{
	public Animator _animator;


	void Awake()
	{
	    Check.Null(_animator);
	}
	
	
	public void MoveToAndDestroy(Vector3 pos, float duration, System.Action completionHandler)
	{
        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", duration, "easetype", iTween.EaseType.easeInOutCubic));
        // A speed of 1 / duration makes a one-second clip span the whole flight; a duration of 0.5
        // gives speed 2.
        _animator.SetFloat("Speed", 1.0f / duration);

        _animator.SetTrigger("Start");

        StartCoroutine(DestroyAfterDelay(duration, completionHandler));
	}
	
	
    IEnumerator DestroyAfterDelay(float delay, System.Action completionHandler)
    {
		yield return new WaitForSeconds(delay);

        Singleton<GameSoundManager>.Instance.PlayCoinSound();

        if (completionHandler != null) completionHandler();

	    Destroy(gameObject);
    }
}
