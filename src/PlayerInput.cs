/*
 * Maps keys to the bike: W and S steer up and down, K and M punch forward and backward, and A and
 * D brake and accelerate while they are held. Biker disables this component at the finish line,
 * which stops Update.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    [SerializeField]
    private BikeMover _bikeMover;
    [SerializeField]
    private Biker _biker;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            _bikeMover.SetDirection(Vector2.up);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            _bikeMover.SetDirection(Vector2.down);
        }

        // Releasing one steering key falls back to the other if it is still held, so with both
        // down the last one pressed wins until one is let go.
        if (Input.GetKeyUp(KeyCode.W))
        {
            if (Input.GetKey(KeyCode.S))
            {
                _bikeMover.SetDirection(Vector2.down);
            }
            else
            {
                _bikeMover.SetDirection(Vector2.zero);
            }
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            if (Input.GetKey(KeyCode.W))
            {
                _bikeMover.SetDirection(Vector2.up);
            }
            else
            {
                _bikeMover.SetDirection(Vector2.zero);
            }
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            _biker.PunchForward();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            _biker.PunchBackward();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            _bikeMover.BeginBrake();
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            _bikeMover.StopBrake();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            _bikeMover.BeginAccelerate();
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            _bikeMover.StopAccelerate();
        }
    }
}
