using UnityEngine;

/// <summary>
/// The trigger of a target on the wall. A valid hit acts by the target's kind: points (times the
/// multiplier and the blast phase), a life, time, the multiplier or a shield; each hit adds to the streak.
/// </summary>
public class WallTargetTrigger : Minigame_TargetTrigger
{
	#region Members
	private MinigameTarget _parent;
	#endregion

	#region Properties
	public MinigameTarget Parent
	{
		get
		{
			if (_parent == null)
				_parent = transform.parent != null ? transform.parent.GetComponent<MinigameTarget>() : GetComponent<MinigameTarget>();
			return _parent;
		}
	}

	public int Points
	{
		get { return Parent.CurrentScore; }
	}

	public SCORE_TYPE ScoreType
	{
		get { return Parent.ScoreType; }
	}
	#endregion

	#region Functions
	protected override void OnAction()
	{
		bool alreadyHit = Parent.HasBeenHit;
		base.OnAction();
		if (alreadyHit || !Parent.HasBeenHit)
			return;

		ValidHit();
		MinigameChallenge minigame = GameData.MinigameObject.CurrentMinigame;
		minigame.IncrementStreakCounter();
		minigame.ScoreTarget(ScoreType, Points, false);
		Parent.gameObject.SetActive(false);
	}
	#endregion
}
