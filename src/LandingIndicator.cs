/*
 * A marker placed under the ball at the ball's x and z and at the fixed height activePosY.
 * Activate moves it there and shows its renderers, DeActivate hides them, and currentState records
 * which call came last. Awake shows the renderers only if the state set in the inspector is
 * ACTIVE.
 */
using UnityEngine;

public enum INDICATOR_STATE { INACTIVE = 0, ACTIVE, HOLD, NUM_INDICATOR_STATES };

public class LandingIndicator : MonoBehaviour
{
	public INDICATOR_STATE currentState;
	public Transform [] renderers;
	public float activePosY = 1f;

	void Awake()
	{
		EnableRenderers( currentState == INDICATOR_STATE.ACTIVE );
	}

	void Reset()
	{
		EnableRenderers( false );
	}

	void EnableRenderers( bool bEnabled )
	{
		foreach ( Transform t in renderers )
		{
			// Entries without a renderer are skipped, so the array may hold plain transforms.
			if ( t.renderer != null )
				t.renderer.enabled = bEnabled;
		}
	}

	void Update()
	{
		if ( currentState == INDICATOR_STATE.INACTIVE )
			return;
	}

	public void Activate()
	{
		SoccerBall ball = GameData.Ball;
		transform.position = new Vector3( ball.transform.position.x, activePosY, ball.transform.position.z );

		EnableRenderers( true );
		currentState = INDICATOR_STATE.ACTIVE;
	}

	public void DeActivate()
	{
		EnableRenderers( false );
		currentState = INDICATOR_STATE.INACTIVE;
	}
}
