/*
 * ScriptableObject asset, created from the editor's Create menu, holding one string array.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "TestHotfixMethodSetting", menuName = "CreateTestHotfixMethodSetting")]
public class TestHotfixMethodSetting : ScriptableObject
{
    public string[] hotfixMethods;
}
