using UnityEngine;

public class PlayerContainer : MonoBehaviour {

	public Main main; 

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Finish triggers the next floor. Prop opens a question and keeps the touched object so it can
	/// be removed later.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		
		switch (other.tag) {
			case "Finish":
				main.endReached = true;
				break;
			case "Prop":
				main.CurrentQuestionObject = other.gameObject;
				main.questionActive = true;
				main.GenerateQuestion();
				break;
		}
	}
}
