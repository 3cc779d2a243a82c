/*
 * Produces a dolly zoom on the attached camera. Init records the frustum height at the current
 * distance to the target, and each Update sets the field of view that keeps that height at the new
 * distance. It runs only while enabled and while the current minigame has DollyEffectActive set;
 * Stop restores the saved field of view.
 */
using UnityEngine;

public class DollyEffect : MonoBehaviour {

	[SerializeField]
	private Transform _target;
	private float initHeightAtDist;
	private bool isEnabled;
	private Vector3 initialPos;
	private float initialFOV ;
	public static DollyEffect Instance = null;

	void Awake()
	{
		Instance = this;
	}

	public void SetTargetPosition(Vector3 position)
	{
		_target.position = position;
	}

	private float FrustumHeightAtDistance(float distance) {
		return 2.0f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}

	private float FOVForHeightAndDistance(float height, float distance) {
		return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
	}
	
	public void Init()
	{
		initialFOV = camera.fieldOfView ;
		initHeightAtDist = FrustumHeightAtDistance(Vector3.Distance(transform.position, _target.position));
		isEnabled = true;
	}	

	public void Stop()
	{
		isEnabled = false;
		if(initialFOV > 0)
		{
			camera.fieldOfView = initialFOV;
		}
	}

	public void Enable(bool bEnable)
	{
		isEnabled = bEnable;
	}

	// Use this for initialization
	void Start () 
	{
		initialFOV = camera.fieldOfView ;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if(isEnabled && GameData.MinigameObject.CurrentMinigame.DollyEffectActive == true)
		{
			// Example: a height of 2 at distance 1 gives 90 degrees, while at distance 2 the same
			// height needs about 53 degrees.
			camera.fieldOfView = FOVForHeightAndDistance(initHeightAtDist,Vector3.Distance(transform.position, _target.position) );
		}
	}
}
