/*
 * Holds a Light reference set from outside; Start and Update do nothing.
 */
using UnityEngine;

public class TitlePrefab : MonoBehaviour {
	public Light light;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
