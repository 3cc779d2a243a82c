/*
 * Drives the map camera. On first run it plays an intro animation that a tap can skip. After that,
 * a one-finger drag pans the camera inside a box around its starting pose, and a map button tap
 * flies the camera toward that location and then loads the game type menu. Awake records the
 * starting position, rotation and sun shaft intensity, which the pan limits, the skip reset and
 * the intensity restore all rely on. Either way the intro ends, IntroSequenceCompleted sets the
 * game flag and raises CameraAnimCompleted.
 */
using UnityEngine;
using System.Collections;

public class CameraScrollController : MonoBehaviour
{		
	public delegate void HandleCameraAnimCompleted();
	public static event HandleCameraAnimCompleted CameraAnimCompleted;
	[SerializeField] private float moveSpeed;	 
	
	[SerializeField] private float leftMaxOffsetX;
	[SerializeField] private float rightMaxOffsetX;
	[SerializeField] private float nearMaxOffsetZ;
	[SerializeField] private float farMaxOffsetZ;	
	private Transform cachedCameraTransform;
	private Vector3 cameraStartingPos;
	private Quaternion camaeraStartingRot;
	private bool buttonClicked;	
	private Vector2 deltaPosition;
	[SerializeField] private BackgroundMask backgroundMask;

	[SerializeField] private SunShafts sunShafts;
	[SerializeField] private Animation cameraAnim;
	private float origSunShaftIntensity;

	public Animation CameraAnim{ get{ return cameraAnim; } }
	
	void Awake()
	{		
		cachedCameraTransform = transform;
		cameraStartingPos = cachedCameraTransform.position;
		camaeraStartingRot = cachedCameraTransform.rotation;
		// Kept so the 1.5x boost applied during the intro can be undone, whether the intro
		// finishes or is skipped.
		origSunShaftIntensity = sunShafts.sunShaftIntensity;
		
		if ( DeviceInfo.IsHighEnd && !DeviceInfo.IsTablet )
			sunShafts.enabled = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		MapLocation.MapButtonTapped += HandleMapButtonTapped;		
		backgroundMask.UnmaskBackground();

		if ( GameData.Instance != null )
		{
			if ( !GameData.Instance.HasIntroSeqOccured )
				StartCoroutine( "PlayCameraAnimation" );
			else
				sunShafts.enabled = false;
		}
	}
	
	private void HandleMapButtonTapped( Vector3 targetPos )
	{
		backgroundMask.MaskBackground( backgroundMask.DefaultTransitionTime );
		
		if( gameObject ) 
		{			
			// The camera ends 10 units above and 15 units along z from the target, so a target at
			// (5, 0, -20) gives (5, 10, -5). The handler is removed only when the one-second move
			// completes.
			iTween.MoveTo( transform.gameObject, iTween.Hash(  "position", new Vector3( targetPos.x, targetPos.y + 10f, targetPos.z + 15f ),
				"time", 1.0f,				
				"easeType", iTween.EaseType.easeOutCubic,
				"onComplete", (System.Action<object>)( x => 
				{
					MapLocation.MapButtonTapped -= HandleMapButtonTapped;	
					StartCoroutine( GameData.Instance.LoadLevel( SCENES.GAME_TYPE_MENU ) );
				})				
			) );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Input.touchCount > 0 )
		{			
			if( Input.GetTouch(0).phase == TouchPhase.Moved 
				&& GameData.Instance.HasIntroSeqOccured
				&& !MonoSingleton<PanelManager>.Instance.IsPanelDisplaying )
			{
				Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
				// Only x and z change. x is clamped to [start.x - leftMaxOffsetX, start.x +
				// rightMaxOffsetX] and z to [start.z - farMaxOffsetZ, start.z + half of
				// nearMaxOffsetZ]. With moveSpeed 0.1, a 20 pixel drag to the right adds 2 to x.
				cachedCameraTransform.position = new Vector3(Mathf.Clamp( deltaPos.x * moveSpeed + cachedCameraTransform.position.x, cameraStartingPos.x - leftMaxOffsetX, cameraStartingPos.x + rightMaxOffsetX ), cachedCameraTransform.position.y, Mathf.Clamp( deltaPos.y * moveSpeed + cachedCameraTransform.position.z, cameraStartingPos.z - farMaxOffsetZ,cameraStartingPos.z + nearMaxOffsetZ * 0.5f ));
			}
		}
	}

	IEnumerator PlayCameraAnimation()
	{
		UIManager.instance.AddMouseTouchPtrListener( SkipIntroSequence );
		sunShafts.sunShaftIntensity *= 1.5f;
		cameraAnim.Play();
		
		// If a tap skips the intro first, the coroutine is stopped here and the rest of this
		// method never runs.
		yield return new WaitForSeconds( cameraAnim.clip.length );
		
		UIManager.instance.RemoveMouseTouchPtrListener( SkipIntroSequence );
		UIManager.instance.blockInput = false;
		sunShafts.sunShaftIntensity = origSunShaftIntensity;
		IntroSequenceCompleted();
	}
	
	private void IntroSequenceCompleted()
	{
		GameData.Instance.HasIntroSeqOccured = true;
		sunShafts.enabled = false;
		
		if( CameraAnimCompleted != null )
			CameraAnimCompleted();
	}
	
	private void SkipIntroSequence( POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			StopCoroutine( "PlayCameraAnimation" );
			animation.Stop();
			UIManager.instance.blockInput = false;
			sunShafts.sunShaftIntensity = origSunShaftIntensity;
			// The animation stops partway through, so the camera is eased back to its recorded
			// starting pose over one second.
			ResetCamera( 1.0f );
			IntroSequenceCompleted();
			UIManager.instance.RemoveMouseTouchPtrListener( SkipIntroSequence );	
		}
	}
	
	private void ResetCamera( float timeToReset )
	{
		iTween.MoveTo( cachedCameraTransform.gameObject, cameraStartingPos, timeToReset );
		iTween.RotateTo( cachedCameraTransform.gameObject, camaeraStartingRot.eulerAngles, timeToReset );
	}
	
	void OnDisable()
	{
		MapLocation.MapButtonTapped -= HandleMapButtonTapped;
	}
}
