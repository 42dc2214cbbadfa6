using UnityEngine;

/// <summary>
/// Both Unity callbacks below are empty, so this component adds no behaviour.
/// </summary>
public class CustomSDKType : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
