/*
 * Triggers a fade-out animation on an Animator and calls a completion callback half a second after
 * the trigger.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;


public class FadeInOut : MonoBehaviour
{
	
	[SerializeField] Animator _animator;


	void Start ()
	{
	    Check.Null(_animator);

	    // Evaluates the animator once so its starting state is applied on the first frame.
	    _animator.Update(0.01f);
	}
	
	
	public void FadeOut(Action completionHandler)
	{
	    _animator.SetTrigger("FadeOut");
	    
		// The 0.5 s wait is fixed here and is not read from the animation.
		StartCoroutine(CallCompletionAfterDelay(0.5f, completionHandler));
	}
    
    
    System.Collections.IEnumerator CallCompletionAfterDelay(float delay, Action completionHandler)
    {
        yield return new WaitForSeconds(delay);

        if (completionHandler != null) completionHandler(); 
    }
}
