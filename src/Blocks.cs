/*
 * Reads block lists for easy, normal and hard tiers from a JSON text asset under Resources.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
class Blocks
{
   public List<BlockModel> easy;
   public List<BlockModel> normal;
   public List<BlockModel> hard;
   
   public static Blocks Load() {
      string path = "params/blocks";
      string txt = Resources.Load<TextAsset>(path).text;
      // JsonUtility fills public fields by name, so the JSON keys must be easy, normal and hard.
      return JsonUtility.FromJson<Blocks>(txt);
   }
}
