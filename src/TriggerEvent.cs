/*
 * Pairs a trigger type with a method on a chosen script; Fire runs that method by name through
 * MonoBehaviour.Invoke after _delay seconds and does nothing without a script.
 */
using UnityEngine;

[System.Serializable]
public class TriggerEvent
{
	[SerializeField]
	private TRIGGER_TYPE _type;
	
	[SerializeField]
	private MonoBehaviour _scriptWithEventToInvoke;
	
	[SerializeField]
	private string _eventNameToInvoke;
	
	[SerializeField]
	private float _delay ;
	

	public TRIGGER_TYPE Type
	{
		get { return _type; }
	}

	public void Fire()
	{
		if(_scriptWithEventToInvoke != null)
		{
			_scriptWithEventToInvoke.Invoke(_eventNameToInvoke, _delay);
		}
	}
}
