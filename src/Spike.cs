using UnityEngine;

/// <summary>
/// Placeholder behaviour with empty lifecycle methods; attaching it adds no logic.
/// </summary>
public class Spike : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
