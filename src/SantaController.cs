using UnityEngine;

/// <summary>
/// Santa's sleigh of the Christmas drill, lit up when a level is passed.
/// </summary>
public class SantaController : MonoBehaviour
{
	public static SantaController Instance;

	[SerializeField]
	private Animation _sleighAnimation;

	void Awake()
	{
		Instance = this;
	}

	public void TurnOn()
	{
		if (_sleighAnimation != null)
			_sleighAnimation.Play();
	}
}
