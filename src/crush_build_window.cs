/*
 * Plays the first effect's audio on any trigger entry; if the entrant's root object is named
 * carOrigin, starts every paired effect and destroys objs.
 */
using UnityEngine;

[System.Serializable]
public class crush_build_window : MonoBehaviour
{
	public GameObject[] objs;
	public ParticleEmitter[] effect;

	AudioSource aud;

	public virtual void Awake () 
	{
		aud = effect[0].GetComponent<AudioSource>();	
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		aud.Play();

		if(other.transform.root.gameObject.name == "carOrigin")
		{
			for(int i = 0; i < objs.Length; i++)
			{
				effect[i].emit = true;
				Destroy(objs[i]);
			}
		}
	}
}
