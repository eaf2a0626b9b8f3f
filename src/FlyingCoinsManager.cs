/*
 * Spawns a FlyingCoin under this object at the start point and launches it, passing on the
 * callback. The coin destroys itself when it arrives.
 */
using PathologicalGames;
using UnityEngine;


public class FlyingCoinsManager : MonoBehaviour
{
    [SerializeField] FlyingCoin _flyingCoinPrefab;


    void Awake()
    {
        Check.Null(_flyingCoinPrefab);
    }
    
    
	public void SpawnAndAnimateCoin(Vector3 fromPos, Vector3 toPos, float duration, System.Action completionHandler)
	{
        FlyingCoin coin = Instantiate(_flyingCoinPrefab);
        coin.transform.parent = transform;
        coin.transform.position = fromPos;

        coin.MoveToAndDestroy(toPos, duration, completionHandler);
	}
}
