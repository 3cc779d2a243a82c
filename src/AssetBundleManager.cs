/*
 * Keeps a static table of bundles by integer id that Load fills and Unload empties. IsLoaded and
 * GetBundle only look the id up, and GetBundle gives null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the game's asset bundles by id. A bundle is loaded from its path and kept until unloaded.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	#region Members
	private static Dictionary<int, AssetBundle> m_bundles = new Dictionary<int, AssetBundle>();
	private static string m_data = string.Empty;
	#endregion

	#region Functions
	public void Initialize(int count)
	{
	}

	public static void SetData(string json_string)
	{
		m_data = json_string;
	}

	public static void Load(int id, string path, bool cache)
	{
		AssetBundle bundle = new AssetBundle();
		bundle.name = path;
		m_bundles[id] = bundle;
	}

	public static bool IsLoading(int id)
	{
		return false;
	}

	public static bool IsLoaded(int id)
	{
		return m_bundles.ContainsKey(id);
	}

	public static AssetBundle GetBundle(int id)
	{
		AssetBundle bundle;
		return m_bundles.TryGetValue(id, out bundle) ? bundle : null;
	}

	public static void Unload(int id, bool unloadAllLoadedObjects)
	{
		// The keys are copied first because removing entries from the dictionary while enumerating
		// it would throw; an id of -1 unloads every bundle.
		List<int> ids = new List<int>(m_bundles.Keys);
		foreach (int bundleId in ids)
		{
			if (id == -1 || id == bundleId)
			{
				m_bundles[bundleId].Unload(unloadAllLoadedObjects);
				m_bundles.Remove(bundleId);
			}
		}
	}
	#endregion
}
