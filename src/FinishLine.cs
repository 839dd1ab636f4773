using UnityEngine;

/// <summary>
/// Marker component found by its presence on triggers; it has no logic.
/// </summary>
public class FinishLine : MonoBehaviour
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
