/*
 * Plain data: action, node and sound names for a clickable object.
 */
using UnityEngine;
using System;

class ClickAction : MonoBehaviour
{
    public string Action;
    public string Node;
    public string Sound;
}
