using UnityEngine;

public class GuardSwitchLane : MonoBehaviour {

    public GameObject character;
    public float guardXSmoothTime = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Only x and y follow the character, with no smoothing; the guard keeps its own z.
        Vector3 characterPos = character.transform.position;
        gameObject.transform.position = new Vector3(characterPos.x, characterPos.y, gameObject.transform.position.z);
	}
}
