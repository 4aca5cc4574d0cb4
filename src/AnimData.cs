/*
 * Serializable settings for one animation step: timing, clip, sprite, hide flag.
 */
using System;
using UnityEngine;

[Serializable]
class AnimData{
	public float Duration=0.5f;
	public AnimationClip Clip;
	public float Delay;
	public Sprite Sprite;
	public bool Hide;
}
