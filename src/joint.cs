/*
 * A breakable car part. A hit stronger than fors tells the whole car to take damage and drops the
 * part off as a free physics body. Parts marked glass can instead be shattered into debris with a
 * sound.
 */
using UnityEngine;
using System;

[Serializable]
public class joint : MonoBehaviour
{
	public float fors;
	public bool glass;
	public GameObject debris;
	public AudioClip glass_sound;
	private AudioSource aud;
	public virtual void Awake(){
		aud = GetComponentInParent<AudioSource>();
	}
	/// <summary>
	/// The threshold scales by the factor given, so fors 10 with f 0.5 becomes 5.
	/// </summary>
	public virtual void NewForce(float f){
		fors *= f;
	}
	public virtual void BreakeGlass(){
		if(glass) {
		        Instantiate(debris, transform.position, Quaternion.identity);
		        aud.PlayOneShot(glass_sound);
		        Destroy(gameObject);
		}
	}
	public virtual void CollisionEnter(float force){
		if(!( force <= fors )) {
		        transform.root.gameObject.BroadcastMessage("AddDamage", SendMessageOptions.DontRequireReceiver);
		        // Unparenting comes before adding the Rigidbody, so the part falls on its own
		        // rather than riding along under the car.
		        transform.parent = null;
		        gameObject.AddComponent(typeof(Rigidbody));
		}
	}
}
