/*
 * Serializable pair, set in the inspector, of a player level and the mesh renderers MapLocation
 * toggles by upgrade level.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradePath
{
	[SerializeField] private int levelToUpgradeAt;
	[SerializeField]private MeshRenderer[] upgradeMeshs;
	
	public int LevelToUpgradeAt
	{
		get{ return levelToUpgradeAt; }
	}
	
	public MeshRenderer[] UpgradeMeshs
	{
		get{ return upgradeMeshs; }
	}
}
