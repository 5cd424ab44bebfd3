/*
 * Lazily resolves one T: the first read of instance finds one in the scene or adds one to a new
 * GameObject named after T, while HasInstance checks the cache without creating anything.
 */
using UnityEngine;

public class WPN_Singletone<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				
				
			}
			return _instance;
		}
	}
	
	
	public static bool HasInstance {
		get {
			if(_instance == null) {
					return false;
			} else {
				return true;
			}
		}
	} 
	
	
}
