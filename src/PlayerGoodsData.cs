/*
 * Serializable player goods record whose strings all default to empty. MissionItem fetches one by
 * cursor name from DataLoader's PlayerGoodsListData and shows its collectSpriteName and name as a
 * reward.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class PlayerGoodsData
{
	public string name;
	public string meshName;
	public string materialName;
	public string collectSpriteName;
	public string collectDescription;
	public string effectDescription;
	public string effect;
	public string unlockType;
	public string unlockDescription;
	
	public PlayerGoodsData()
	{
		name = string.Empty;
		meshName = string.Empty;
		materialName = string.Empty;
		collectSpriteName = string.Empty;
		collectDescription = string.Empty;
		effectDescription = string.Empty;
		effect = string.Empty;
		unlockType = string.Empty;
		unlockDescription = string.Empty;
	}
}
