using UnityEngine;

public class FOVCorrector : MonoBehaviour {
	#region Methods
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
}
