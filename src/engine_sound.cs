/*
 * Plays the car's engine audio. Each frame it reads the rpm of the sibling wheel collider
 * "wheel4", picks the clip for the gear band that holds that rpm, and raises the pitch by how far
 * the rpm sits inside that band. StopControl clears can_sound first, so Update stops touching the
 * source, and then stops the source one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class engine_sound : MonoBehaviour
{
	public AudioClip[] sounds_engine;
	public float[] gears_ratio;
	private float cur_rpm;
	public float max_rpm;
	private WheelCollider wheel;
	private AudioSource aud;
	private float sound_pitch;
	private WheelHit ghit;
	private bool can_sound = true;
	public virtual void Awake(){
		wheel = transform.parent.Find("wheel4").GetComponent<WheelCollider>();
		aud = GetComponent<AudioSource>();
	}
	public virtual IEnumerator StopControl(){
		print("STOP ENGINE SOUND");
		can_sound = false;
		yield return new WaitForEndOfFrame();
		aud.Stop();
	}
	public virtual void Update(){
		if(can_sound) {
	            cur_rpm = Mathf.Abs( wheel.rpm );
		    if(!( cur_rpm <= max_rpm )){
	                cur_rpm = max_rpm;
		    }
		// Band i runs from gears_ratio[i] up to but not including gears_ratio[i+1] and plays
		// sounds_engine[i], so sounds_engine needs at least one entry fewer than gears_ratio. An
		// rpm in no band, such as one clamped to a max_rpm equal to the last edge, keeps the clip
		// and pitch from before.
		for(int i = 0; i < gears_ratio.Length - 1; i += 1) {
		if(!( cur_rpm < gears_ratio[i] )) {
		if(!( cur_rpm >= gears_ratio[i+1] )) {
	                    aud.clip = sounds_engine[i];
	                    // sound_pitch is the percentage through the band. With edges 0 and 1000
	                    // and rpm 500 it is 500 / 10 = 50, so the pitch is 50 / 150 + 1 ≈ 1.33.
	                    sound_pitch = (cur_rpm - gears_ratio[i]) / ( (gears_ratio[i + 1] - gears_ratio[i])/ 100 );
	                    aud.pitch = sound_pitch / 150 + 1;
	}
     }
    }
	            if(!( aud.isPlaying )) {
	                aud.Play();
	            }
        }
	}
}
