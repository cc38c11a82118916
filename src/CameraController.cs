using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject Target;

	// Use this for initialization
	void Awake () {
	    if(this.Target == null){
			this.Target = GameObject.Find("Player");	
		}
	}	
	
	// Update is called once per frame
	void Update () {
	    // Closes a fraction deltaTime of the remaining gap each frame. At 60 fps that is about
	    // 1/60 per frame, which gives a lag that eases in.
	    this.transform.position = Vector3.Lerp(this.transform.position, Target.transform.position, Time.deltaTime);
	}
}
