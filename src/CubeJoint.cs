/*
 * Makes a body part follow a target and regenerate life. Awake takes the parent as Target and then
 * detaches, so the part moves by physics instead of with the hierarchy. While isJointActive is
 * set, FixedUpdate pulls the part toward Target with impulses; otherwise the part falls under
 * gravity. Update derives isJointActive and isFullLife from LifeCurrent, and regenerates only
 * while some part in P is active and some part in P has full life; a root part counts as having
 * both.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeJoint : MonoBehaviour {

	// Public variables
	public GameObject Target;
	
	public bool isRoot;
	public List<GameObject> P;
	public List<GameObject> F;
	
	public float LifePercentualOfTotal = 1;
	public float LifeCurrent = 1;
	public float LifeTotal = 1;
	public float LifeRegen = 0.3f;
		
	public bool isJointActive = true;
	public bool isFullLife;
	
	// Private variables
	private List<CubeJoint> listScriptP;
	
	// Metodo que roda ao inicializar o objeto
	void Awake () {
		this.Target = this.transform.parent.gameObject;
		this.transform.parent = null;
		
		this.listScriptP = new List<CubeJoint>();
		foreach(GameObject temp in this.P){
			listScriptP.Add(temp.GetComponent<CubeJoint>());
		}
	}
	
	// Metodo que roda os calculos de vida e animacao a cada frame
	void Update () {	
		bool isPActive = false;
		bool isPFullLife = false;		
		
		foreach(CubeJoint temp in this.listScriptP){
			if(temp.isJointActive){
				isPActive = true;
				break;
			}
		}
		
		foreach(CubeJoint temp in this.listScriptP){
			if(temp.isFullLife){
				isPFullLife = true;
				break;
			}
		}
		
		if(this.isRoot){
			isPFullLife = true;
			isPActive = true;
		}
			
		// Example with LifeTotal 25: at 0 or below the joint goes inactive, above 0 and below 2.5
		// it is active again, and from 2.5 up to 25 only isFullLife is cleared.
		if(this.LifeCurrent <= 0){
			this.isJointActive = false;
			this.isFullLife = false;			
		}else if(this.LifeCurrent < this.LifeTotal/10f){
			this.isJointActive = true;
			this.isFullLife = false;
		}else if(this.LifeCurrent < this.LifeTotal){
			this.isFullLife = false;
		}
		
		if(isPFullLife && isPActive){
			if(this.LifeCurrent < this.LifeTotal){
				this.LifeCurrent += Time.deltaTime * this.LifeRegen;
				this.isFullLife = false;
			}else if(this.LifeCurrent >= this.LifeTotal){
				this.isFullLife = true;
			}
		}
	}
	
	void FixedUpdate(){		
		if(this.isJointActive){
			this.gameObject.rigidbody.useGravity = false;			
			// The impulse grows with the distance to Target; e.g. an offset of 0.5 at deltaTime
			// 0.02 gives 0.5 × 0.02 × 200 = 2.
			this.gameObject.rigidbody.AddForce(( this.Target.transform.position - this.transform.position )*Time.deltaTime*200, ForceMode.Impulse);	
			this.gameObject.transform.rotation = this.Target.transform.rotation;
		}else{
			this.gameObject.rigidbody.useGravity = true;
		}
	}
}
