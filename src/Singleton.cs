using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	// The object of this type in the scene, so a scene built again gets its own.
	public static T Instance
	{
		get { return FindObjectOfType<T>(); }
	}
}
