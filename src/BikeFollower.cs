using UnityEngine;

/// <summary>
/// Keeps this object level with a bike horizontally while its own y and z stay unchanged.
/// </summary>
public class BikeFollower : MonoBehaviour
{
    [SerializeField]
    public GameObject followedBike;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        var pos = this.transform.position;
        // Only x is copied.
        pos.x = followedBike.transform.position.x;
        this.transform.position = pos;
    }
}
