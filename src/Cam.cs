/*
 * Places one camera according to CAMERA_MODE. SetCamMode snaps it to a fixed title pose, a game
 * pose offset from the player, or an end pose. Update then keeps it in place each frame.
 */
using UnityEngine;
 
public class Cam : MonoBehaviour {
	public Transform Player;
	public Vector3 PositionFromPlayer;

	public int CAMERA_MODE;
	public int CAM_TITLE;
	public int CAM_GAME = 1;
	public int CAM_END = 2;

	public Vector3 CAM_TITLE_POSITION;
	public Vector3 CAM_END_POSITION;
	public Vector3 CAM_END_ROTATION;
	
	public void SetCamMode(int cammode)
	{
		// The game pose is applied only when entering game mode from another mode. Rotation is
		// cleared before Rotate so the angles do not add onto the previous orientation.
		if(CAMERA_MODE != CAM_GAME && cammode == CAM_GAME)
		{
			transform.position = Player.position + PositionFromPlayer;
			transform.rotation = new Quaternion();
			transform.Rotate(60, 0, 0);
		}
		else if(cammode == CAM_TITLE)
		{
			transform.position = CAM_TITLE_POSITION;
			transform.rotation = new Quaternion();
			transform.Rotate(0, 193, 0);
		}
		else if(cammode == CAM_END)
		{
			transform.position = CAM_END_POSITION;
			transform.rotation = new Quaternion();
			transform.Rotate(CAM_END_ROTATION.x, CAM_END_ROTATION.y, CAM_END_ROTATION.z);
		}

		CAMERA_MODE = cammode;
	}

	void Start () {
	
	}
	
	void Update () {
		if(CAMERA_MODE == CAM_TITLE)
		{
		}
		else if(CAMERA_MODE == CAM_GAME)
		{
			transform.position= Player.position + PositionFromPlayer;
		}
		else
		{
			// Any mode other than title or game reapplies the end pose every frame.
			transform.position = CAM_END_POSITION;
			transform.rotation = new Quaternion();
			transform.Rotate(CAM_END_ROTATION.x, CAM_END_ROTATION.y, CAM_END_ROTATION.z);
		}
	}
}
