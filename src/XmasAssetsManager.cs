using UnityEngine;

/// <summary>
/// The Christmas drill's scenery: snow falls from the trees when a level is passed.
/// </summary>
public class XmasAssetsManager : MonoBehaviour
{
	public static XmasAssetsManager Instance;

	[SerializeField]
	private ParticleSystem[] _treeSnow = new ParticleSystem[0];

	void Awake()
	{
		Instance = this;
	}

	public void EmitSnowOnTrees()
	{
		foreach (ParticleSystem snow in _treeSnow)
			snow.Play();
	}
}
