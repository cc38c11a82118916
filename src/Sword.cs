/*
 * Deals damage and knockback once per target per swing: a layer 8 or 13 object it hits is pushed
 * away from the sword with force 200 and loses Damage from its CubeJoint life. FixedUpdate watches
 * the collider's enabled flag and clears the hit list when the flag turns off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sword : MonoBehaviour {
	
	public float Damage = 1;
	private List<GameObject> listContacts;
	private bool checkEnable;

	// Use this for initialization
	void Awake () {
		this.listContacts = new List<GameObject>();
		this.Damage = GameObject.Find("Player").GetComponent<EntityManager>().Damage;
	}
	
	private void FixedUpdate(){
		// The list is cleared on the enabled-to-disabled change, so it is cleared once per swing
		// and not on every step while disabled.
		if(!this.gameObject.collider.enabled && this.checkEnable){		
			this.listContacts.Clear();			
		}
		this.checkEnable = this.gameObject.collider.enabled;
	}
	
	// Collision Enter
	void OnTriggerEnter (Collider other) {
		if( other.gameObject.layer.Equals(8) || other.gameObject.layer.Equals(13)){					
			if(!this.listContacts.Contains(other.gameObject)){					
				other.gameObject.rigidbody.AddForce((other.gameObject.transform.position - this.gameObject.transform.position).normalized*200);
				this.listContacts.Add(other.gameObject);						
				other.gameObject.GetComponent<CubeJoint>().LifeCurrent -= this.Damage;
			}
		}
	}			
}
