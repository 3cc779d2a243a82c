/*
 * Declares an empty serializable component with no fields or methods.
 */
using System;
using UnityEngine;

[Serializable]
public class SpinnerManager : MonoBehaviour
{
}
