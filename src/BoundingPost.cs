using UnityEngine;

/// <summary>
/// A post marking the edge of the wall's target area: it grows up when shown and shrinks away when not.
/// </summary>
public class BoundingPost : MonoBehaviour
{
	[SerializeField]
	private float _scaleTime = 1f;

	public void Scale(bool bShow)
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", bShow ? Vector3.one : new Vector3(1f, 0f, 1f), "time", _scaleTime));
	}
}
