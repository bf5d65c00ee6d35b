/*
 * Holds the mute flag and per-channel volumes that SoundManager applies to its sources every
 * frame.
 */
using UnityEngine;

public class SoundVolume  {
	
	public bool Mute;
	public float BGM=1.0f;
	public float Voice=1.0f;
	public float SE=1.0f;

	public void Init()
	{		
		BGM = 1.0f;
		Voice = 1.0f;
		SE = 1.0f;
		Mute = false;
	}
}
