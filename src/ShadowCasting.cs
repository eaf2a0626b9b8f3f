/*
 * Turns on shadow casting and receiving for this object's renderer at start.
 */
using UnityEngine;

public class ShadowCasting : MonoBehaviour {

	void Start () {
        GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        GetComponent<Renderer>().receiveShadows = true;
    }
}
