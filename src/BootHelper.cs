using UnityEngine;


public class BootHelper : MonoBehaviour {

}
