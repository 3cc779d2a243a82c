/*
 * Serializable holder for a list of text assets that starts empty.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class GameSource
{
    public List<TextAsset> fileSources = new List<TextAsset>();
}
