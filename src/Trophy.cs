using UnityEngine;

/// <summary>
/// One of a game's trophies: locked until it is won.
/// </summary>
public class Trophy
{
	#region Members
	private string _type;
	private ITEM_STATE _state = ITEM_STATE.LOCKED;
	#endregion

	#region Properties
	public string Type
	{
		get { return _type; }
	}

	public ITEM_STATE State
	{
		get { return _state; }
	}
	#endregion

	#region Functions
	public Trophy(string type)
	{
		_type = type;
	}

	public void UnLock()
	{
		_state = ITEM_STATE.UNLOCKED;
	}
	#endregion
}
