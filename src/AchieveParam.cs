/*
 * Plain data holder pairing an achievement type with integer value and reward arrays.
 */
using System;
using UnityEngine;

class AchieveParam
{
   public AchieveType Type;
	public int[] Values;
	public int[] Rewards;
}
