/*
 * Moves a bike along a track each frame. Horizontal speed climbs toward a cap, vertical motion
 * follows a direction set by input or AI, and height stays between two edge objects. Other scripts
 * only set state through the public methods, and Update applies it next frame. A timed boost
 * changes both acceleration and the speed cap until its timer expires.
 */
using UnityEngine;

public class BikeMover : MonoBehaviour
{
    [SerializeField]
    private float _acceleration;
    [SerializeField]
    private float _maxSpeed;
    [SerializeField]
    private float _verticalSpeed;
    [SerializeField]
    private GameObject _topEdge;
    [SerializeField]
    private GameObject _bottomEdge;

    private float _accelerationBoost;
    private float _speedBoost;
    private float _boostTimer;

    private float _speed;
    private bool isAccelerationActive;
    private bool isBrakingActive;
    private Vector2 _turning;
    private bool _faceDirection;

    private float _topEdgeY;
    private float _bottomEdgeY;

    // Start is called before the first frame update
    void Start()
    {
        _speed = 0;

        // Edge heights are read once, so moving the edge objects later leaves the limits
        // unchanged.
        _topEdgeY = _topEdge.transform.position.y;
        _bottomEdgeY = _bottomEdge.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // A time of zero or less never counts down, so boosts set that way stay until replaced.
        if (_boostTimer > 0)
        {
            _boostTimer -= Time.deltaTime;
            // Both boosts clear together when the timer expires.
            if (_boostTimer <= 0) { _accelerationBoost = 0; _speedBoost = 0; }

        }

        Vector3 pos = transform.position;
        // A negative speed boost lowers the cap and snaps speed down at once: max 10 with boost -2
        // gives 8.
        if (_speed >= _maxSpeed + _speedBoost) _speed = _maxSpeed + _speedBoost;
        else _speed += (_acceleration + _accelerationBoost) * Time.deltaTime;

        pos.x += Time.deltaTime * _speed;
        pos.y += _turning.y * _verticalSpeed * Time.deltaTime;
        // Accelerate and brake shift position by one unit per second without changing speed.
        if (isAccelerationActive) pos.x += Time.deltaTime * 1;
        if (isBrakingActive) pos.x -= Time.deltaTime * 1;

        if (pos.y > _topEdgeY) pos.y = _topEdgeY;
        if (pos.y < _bottomEdgeY) pos.y = _bottomEdgeY;
        transform.position = pos;
    }


    public void SetDirection(Vector2 direction)
    {
        _turning = direction;
    }

    public void SetBoost(float acceleration, float speed, float time)
    {
        _accelerationBoost = acceleration;
        _speedBoost = speed;
        _boostTimer = time;
    }

    public void TurnFace(bool faceDirection)
    {
        if (_faceDirection == faceDirection) return;
        _faceDirection = faceDirection;
    }

    public void SetSpeed(float newSpeed, float time)
    {
        _speed = newSpeed;
        // The boost makes the cap equal newSpeed: max 10 and new speed 15 give boost 5. Any
        // running boost is replaced, not added to.
        SetBoost(0, newSpeed - _maxSpeed, time);
    }

    public void BeginAccelerate()
    {
        isAccelerationActive = true;
    }

    public void BeginBrake()
    {
        isBrakingActive = true;
    }

    public void StopAccelerate()
    {
        isAccelerationActive = false;
    }

    public void StopBrake()
    {
        isBrakingActive = false;
    }
}
