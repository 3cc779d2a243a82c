using UnityEngine;

/// <summary>
/// The tutorial pages shown on the loading screen before a new kind of drill is first played. Closing
/// them goes on to the drill.
/// </summary>
public class Tutorials : MonoBehaviour
{
	#region Members
	public static Tutorials Instance;

	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private PackedSprite _page;
	#endregion

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	#region Functions
	public void SetupType(int type)
	{
		_page.SetFrame(0, type);
	}

	public void BringIn()
	{
		_panel.BringIn();
	}

	// The close button.
	public void Close()
	{
		_panel.Dismiss();
		WaitLevelManager.Instance.PlayGame();
	}
	#endregion
}
