/*
 * Damages each layer 8 or 13 object once while active, subtracting Damage (copied from the
 * Player's EntityManager) from its CubeJoint life. Once its fixed-step timer passes 0.2 seconds it
 * clears the hit list and deactivates itself, so the next activation can hit the same targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attack : MonoBehaviour {
	
	public float Damage = 1;
	private List<GameObject> listContacts;
	private float TimerDeactivate = 0;
	private float TimerToDeactivate = 0.2f;

	// Use this for initialization
	void Awake () {
		this.listContacts = new List<GameObject>();
		this.Damage = GameObject.Find("Player").GetComponent<EntityManager>().Damage;
	}
	
	private void FixedUpdate(){
		this.TimerDeactivate += Time.deltaTime;
		if(this.TimerDeactivate > this.TimerToDeactivate){		
			this.listContacts.Clear();			
			TimerDeactivate = 0;
			this.gameObject.SetActive(false);
		}
	}
	
	// Collision Enter
	void OnTriggerEnter (Collider other) {
		if( other.gameObject.layer.Equals(8) || other.gameObject.layer.Equals(13)){					
			if(!this.listContacts.Contains(other.gameObject)){					
				this.listContacts.Add(other.gameObject);						
				other.gameObject.GetComponent<CubeJoint>().LifeCurrent -= this.Damage;
			}
		}
	}			
}
