/*
 * Exposes the coin and magic flight managers through its Singleton base.
 */
using UnityEngine;

public class MainEffects : Singleton<MainEffects> {
	
	public FlyingCoinsManager _flyingCoinsManager;
	public FlyingMagicManager _flyingMagicManager;
	
	void Awake() {
		Check.Null(_flyingCoinsManager);
		Check.Null(_flyingMagicManager);
	}

}
