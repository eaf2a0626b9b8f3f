using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;


/// <summary>
/// Checks of the references set in the scene; a failed check logs an error naming what is missing
/// and where.
/// </summary>
public static class Check
{
    public static void Null(Object obj, [CallerArgumentExpression("obj")] string name = null, [CallerFilePath] string file = null)
    {
        if (obj == null)
        {
            Debug.LogError("Check.Null: " + name + " is missing in " + Path.GetFileNameWithoutExtension(file));
        }
    }


    /// <summary>
    /// Fails when the array is null or shorter than minLength, and logs when enableLog is set.
    /// </summary>
    public static bool Array<T>(T[] array, int minLength, bool enableLog = false, [CallerArgumentExpression("array")] string name = null, [CallerFilePath] string file = null)
    {
        if (array != null && array.Length >= minLength)
        {
            return true;
        }

        if (enableLog)
        {
            Debug.LogError("Check.Array: " + name + " holds fewer than " + minLength + " items in " + Path.GetFileNameWithoutExtension(file));
        }
        return false;
    }
}
