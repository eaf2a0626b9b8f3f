using UnityEngine;


/// <summary>
/// Picks a random element, but at most once per minimum delay: a pick sooner than that returns
/// null, so many requests in one frame give one pick.
/// </summary>
public class RandomObjectPicker<T> where T : class
{
    T[] _objects;
    float _minDelay;
    float _lastPickTime = float.NegativeInfinity;


    public RandomObjectPicker(T[] objects, float minDelay)
    {
        _objects = objects;
        _minDelay = minDelay;
    }


    public T PickRandomObject()
    {
        if (Time.time - _lastPickTime < _minDelay)
        {
            return null;
        }

        _lastPickTime = Time.time;
        return _objects[Random.Range(0, _objects.Length)];
    }
}
