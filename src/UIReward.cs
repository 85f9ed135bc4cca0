/*
 * Pairs an icon sprite with a number label for showing one reward.
 */
using System;

[Serializable]
public class UIReward
{
    public UISprite Icon;
    public UILabel Number;
}
