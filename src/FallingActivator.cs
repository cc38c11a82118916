/*
 * Tracks layer-12 objects that touch this object and reports the result to the ACHumanoid on AC:
 * each new contact clears its Jumping flag, and losing the last contact sets it. This list is kept
 * apart from ACHumanoid's own contact list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallingActivator : MonoBehaviour {
	public GameObject AC;
	private ACHumanoid scriptAC;
	public List<GameObject> listContacts;
	
	// Use this for initialization
	void Awake () {
		scriptAC = AC.GetComponent<ACHumanoid>();
		listContacts = new List<GameObject>();
	}
	
	// COLLISION ENTER
	void OnCollisionEnter ( Collision collision  ){
		if( collision.gameObject.layer.Equals(12) && !this.listContacts.Contains(collision.gameObject)){
			this.listContacts.Add(collision.gameObject);		
			scriptAC.Jumping = false;
		}	
	}	
	 
	// COLLISION EXIT
	void OnCollisionExit ( Collision collision  ){		
		if( collision.gameObject.layer.Equals(12) && this.listContacts.Contains(collision.gameObject)){
			this.listContacts.Remove(collision.gameObject);
			if(this.listContacts.Count == 0){
				scriptAC.Jumping = true;
			}
		}		
	}
}
