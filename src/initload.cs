/*
 * Waits 0.2 seconds after the scene wakes, then loads the scene named "menu".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class initload : MonoBehaviour
{
	public virtual void Awake(){
		StartCoroutine("load");
	}
	public virtual IEnumerator load(){
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("menu");
	}
}
