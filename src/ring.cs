/*
 * When an object whose root is named carOrigin enters the trigger, the ring destroys its seg child
 * and activates its blocks child in its place.
 */
using UnityEngine;

public class ring : MonoBehaviour {
	GameObject segment;
	GameObject des_sigments;
	
	public virtual void  Awake (){
		segment=transform.Find("seg").gameObject;
		des_sigments= transform.Find("blocks").gameObject;
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.transform.root.gameObject.name == "carOrigin") {
			Destroy(segment);
			des_sigments.SetActive(true);
		}
		
	}
	
	public virtual void  Main (){}
}
