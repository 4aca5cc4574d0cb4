/*
 * Declares an empty component type with nothing beyond what ExtMonoBeh provides.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class OverHud : ExtMonoBeh
{
}
