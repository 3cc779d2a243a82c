/*
 * Holds per-stadium scene settings that other code reads. The two scoreboard point properties fall
 * back to the stadium's own position when their transform is left unset. The three textures are
 * not serialized, so they start null until assigned through their setters.
 */
using UnityEngine;

/// <summary>
/// A stadium's own data: its scoreboard, its colours and the light that shades the players.
/// </summary>
public class Stadium : MonoBehaviour
{
	#region Members
	[SerializeField]
	private Material _scoreboardScreen;
	[SerializeField]
	private Transform _scoreboardFocusPoint;
	[SerializeField]
	private Transform _scoreboardCameraTarget;
	[SerializeField]
	private Color _shading = Color.white;

	private Texture2D _crowdColor;
	private Texture2D _crowdFlatColor;
	private Texture2D _stadiumColor;
	#endregion

	#region Properties
	public Material Scoreboard_Screen
	{
		get { return _scoreboardScreen; }
	}

	public Vector3 Scoreboard_FocusPoint
	{
		get { return _scoreboardFocusPoint != null ? _scoreboardFocusPoint.position : transform.position; }
	}

	public Vector3 Scoreboard_CameraTarget
	{
		get { return _scoreboardCameraTarget != null ? _scoreboardCameraTarget.position : transform.position; }
	}

	public Texture2D CrowdColor
	{
		get { return _crowdColor; }
		set { _crowdColor = value; }
	}

	public Texture2D CrowdFlatColor
	{
		get { return _crowdFlatColor; }
		set { _crowdFlatColor = value; }
	}

	public Texture2D StadiumColor
	{
		get { return _stadiumColor; }
		set { _stadiumColor = value; }
	}
	#endregion

	#region Functions
	/// <summary>
	/// The position is not used: every point gets the same serialized colour, which is white unless
	/// changed in the Inspector.
	/// </summary>
	public Color GetShading(Vector3 position)
	{
		return _shading;
	}
	#endregion
}
