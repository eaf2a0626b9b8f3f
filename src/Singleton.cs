using UnityEngine;


/// <summary>
/// Base of the scene-wide parts: Instance finds the scene's T and keeps it until that object is
/// destroyed, so a reloaded scene hands out its new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;


    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
