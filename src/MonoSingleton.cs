using UnityEngine;

/// <summary>
/// Base of the game's managers: the one instance, set by the manager itself in its Awake.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	#region Members
	private static T m_instance;
	#endregion

	#region Properties
	public static T Instance
	{
		get { return m_instance; }
		set { m_instance = value; }
	}

	public static bool IsInitialized
	{
		get { return m_instance != null; }
	}
	#endregion
}
