/*
 * Reports the car to the object tagged GUI: on the first entry by an object whose root is
 * carOrigin, each set flag sends StartGame, Finish or Dead, in that order.
 */
using UnityEngine;

public class start_finish_dead : MonoBehaviour {
	/// <summary>
	/// Cleared on the first car entry and never reset here, so the zone fires only once.
	/// </summary>
	bool can=true;
	public bool start;
	public bool finish;
	public bool dead;
	GameObject gui_logic;
	public GameObject water_splash;
	
	public virtual void  Awake (){
		gui_logic=GameObject.FindGameObjectWithTag("GUI");
	}
	
	public virtual void  Update (){
		
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.transform.root.gameObject.name == "carOrigin" && can) {
			can=false;
			if (start) 
				gui_logic.SendMessage("StartGame",SendMessageOptions.DontRequireReceiver);
			if (finish) 
				gui_logic.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
			if (dead) 
			{
				gui_logic.SendMessage("Dead",SendMessageOptions.DontRequireReceiver);
				// The splash spawns at the entering collider's position, and only when a prefab is
				// assigned.
				if (water_splash!=null)
					Instantiate(water_splash,other.transform.position,Quaternion.identity);
			}
			
		}
	}
	
	public virtual void  Main (){}
}
