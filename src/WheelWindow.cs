/*
 * Serializable wheel reward data, and the icon sprite and count label showing one.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelReward
{
	public WheelRewardType type;
	public string icon;
	public int count;
	public double probability;
}

[Serializable]
public class RewardUI
{
	public UISprite icon;
	public UILabel count;
}
