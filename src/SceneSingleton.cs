/*
 * Finds the scene's first object of type T on first use and caches it. A destroyed cached object
 * compares equal to null, so it triggers a fresh search.
 */
using UnityEngine;

[AddComponentMenu( "Scene Singleton/SceneSingleton" )]
public class SceneSingleton<T> : MonoBehaviour where T : Object
{
    public static T Instance
    {
        get
        {
            if ( __instance == null )
            {
                __instance = FindObjectOfType(typeof(T)) as T;
            }
            return __instance;
        }
    }
    private static T __instance;
}
