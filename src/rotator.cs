/*
 * Spins the rigidbody about Y: each frame the stored yaw grows by vec times deltaTime, so vec 90
 * turns 90 degrees per second.
 */
using UnityEngine;

public class rotator : MonoBehaviour {
public float vec;
	
	 Quaternion rot;
	
	 Rigidbody body;
	 
	 public virtual void  Awake (){ 
		body = GetComponent<Rigidbody>();
	}
	
	public virtual void  Update (){
		var angle = rot.eulerAngles.y+vec*Time.deltaTime;
		var an = rot.eulerAngles;
		an.y = angle;
		rot.eulerAngles= an;
		
		
		
		body.MoveRotation(rot);
	}
	
	public virtual void  Main (){}
}
