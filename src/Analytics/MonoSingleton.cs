/*
 * Gives each MonoBehaviour type T one instance, found in the scene or created and kept across
 * scene loads, and stops handing it out once any instance is destroyed.
 */
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance = null;
		private static bool s_IsDestroyed = false;
		
		public static T Instance
		{
			get
			{
				// Once OnDestroy has run, Instance returns null rather than creating T again.
				if( s_IsDestroyed == true )
					return null;
	
				if( s_Instance == null )
				{
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if (s_Instance == null)
					{
						var obj = new GameObject( typeof(T).Name );
						DontDestroyOnLoad( obj );
						s_Instance = obj.AddComponent( typeof(T) ) as T;
					}
				}
				
				return s_Instance;
			}
		}
			
		protected virtual void OnDestroy()
		{
			if( s_Instance )
				Destroy( s_Instance );
			
			s_Instance = null;
			s_IsDestroyed = true;
		}
	}
}
