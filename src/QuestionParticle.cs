/*
 * Gives a particle effect a gold or black start color and destroys its game object after about two
 * seconds.
 */
using UnityEngine;

public class QuestionParticle : MonoBehaviour {
	private float life;
	private float lifeMax = 2;

	private static Color BLACK = new Color(0, 0, 0);
	private static Color GOLD = new Color(1, .96f, .44f);

	void Start () {
		life = 0;
	}

	public void SetColorType(bool type) {
		// type == true: GOLD
		if (type) {
			particleSystem.startColor = GOLD;
		}
		// type == false: BLACK
		else {
			particleSystem.startColor = BLACK;
		}
	}
	
	void Update () {
		life += Time.deltaTime;
		// Destruction happens on the first frame after the summed frame time exceeds two seconds.
		if (life > lifeMax) {
			Destroy(gameObject);
		}
	}
}
