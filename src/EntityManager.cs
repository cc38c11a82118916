using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Splits TotalLife among the parts by each part's percentage.
/// </summary>
public class EntityManager : MonoBehaviour {

	// Public variables
	public GameObject RootPart;
	public List<GameObject> listParts;
	
	public int TotalLife = 100;
	public float Damage = 2;
	
	// Use this for initialization
	void Awake () {
		foreach(GameObject temp in this.listParts){
			CubeJoint tempScript = temp.GetComponent<CubeJoint>();
			
			// Dividing by 100f avoids integer division. With TotalLife 100 and a part share of
			// 25, the part gets 25 life.
			float TempLife = this.TotalLife/100f*tempScript.LifePercentualOfTotal;
			tempScript.LifeTotal = TempLife;
			tempScript.LifeCurrent = TempLife;
		}
	}
}
