/*
 * Dissolves a prop once questionVisible is cleared: its BoxCollider is removed, _SliceAmount rises
 * 0.5 per second, and the object is destroyed when the amount reaches 1.
 */
using UnityEngine;

public class Question : MonoBehaviour {
	
	public bool questionVisible;

	float sliceAmount;
	
	BoxCollider boxCollider;
	
	
	// Use this for initialization
	void Start () {
		questionVisible = true;
		sliceAmount = 0.0f;
		renderer.material.SetFloat("_SliceAmount", sliceAmount);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!questionVisible) {
			boxCollider=(BoxCollider)this.gameObject.GetComponent(typeof(BoxCollider));
			if(boxCollider != null) {
				Destroy(boxCollider);
			}
			
			if(sliceAmount < 1.0f) {
				sliceAmount += Time.deltaTime*0.5f;
				if(sliceAmount > 1.0f) {
					sliceAmount = 1.0f;
					Destroy(this.gameObject);
				}
			}
			
			renderer.material.SetFloat("_SliceAmount", sliceAmount);
		}
	}
}
