using UnityEngine;

/// <summary>
/// The Christmas drill's lights, one for each level: a level's light comes on when it is reached.
/// </summary>
public class XmasLightsController : MonoBehaviour
{
	public static XmasLightsController Instance;

	[SerializeField]
	private Renderer[] _lights = new Renderer[0];

	void Awake()
	{
		Instance = this;
	}

	public void TurnOnAtIndex(int index)
	{
		_lights[index].enabled = true;
	}
}
