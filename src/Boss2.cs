using UnityEngine;

/// <summary>
/// Empty placeholder; it holds no state or behavior.
/// </summary>
public class Boss2 : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
