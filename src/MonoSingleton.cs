using UnityEngine;

/// <summary>
/// One shared instance per type: Instance finds the active one, or creates a GameObject carrying
/// T when there is none. Init runs once for the instance before it is used, from Awake or, when a
/// derived class's own Awake hides this one, from Instance; some callers run it again on purpose.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	private static T instance;
	private bool initialised = false;
	
	public static T Instance{
		get{
			if (instance == null) {
				Object[] found = FindObjectsOfType(typeof(T));
				instance = found.Length > 0 ? (T)found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
			}
			instance.InitOnce();
			return instance;
		}
	}
	
	private void Awake(){
		instance = (T)this;
		InitOnce();
	}
	
	private void InitOnce(){
		// Marked first, so an Init that reaches Instance does not run again.
		if (!initialised) {
			initialised = true;
			Init();
		}
	}
	
	public virtual void Init(){
	}
}
