/*
 * Moves and turns the player each frame from arrow keys, touch or mouse, pushing the container's
 * rigidbody with impulses and easing a facing vector toward the input direction. Input is ignored
 * while Main reports a question, a dialog, a reached exit or an empty lamp. The run or stand
 * animation follows whether any input applied this frame.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	private Vector3 DirectionVector;
	private Vector3 ForwardVector;
	private Vector3 UpVector;

	public float MoveSpeed;
	
	private bool KeyPressed;
	
	public Light PlayerLight;
	
	public PlayerContainer playerContainer;

	public FadeFilter fadeFiler;
	
	public bool freezeMovement;

	public Main main;

	// Use this for initialization
	void Start () {
		DirectionVector = new Vector3(1.0f, 0.0f, 0.0f);
		UpVector = new Vector3(0.0f, 1.0f, 0.0f);
		KeyPressed = false;
		freezeMovement = false;
	}
	
	void CalculateDirection () {
		// The player looks at a point one unit along DirectionVector each frame.
		ForwardVector = transform.position + DirectionVector;
	}
	
	// Update is called once per frame
	void Update () {
		CalculateDirection ();
		transform.LookAt(ForwardVector);
		
		KeyPressed = false;
		
		if(main.questionActive || main.endReached || main.dialogActive || main.LampCharge <= 0) {
			freezeMovement = true;
		}
		else {
			freezeMovement = false;
		}
		
		if(!freezeMovement) {
		
			// Left and right exclude each other, as do up and down, but one of each can combine.
			// Each key eases the facing 10% per frame toward a slightly tilted target, and the
			// impulse scales with deltaTime.
			if(Input.GetKey(Main.KEY_LEFT)){
				KeyPressed = true;
				DirectionVector = Vector3.Lerp(DirectionVector, new Vector3(-1.0f, 0.0f, -0.2f), 0.1f);
				playerContainer.rigidbody.AddForce(-MoveSpeed * Time.deltaTime, 0, 0, ForceMode.Impulse);
			}
			
			else if(Input.GetKey(Main.KEY_RIGHT)) {
				KeyPressed = true;
				DirectionVector = Vector3.Lerp(DirectionVector, new Vector3(1.0f, 0.0f, -0.2f), 0.1f);
				playerContainer.rigidbody.AddForce(MoveSpeed * Time.deltaTime, 0, 0, ForceMode.Impulse);
			}
			
			if(Input.GetKey(Main.KEY_UP)){
				KeyPressed = true;
				DirectionVector = Vector3.Lerp(DirectionVector, new Vector3(-0.1f, 0.0f, 1.0f), 0.1f);
				playerContainer.rigidbody.AddForce(0, 0, MoveSpeed * Time.deltaTime, ForceMode.Impulse);
			}
			
			else if(Input.GetKey(Main.KEY_DOWN)) {
				KeyPressed = true;
				DirectionVector = Vector3.Lerp(DirectionVector, new Vector3(-0.1f, 0.0f, -1.0f), 0.1f);
				playerContainer.rigidbody.AddForce(0, 0, -MoveSpeed * Time.deltaTime, ForceMode.Impulse);
			}
			
			if(Input.touchCount > 0) {
			
				// Touch steers relative to touchCenter, so a touch straight above it moves along
				// +z. The vector is normalised, so distance from the centre does not change speed.
				Vector2 movementVector = (Input.GetTouch(0).position) - main.touchCenter;	
				
				Vector3 touchVector = new Vector3(movementVector.x, movementVector.y, 0);
				
				touchVector.Normalize();
				
				KeyPressed = true;
				Vector3 direction = new Vector3(touchVector.x, 0, touchVector.y);
				
				DirectionVector = Vector3.Lerp(DirectionVector, direction, 0.1f);
				playerContainer.rigidbody.AddForce(MoveSpeed * touchVector.x * Time.deltaTime, 0, 
													MoveSpeed * touchVector.y * Time.deltaTime, ForceMode.Impulse);
			}
			
			else if(Input.GetMouseButton(0)) {
				Vector3 touchCenter = new Vector3(main.touchCenter.x, main.touchCenter.y,0);
				
				Vector3 touchVector = Input.mousePosition - touchCenter;			
				
				touchVector.Normalize();
				
				KeyPressed = true;
				Vector3 direction = new Vector3(touchVector.x, 0, touchVector.y);
				
				DirectionVector = Vector3.Lerp(DirectionVector, direction, 0.1f);
				playerContainer.rigidbody.AddForce(MoveSpeed * touchVector.x * Time.deltaTime, 0, 
													MoveSpeed * touchVector.y *  Time.deltaTime, ForceMode.Impulse);
			}
		}
		
		if(KeyPressed) {
			this.animation.CrossFade("run", 0.3f);
		}
		else {
			this.animation.CrossFade("stand", 0.3f);
		}
		
	}
}
