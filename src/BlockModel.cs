/*
 * Serializable block entry holding a length and prefab name, filled from JSON through Blocks.
 */
using System;

[Serializable]
class BlockModel
{
   public int len;
   public string prefab;
}
