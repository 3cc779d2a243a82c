// Stand-in for Unity's SunShafts image effect (Standard Assets): draws nothing, keeps its values.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
	public float sunShaftIntensity = 1.15f;
}
