/*
 * Drives a player character from input and physics contacts. Each frame Update reads the
 * base-layer animator state, and in the Run2, Idle, Falling and Jump states it turns and moves the
 * body by the left stick, may start a jump, and checks for attacks. A jump runs in stages: the
 * Jump coroutine sets isJumpMove, then FixedUpdate applies the impulse and chooses OnJump or
 * OnLand from listContacts. Collisions with layer-12 objects fill listContacts: a contact below
 * the feet counts as a landing, and a higher one starts the Climb coroutine. Each attack coroutine
 * enables the shared collider for 0.55 seconds, and its Attack flag blocks other attacks until
 * then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ACHumanoid : MonoBehaviour {

	// VARIABLES
	private Animator animator;
	/// <summary>
	/// Layer-12 objects touched right now. An empty list means airborne, which FixedUpdate and
	/// OnCollisionEnter both rely on.
	/// </summary>
	public List<GameObject> listContacts;
	
	public GameObject AttackCollider1;
	public GameObject AttackCollider2;
	public GameObject AttackCollider3;
	public GameObject AttackCollider4;
	/// <summary>
	/// Shared by all four attacks: each attack coroutine enables it and disables it again, whereas
	/// the four AttackCollider objects are only activated here and never deactivated by this class
	/// after Start.
	/// </summary>
	public Collider AttackCollider;
	/// <summary>
	/// Last stick reading in the x/z plane; FixedUpdate also reads it for the sideways part of the
	/// jump impulse.
	/// </summary>
	private Vector3 Direction = new Vector3();
	
	public float Speed = 1.5f;
	public bool Attack1 = false;
	public bool Attack2 = false;
	public bool Attack3 = false;
	public bool Attack4 = false;
	public float AttackAxisSensibility = 1.0f;
	public bool Jumping = false;
	public bool FastJumping = false;
	public bool StartJumping = false;
	public bool Climbing = false;
	/// <summary>
	/// Set by the Jump coroutine and consumed once by FixedUpdate, so the jump impulse is applied
	/// in a physics step.
	/// </summary>
	private bool isJumpMove = false;
	/// <summary>
	/// Seconds since the last jump or climb; a new jump needs more than 0.5.
	/// </summary>
	private float TimerJump = 0.0f;

	// AWAKE
	void Awake(){
		this.listContacts = new List<GameObject>();
	}

	// INITIALIZE METHOD
	void Start () {
		this.animator = this.GetComponent<Animator>();
		this.animator.SetLayerWeight(1,1.0f);
		this.animator.SetLayerWeight(2,1.0f);
		this.AttackCollider1.SetActive(false);
		this.AttackCollider2.SetActive(false);
		this.AttackCollider3.SetActive(false);
		this.AttackCollider4.SetActive(false);
		this.AttackCollider.collider.enabled = false;
	}
	
	// METHOD RUNNING EVERY FRAME
	void Update () {
		this.TimerJump += Time.deltaTime;
		
		if (this.animator){
			AnimatorStateInfo currentBaseState = this.animator.GetCurrentAnimatorStateInfo(0);
			// Only these four base-layer states handle input; in any other state the stick, jump
			// and attack buttons are ignored.
			if(currentBaseState.nameHash == Animator.StringToHash("Base Layer.Run2")){				
				// The jump is refused while any jump or climb is running.
				if (Input.GetButtonDown("Jump") && !Jumping && !StartJumping && !FastJumping && !Climbing && TimerJump > 0.5f){
					TimerJump = 0;
					StartCoroutine(Jump());		
				}
				
				// Movement speed does not depend on how far the stick is pushed, because it uses
				// the unit forward vector; e.g. any nonzero stick at Speed 1.5 and deltaTime 0.02
				// moves 0.03 units. The magnitude only feeds the animator.
				Direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				animator.SetFloat("Magnitude", Direction.magnitude);				
				if(Direction.magnitude > 0){	
					// Turning comes first, so the translation on the next line uses the new
					// facing.
					this.gameObject.transform.LookAt(transform.position + Direction, Vector3.up);
					this.gameObject.transform.Translate(transform.forward*Time.deltaTime*Speed, Space.World);	
				}
				this.Attack();
				
			}else if(currentBaseState.nameHash == Animator.StringToHash("Base Layer.Idle")){
				if (Input.GetButtonDown("Jump") && !Jumping && !StartJumping && !FastJumping && !Climbing && TimerJump > 0.5f){
					TimerJump = 0;
					StartCoroutine(Jump());		
				}
				
				Direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				animator.SetFloat("Magnitude", Direction.magnitude);				
				if(Direction.magnitude > 0){	
					this.gameObject.transform.LookAt(transform.position + Direction, Vector3.up);
					this.gameObject.transform.Translate(transform.forward*Time.deltaTime*Speed, Space.World);	
				}
				this.Attack();
				
			}else if(currentBaseState.nameHash == Animator.StringToHash("Base Layer.Falling")){	
				// A speed over 7 marks a fast fall, so that landing runs FastFalling instead of
				// just clearing Jumping.
				if(this.gameObject.rigidbody.velocity.magnitude > 7){
					this.FastJumping = true;
				}		
				
				Direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				animator.SetFloat("Magnitude", Direction.magnitude);				
				if(Direction.magnitude > 0){					
					this.gameObject.transform.LookAt(transform.position + Direction, Vector3.up);
					// While falling, steering is a force rather than a translation: 1.5 × 150 =
					// 225, scaled by deltaTime.
					this.gameObject.rigidbody.AddForce(transform.forward*Time.deltaTime*Speed*150);
				}
				this.Attack();
				
			}else if(currentBaseState.nameHash == Animator.StringToHash("Base Layer.Jump")){
				Direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
				animator.SetFloat("Magnitude", Direction.magnitude);				
				if(Direction.magnitude > 0){
					this.gameObject.transform.LookAt(transform.position + Direction, Vector3.up);
					this.gameObject.transform.Translate(transform.forward*Time.deltaTime*Speed, Space.World);	
				}
				this.Attack();				
			}			
		}
	}
	
	/**
	 * Metodo indica que existe o jogador esta realizando ataques
	 * @return bool assume o valor de TRUE quando o jogador esta realizando os ataques,
	 * quando falso o jogador nao esta realizando ataques
	 */
	private bool isAttacking(){
		// Fire1 counts whether it is a button or an axis pushed past 0.3.
		if(Input.GetButton("Fire1") || Input.GetAxisRaw("Fire1") > 0.3f){
			return true;
		}else{
			return false;
		}
	}
	
	/**
	 * Metodo que implementa os eventos realizados pelos ataques do jogador
	 */
	private void Attack(){
		if (this.isAttacking()){
			// Only one attack can run at a time.
			if(!this.Attack1 && !this.Attack2 && !this.Attack3 && !this.Attack4){
				// Whichever axis is pushed further decides the direction. An axis must reach
				// AttackAxisSensibility, so at the default 1.0 the stick must be pushed fully to
				// trigger an attack.
				if(Mathf.Abs(Input.GetAxisRaw("Horiziontal2")) > Mathf.Abs(Input.GetAxisRaw("Vertical2"))){
					if(Input.GetAxisRaw("Horiziontal2") <= -this.AttackAxisSensibility){
						StartCoroutine(Attack1Animation());
					}else if(Input.GetAxisRaw("Horiziontal2") >= this.AttackAxisSensibility){
						StartCoroutine(Attack2Animation());
					}
				}else if(Input.GetAxisRaw("Vertical2") >= this.AttackAxisSensibility){
					StartCoroutine(Attack3Animation());
				}else if(Input.GetAxisRaw("Vertical2") <= -this.AttackAxisSensibility){
					StartCoroutine(Attack4Animation());
				}
			}
		}
	}

	// METHOD RUNNING EVERY FIX FRAME
	public void FixedUpdate(){
		if(this.isJumpMove){
			this.isJumpMove = false;
			// Jump sets Jumping just before isJumpMove, so in practice the impulse is skipped only
			// when FastJumping is set too.
			if(!this.Jumping || !this.FastJumping){
				this.gameObject.rigidbody.AddForce(Vector3.up*5, ForceMode.Impulse);
				// If Direction is zero, its normalized value is zero, so the jump is straight up
				// with impulse 5.
				this.gameObject.rigidbody.AddForce(this.Direction.normalized*0.5f,ForceMode.Impulse);
			}
		}
		
		// When jumping, touching ground means landing and having no contacts keeps the jump
		// animation going; when not jumping, OnLand keeps the animator reset.
		if(this.Jumping || this.FastJumping){			
			if(this.listContacts.Count > 0){				
				this.OnLand();
			}else{		
				this.OnJump();
			}
		}else{
			this.OnLand();	
		}
	}

	// COLLISION ENTER
	void OnCollisionEnter ( Collision collision  ){
		// A second enter from an object already in the list is ignored.
		if( collision.gameObject.layer.Equals(12) && !this.listContacts.Contains(collision.gameObject)){
			// A contact more than 0.425 below the body's position counts as ground; e.g. at y 1.0
			// the contact must be below 0.575. Higher contacts count as ledges.
			if(collision.contacts[0].point.y < this.gameObject.transform.position.y-0.3f-0.125f){
				this.gameObject.rigidbody.velocity = Vector3.zero;					
				// Only the first ground contact ends a jump, and a fast fall first plays
				// FastFalling.
				if(this.listContacts.Count == 0){			
					if(!this.FastJumping){
						this.Jumping = false;
					}else{
						StartCoroutine(FastFalling());
					}
				}
			}else{
				// A climb starts only when the body touches nothing else, and it also resets the
				// jump timer.
				if(this.listContacts.Count == 0){
					this.TimerJump = 0;
					StartCoroutine(Climb(collision.gameObject));
				}						
			}
			// The object is recorded in both branches, so OnCollisionExit can remove it.
			this.listContacts.Add(collision.gameObject);
		}
	}	
	 
	// COLLISION EXIT
	void OnCollisionExit ( Collision collision  ){		
		if( collision.gameObject.layer.Equals(12) && this.listContacts.Contains(collision.gameObject)){
			this.listContacts.Remove(collision.gameObject);
			if(this.listContacts.Count == 0){
				// Losing the last contact makes FixedUpdate switch to OnJump.
				this.Jumping = true;
			}
		}		
	}
	
	// ON JUMP METHOD (START Jump ANIMATION)
	public void OnJump(){
		this.animator.SetBool("Jumping",true);
		this.Jumping = true;
	}
	
	// ON LAND METHOD (START Land ANIMATION)
	public void OnLand(){
		// Landing is held off during the 0.1 s jump windup, so that FixedUpdate cannot cancel a
		// jump that has just started.
		if(!this.StartJumping){
			this.animator.SetBool("Jumping",false);
			this.Jumping = false;
			this.FastJumping = false;
		}
	}


	/**
	 * Corrotina que realiza todos os eventos relacionados com o pulo do jogador excecao do movimento do jogador enquanto esta pulando.
	 * O movimento do jogador, durante o pulo, eh realizado no metodo FixedUpdate(), no bloco condicional 'if(this.isJumpMove)'
	 */
	private IEnumerator Jump(){
		// A 0.1 s windup, then the jump flags are set and the impulse is handed to FixedUpdate.
		this.animator.SetBool("StartJump",true);
		this.StartJumping = true;
		yield return new WaitForSeconds(0.1f);
		this.animator.SetBool("StartJump",false);
		this.animator.SetBool("Jumping", true);
		this.Jumping = true;
		this.StartJumping = false;
		this.isJumpMove = true;
	}

	private IEnumerator FastFalling(){
		// Plays the hard-landing animation for 0.4 s; after that FixedUpdate can reset the state
		// through OnLand.
		this.animator.SetBool("FastFalling",true);
		yield return new WaitForSeconds(0.4f);
		this.animator.SetBool("FastFalling",false);
		this.FastJumping = false;
	}

	/**
	 * Corrotina que implementa as animacoes de 'Climbing'
	 */
	private IEnumerator Climb(GameObject col){
		this.Climbing = true;
		Vector3 newPos = this.gameObject.transform.position;
		// Places the body 0.3 below the top of the ledge, taking the ledge's position plus its y
		// scale; e.g. position 2 and scale 1 gives y 2.7.
		newPos.y = col.transform.position.y + col.transform.localScale.y - 0.3f;
		this.gameObject.transform.position = newPos;
		this.gameObject.rigidbody.velocity = Vector3.zero;
		// Gravity is off for the 0.75 s climb so that the three 0.3 raises along the body's local
		// up are not undone.
		this.gameObject.rigidbody.useGravity = false;
		this.animator.SetBool("Climbing",true);
		
		this.gameObject.transform.Translate(Vector3.up*0.3f);
		yield return new WaitForSeconds(0.25f);
		this.animator.SetBool("Climbing",false);
		
		this.gameObject.transform.Translate(Vector3.up*0.3f);
		yield return new WaitForSeconds(0.25f);
		this.gameObject.transform.Translate(Vector3.up*0.3f);
		yield return new WaitForSeconds(0.25f);
		// Gravity returns only after the last raise; Climbing stays true until then and blocks
		// jumps.
		this.gameObject.rigidbody.useGravity = true;
		this.Climbing = false;
	}

	/**
	 * Corrotina que realiza os eventos referentes ao 'Attack1'
	 */
	private IEnumerator Attack1Animation(){
		this.Attack1 = true;		
		this.animator.SetBool("Attack1",true);
		this.AttackCollider.enabled = true;
		this.AttackCollider1.SetActive(true);
		// The collider stays on for 0.55 s, and Attack1 blocks other attacks until it ends.
		yield return new WaitForSeconds(0.55f);
		this.AttackCollider.enabled = false;
		this.Attack1 = false;		
		this.animator.SetBool("Attack1",false);		
	}

	/**
	 * Corrotina que realiza os eventos referentes ao 'Attack2'
	 */
	private IEnumerator Attack2Animation(){
		this.Attack2 = true;		
		this.animator.SetBool("Attack2",true);
		this.AttackCollider.enabled = true;
		this.AttackCollider2.SetActive(true);
		// Same timing as Attack1; this one is triggered by a rightward stick.
		yield return new WaitForSeconds(0.55f);
		this.AttackCollider.enabled = false;
		this.Attack2 = false;
		this.animator.SetBool("Attack2",false);		
	}

	/**
	 * Corrotina que realiza os eventos referentes ao 'Attack3'
	 */
	private IEnumerator Attack3Animation(){
		this.Attack3 = true;		
		this.animator.SetBool("Attack3",true);
		this.AttackCollider.enabled = true;
		this.AttackCollider3.SetActive(true);
		// Same timing as Attack1; this one is triggered by pushing the stick up.
		yield return new WaitForSeconds(0.55f);
		this.AttackCollider.enabled = false;
		this.Attack3 = false;		
		this.animator.SetBool("Attack3",false);	
	}

	/**
	 * Corrotina que realiza os eventos referentes ao 'Attack4'
	 */
	private IEnumerator Attack4Animation(){
		this.Attack4 = true;		
		this.animator.SetBool("Attack4",true);
		this.AttackCollider.enabled = true;
		this.AttackCollider4.SetActive(true);
		// Same timing as Attack1; this one is triggered by pushing the stick down.
		yield return new WaitForSeconds(0.55f);
		this.AttackCollider.enabled = false;
		this.Attack4 = false;		
		this.animator.SetBool("Attack4",false);	
	}
}
