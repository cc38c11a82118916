/*
 * Makes layer 0, 12 or 13 objects that enter the trigger see-through by setting their material
 * alpha to 0.1, and gives alpha 1 back on exit. Only objects recorded in listContacts are
 * restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraObjectFade : MonoBehaviour {
		
	public List<GameObject> listContacts;
	public List<GameObject> listExits;

	// Use this for initialization
	void Awake () {
		listContacts = new List<GameObject>();
		listExits = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	// Collision Enter
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.layer.Equals(0) || other.gameObject.layer.Equals(12) || other.gameObject.layer.Equals(13)){
			// This check keeps an object that is already faded from being recorded twice.
			if(!listContacts.Contains(other.gameObject)){
				Color temp = other.gameObject.renderer.material.color;
				temp.a = 0.1f;
				other.gameObject.renderer.material.color = temp;
				listContacts.Add(other.gameObject);	
			}
		}
	}	
	
	// Collision Exit
	void OnTriggerExit (Collider other) {
		if(listContacts.Contains(other.gameObject)){			
			Color temp = other.gameObject.renderer.material.color;
			temp.a = 1f;
			other.gameObject.renderer.material.color = temp;
			listContacts.Remove(other.gameObject);			
		}
	}	
}
