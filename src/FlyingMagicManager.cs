/*
 * Spawns a FlyingMagic under this object at the start point and sends it to the target. It passes
 * on the side flag that sets its colours and the callback that runs when the flight ends.
 */
using PathologicalGames;
using UnityEngine;


public class FlyingMagicManager : MonoBehaviour
{
    [SerializeField] FlyingMagic _flyingMagicPrefab;


    void Awake()
    {
        Check.Null(_flyingMagicPrefab);
    }
    
    
	public void SpawnAndAnimate(bool opponent, Vector3 fromPos, Vector3 toPos, float duration, System.Action completionHandler)
	{
        FlyingMagic magic = Instantiate(_flyingMagicPrefab);
        magic.transform.parent = transform;
        magic.transform.position = fromPos;

        magic.MoveToAndDestroy(opponent, toPos, duration, completionHandler);
	}
}
