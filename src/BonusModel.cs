/*
 * Plain data describing a bonus type, its duration and an integer weight.
 */
using UnityEngine;

class BonusModel
{
   public BonusType Bonus;
   public float Duration;
   public int Weight;
}
