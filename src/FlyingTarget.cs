/*
 * Target whose sprite frame is taken from the animation named after its lower-cased score type, at
 * the given index.
 */
using System;
using UnityEngine;

public class FlyingTarget : MinigameTarget
{

    [SerializeField] PackedSprite _targetSprite;

    public void SetupTexture(int frameIndex)
    {
        _targetSprite.SetFrame(_scoreType.ToString().ToLower(), frameIndex);
    }
}
