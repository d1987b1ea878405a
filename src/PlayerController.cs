/*
 * Drives a side-on Unity player character. Each Update reads input, moves the CharacterController
 * along x and y only, and turns the model to match the motion. Holding jump charges it and starts
 * slow motion through GameManager. Releasing launches the player toward the mouse cursor,
 * projected into the world, at a speed scaled by the charge. Flight then moves from a rising state
 * (isJumping) to a falling state (isFallingFromJump) until the controller is grounded, and that
 * landing restores the jump count. Coroutines handle damage, recovery and level endings: they swap
 * face textures and colors and set the invincible and isDead flags that the other methods read.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TextSpawner))]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(PlayerAnimations))]
[RequireComponent(typeof(PlayerFaceTextures))]
[RequireComponent(typeof(CharColors))]
[RequireComponent(typeof(PlayerWeapon))]
[RequireComponent(typeof(DottedTrail))]

public class PlayerController : MonoBehaviour {
	public GameObject playerModel;
	public GameObject hitbox;
	public Transform hitboxParentTransform; // the transform the hitbox when the object spawns
	
	public float maxFallSpeed = 10;
	public float maxJumpSpeed = 20;
	
	public float secsToTerminalVel = 1;
	
	public float movementSpeed = 3;
	
	/// <summary>
	/// Charge is clamped to this range while charging. Jump force is maxJumpSpeed * charge /
	/// maxJumpCharge, so the defaults give launch speeds from 10 to 20.
	/// </summary>
	public float maxJumpCharge = 2;
	public float minJumpCharge = 1;
	
	public float moveRotSmoothing = 10;
	
	public float defaultJumpCount = 3;
	
	public float gravity = 5;
	
	private CharacterController charController;
	private PlayerAnimations animationController;
	private PlayerFaceTextures playerFace;
	private CharColors playerColor;
	private PlayerWeapon playerWeapon;
	private DottedTrail dottedTrail;
	private TextSpawner bonusTextSpawner;
	private float jumpsLeft = 0;
	/// <summary>
	/// The x component holds the facing sign. The constant -1 z tilts the LookRotation in Update.
	/// </summary>
	private Vector3 lookDirection = new Vector3(1, 0, -1);
	
	private bool isChargingJump = false;
	private bool isJumping = false;
	
	private bool isFallingFromJump = false;
	private bool jumpedDown = false;
	
	/// <summary>
	/// Rising distance is counted upward and falling distance downward, both as positive numbers.
	/// </summary>
	private float jumpYDistTraveled = 0;
	private float fallYDistTraveled = 0;
	
	private float lastJumpTotalCharge = 0;
	private float jumpChargeTime = 0;
	
	/// <summary>
	/// Velocities in units per second; they are multiplied by Time.deltaTime before each Move.
	/// </summary>
	private float airXSpeed = 0;
	private float airYSpeed = 0;
	
	/// <summary>
	/// Consumed by the next Jump call, and cancels that call only when no charge is in progress.
	/// </summary>
	private bool ignoreNextJump = false;
	
	private bool invincible = false;
	
	private int maxHealth = 4;
	private int currentHealth = 0;
	private bool isDead = false;
	
	public virtual void Start (){
		
		currentHealth = maxHealth;
		jumpsLeft = defaultJumpCount;
		
		// RequireComponent on the class ensures these components exist, so no null checks follow.
		charController = this.GetComponent(typeof(CharacterController)) as CharacterController;
		animationController = this.GetComponent(typeof(PlayerAnimations)) as PlayerAnimations;
		playerFace = this.GetComponent(typeof(PlayerFaceTextures)) as PlayerFaceTextures;
		playerWeapon = this.GetComponent(typeof(PlayerWeapon)) as PlayerWeapon;
		playerColor = this.GetComponent(typeof(CharColors)) as CharColors;
		dottedTrail = this.GetComponent(typeof(DottedTrail)) as DottedTrail;
		bonusTextSpawner = this.GetComponent(typeof(TextSpawner)) as TextSpawner;
		
		playerFace.SetFace(playerFace.defaultFace);
		
		// The hitbox is spawned at the parent's pose, shifted by its own localOffset, and only
		// then parented, so the offset is applied in world space.
		GameObject theHitbox = (GameObject)Instantiate(hitbox, hitboxParentTransform.position, hitboxParentTransform.rotation);
		var hbox = theHitbox.GetComponent(typeof(PlayerHitbox)) as PlayerHitbox;
		if (hbox){
			theHitbox.transform.position += hbox.localOffset;
			hbox.SetPlayer(this);
		}
		theHitbox.transform.parent = hitboxParentTransform;
		
		GameManager.Singleton().SetPlayerObject(this.gameObject);
		GameManager.Singleton().SetMusicSource(this.GetComponent(typeof(AudioSource)) as AudioSource);
	}
	
	public virtual void Update (){
	
		// Once dead, or after WinGame, the only input handled is return, which reloads the title
		// scene.
		if (isDead){
			
			if (Input.GetKeyDown ( "return" )) Application.LoadLevel("title");
			
			
			return;
		}
		
		if (GameManager.Singleton().IsPaused()) return;
		
		HandleMoveInput();
		HandleOtherInput();
		
		var pitchyawrotation = lookDirection;
		var upVector = new Vector3 (0,1,0);
		// Example in the air: airXSpeed 10 gives (10,0,-1) normalized, about (0.995,0,-0.0995), so
		// the model faces almost fully sideways.
		if (isChargingJump){
			pitchyawrotation = new Vector3( 0, 0, -1);
		} else if (isJumping || isFallingFromJump){
			pitchyawrotation = new Vector3(airXSpeed, 0, -1);
			pitchyawrotation = pitchyawrotation.normalized;
			lookDirection = pitchyawrotation;
			// The up vector follows the velocity after a downward launch or once the rise passes 2
			// units, so the model rolls along its flight path.
			if (jumpedDown || jumpYDistTraveled > 2){
				upVector = new Vector3 (airXSpeed, airYSpeed, 0);
				upVector = upVector.normalized;
			}
		}
		// Slerp moves deltaTime * moveRotSmoothing of the way each frame, for example about 0.17
		// at 60 fps with the default 10.
		playerModel.transform.rotation = Quaternion.Slerp(playerModel.transform.rotation, Quaternion.LookRotation(pitchyawrotation, upVector), Time.deltaTime * moveRotSmoothing);
	}
	
	public virtual void HandleMoveInput (){
		
		// The combo is broken on every grounded frame, but the jump count is refilled only when
		// landing from a jump.
		if (charController.isGrounded){
			
			airYSpeed = 0;
			airXSpeed = 0;
			if (isFallingFromJump){
				animationController.FadeInAnim(animationController.idleAnimName, 0.1f);
				dottedTrail.isActive = false;
				isFallingFromJump = false;
			
				jumpsLeft = defaultJumpCount;
			}
			
			GameManager.Singleton().ComboBroken();
			
			fallYDistTraveled = 0;
			
		} else if (isFallingFromJump){
			UpdateFallingMovement();
		} else if (!isJumping){
			// check all raycasts from the feet area looking for
			// ground marked with the IsGround component
			
			var hitGround = false;
			RaycastHit[] hitObjects = Physics.RaycastAll (transform.position, new Vector3(0,-1,0), 0.1f);
			foreach (var anObject in hitObjects) {
				if (anObject.collider.GetComponent(typeof(IsGround)) as IsGround) hitGround = true;
			}
			if (!hitGround){
				// Walking off an edge starts a fall at zero vertical speed, drifting at half the
				// facing x. Later frames have negative airYSpeed, so they skip this reset.
				if (airYSpeed >= 0){
					airYSpeed = 0;
					airXSpeed = 0.5f * lookDirection.x;
				}
				UpdateFallingMovement();
			} else {
				GameManager.Singleton().ComboBroken();
				
				lookDirection.z = -1;
				airYSpeed = 0;
				airXSpeed = 0;
			}
		}
		
		
		var horizInput = Input.GetAxisRaw( "Horizontal" );
		var moveVector = new Vector3 (horizInput, 0, 0);
		var jumpButton = Input.GetButtonDown ("Jump");
		var jumpButtonHeld = Input.GetButton ("Jump");
		var jumpButtonUp = Input.GetButtonUp ("Jump");
		
		if (jumpsLeft > 0){
			// Holding the button without charging also starts a charge, so a held button begins a
			// new charge after landing. Release fires Jump only while jumps remain.
			if (jumpButton || (!isChargingJump && jumpButtonHeld)){
				if (!isChargingJump){
					GameManager.Singleton().StartSlowMo();
					
					playerFace.SetFace(playerFace.painFace);
					isChargingJump = true;
					
					animationController.isMoving = false;
					animationController.isJumpCharging = true;
				}
				
			} else if (jumpButtonUp){
				Jump();
			}
		}
		
		if (isChargingJump){
			// Charge rises by 10 per second of Time.deltaTime. The floor clamp lifts the first
			// frame straight to minJumpCharge.
			jumpChargeTime += Time.deltaTime * 10;
			jumpChargeTime = Mathf.Min(maxJumpCharge, jumpChargeTime);
			jumpChargeTime = Mathf.Max(minJumpCharge, jumpChargeTime);
		}
		
		if (isJumping) UpdateJumpMovement();
		else{
			// While falling, horizontal input is ignored; the player can only drift at airXSpeed.
			if (airYSpeed < 0) return;
			
			if (Mathf.Abs(horizInput) > 0.1f && !isChargingJump) {
				// Normalizing makes walking speed exactly movementSpeed, whatever the axis
				// magnitude.
				moveVector = moveVector.normalized;
				lookDirection = new Vector3(moveVector.x, 0, -1);
				var theMovement = moveVector * movementSpeed;
				theMovement *= Time.deltaTime;
				
				
				
				charController.Move( theMovement);
				
				animationController.isMoving = true;
				
				
			} else animationController.isMoving = false;
		}
	}
	
	public virtual void HandleOtherInput (){
		
		if (Input.GetButtonDown("Fire")){
			
			var mousePos = Input.mousePosition;
			var dist = Vector3.Distance(transform.position, Camera.main.transform.position);
			// The cursor is projected at a depth equal to the player-camera distance, putting the
			// target near the player's plane.
			var clickPos = Camera.main.ScreenToWorldPoint(new Vector3( mousePos.x, mousePos.y, dist ) );
			
			playerWeapon.FireAtPoint( clickPos );
			
		}
	}
	
	
	public virtual void IgnoreNextJump (){
		ignoreNextJump = true;
	}
	
	public virtual void Jump (){
		if (ignoreNextJump) {
			ignoreNextJump = false;
			// A flagged release is dropped unless a charge is in progress.
			if (!isChargingJump) return;
		}
		
		
		GameManager.Singleton().EndSlowMo();
		
		playerFace.SetFace(playerFace.defaultFace);
		
		isChargingJump = false;
		
		animationController.isJumpCharging = false;
		
		dottedTrail.isActive = true;
		
		jumpsLeft = jumpsLeft - 1;
		jumpYDistTraveled = 0;
		fallYDistTraveled = 0;
		
		isJumping = true;
		isFallingFromJump = false;
		
		// Example: charge 1.5 with maxJumpCharge 2 and maxJumpSpeed 20 gives 15.
		var jumpForce = maxJumpSpeed * (jumpChargeTime / maxJumpCharge);
	
		jumpChargeTime = 0;
		
		var mousePos = Input.mousePosition;
		var dist = Vector3.Distance(transform.position, Camera.main.transform.position);
		var clickPos = Camera.main.ScreenToWorldPoint(new Vector3( mousePos.x, mousePos.y, dist ) );
		
		var targetDir = clickPos - transform.position;
		// Normalizing makes the launch speed independent of how far the cursor is from the player.
		targetDir = targetDir.normalized;
		
		var jumpVel = targetDir * jumpForce;
		airXSpeed = jumpVel.x;
		airYSpeed = jumpVel.y;
		
		// Marks a downward launch for the roll logic in Update.
		jumpedDown = airYSpeed < 0;

		animationController.FadeInAnim(animationController.jumpAnimName, 0.1f);
	}
	
	/// <summary>
	/// Enters the rising state without spending a jump. If y is not positive, the next
	/// UpdateJumpMovement switches straight to falling.
	/// </summary>
	public virtual void BoostWithVel ( Vector3 aBoostVel  ){
		airYSpeed = aBoostVel.y;
		airXSpeed = aBoostVel.x;
		
		animationController.FadeInAnim(animationController.jumpAnimName, 0.1f);
		isJumping = true;
		isFallingFromJump = false;
	}
	
	public virtual void AddJump (){
		jumpsLeft = jumpsLeft + 1;
	}
	
	public virtual float JumpsLeft (){
		return  jumpsLeft;
	}
	
	public virtual void Heal ( int aHeal  ){
	
		// A negative value is logged but still applied.
		if (aHeal < 0) Debug.Log("warning, negative heal!");
		
		if (currentHealth < maxHealth) {
			currentHealth += aHeal;
			currentHealth = Mathf.Min(maxHealth, currentHealth);
			bonusTextSpawner.DisplayText("health+");
		} else bonusTextSpawner.DisplayText("health max");
	}
	
	public virtual IEnumerator FallOffWorldRecovery (){
		
		GameManager.Singleton().ComboBroken();
		invincible = true;
		
		playerColor.SetColor(playerColor.deadColor);
		
		// Launches straight up at 20, refills jumps and keeps the player invincible for 2 seconds.
		BoostWithVel(new Vector3 (0, 20, 0));
		jumpsLeft = defaultJumpCount;
		
		GameObject theRecoveryText = bonusTextSpawner.DisplayText("recovery");
		// Parenting makes the text follow the player.
		theRecoveryText.transform.parent = transform;
		
		yield return new WaitForSeconds(2);
			
		playerColor.SetColor(playerColor.defaultColor);
		invincible = false;
		
	}
	
	
	public virtual IEnumerator BeatLevel ( string aNextLevelName  ){
		
		playerFace.SetFace(playerFace.joyFace);
		invincible = true;
		
		GameObject theNextLevelText = bonusTextSpawner.DisplayText("loading next level...");
		theNextLevelText.transform.parent = transform;
		
		yield return new WaitForSeconds(2);
			
		// Invincibility set above covers the 2 second wait before the scene changes.
		Application.LoadLevel(aNextLevelName);

	}
	
	public virtual IEnumerator WinGame (){
		
		playerFace.SetFace(playerFace.joyFace);
		invincible = true;
		
		GameObject theNextLevelText = bonusTextSpawner.DisplayText("You beat the game!");
		theNextLevelText.transform.parent = transform;
		
		yield return new WaitForSeconds(2);
			
		playerFace.SetFace(playerFace.joyFace);
		
		// Setting isDead freezes play, and Update then only waits for return.
		isDead = true;

	}
	
	public virtual IEnumerator HitByEnemy (){
		// Each hit costs 1 health, and reaching 0 calls Die. Otherwise the hit grants 1 second of
		// invincibility, during which further hits do nothing.
		if (invincible) yield break;
		
		currentHealth -= 1;
		
		GameManager.Singleton().ComboBroken();
		
		if (currentHealth <= 0){
			Die();
			yield break;
		}
	
		playerFace.SetFace(playerFace.deadFace);
		playerColor.SetColor(playerColor.damageColor);
		
		invincible = true;
		
		yield return new WaitForSeconds(1);
		
		invincible = false;
		playerFace.SetFace(playerFace.defaultFace);
		playerColor.SetColor(playerColor.defaultColor);
	}
	
	public virtual int MaxHealth (){
		return  maxHealth;
	}
	
	public virtual int CurrentHealth (){
		return  currentHealth;
	}
	
	public virtual void Die (){
		playerFace.SetFace(playerFace.deadFace);
		playerColor.SetColor(playerColor.deadColor);
		isDead = true;
		
		GameManager.Singleton().EndSlowMo();
	}
	
	public virtual bool IsDead (){
		return  isDead;
	}

	private void UpdateJumpMovement (){
		// Example: starting at 15 with gravity 5, the rise lasts 3 seconds of deltaTime.
		airYSpeed = airYSpeed - gravity *Time.deltaTime;
		
		// first, try to do the movement we want
		// if jump is completed, finish movement in airborn mode
		if (airYSpeed > 0){
			var jumpMovement =  new Vector3(airXSpeed*Time.deltaTime, airYSpeed*Time.deltaTime , 0);
			
			charController.Move( jumpMovement );
			
			jumpYDistTraveled += jumpMovement.y;
		} else {
			isJumping = false;
			isFallingFromJump = true;
			animationController.FadeInAnim(animationController.idleAnimName, 0.5f);

		}
		
	}


	
	private void UpdateFallingMovement (){
		// Guards against moving up in the falling state.
		if (airYSpeed > 0){
			Debug.Log ("WARNING! Trying to update falling movement with a positive airspeed.");
			return;
		}
		
		// Downward speed has no cap here, so it keeps growing until landing.
		airYSpeed = airYSpeed - gravity*Time.deltaTime;
		
		var fallMovement = new Vector3 (0, airYSpeed*Time.deltaTime, 0);
		fallMovement.x = airXSpeed*Time.deltaTime;
		
		
		
		fallYDistTraveled -= fallMovement.y;
		
		// Stops the walk animation after a drop of more than 0.1 units.
		if (fallYDistTraveled > 0.1f)animationController.isMoving = false;
			
		charController.Move(fallMovement);
	}

	
	
	public virtual float JumpChargeFraction (){
		// Returns 0 at minimum charge and 1 at maximum; 1.5 with the defaults gives 0.5. When not
		// charging, jumpChargeTime is 0 and the defaults give -1.
		return  ((jumpChargeTime - minJumpCharge)/(maxJumpCharge - minJumpCharge));
	}
	
	public virtual float CursorAngle (){
		var mousePos = Input.mousePosition;
		var dist = Vector3.Distance(transform.position, Camera.main.transform.position);
		var clickPos = Camera.main.ScreenToWorldPoint(new Vector3( mousePos.x, mousePos.y, dist ) );
		var targetDir = clickPos - transform.position;
		// Angle in radians: 0 when the cursor is to the right, pi/2 when it is straight above.
		return Mathf.Atan2(targetDir.y, targetDir.x);
	}
	
	public virtual void  OnTriggerEnter ( Collider aCollider  ){
		var electron = aCollider.GetComponent(typeof(Electron)) as Electron;
		if (electron) electron.CollidedWithPlayer(this);
		
		// Touching an EndOfWorld trigger runs the recovery coroutine, which boosts the player back
		// up.
		var eow = aCollider.GetComponent(typeof(EndOfWorld)) as EndOfWorld;
		if (eow){
			StartCoroutine(FallOffWorldRecovery());
		}
		
	}
	
}
