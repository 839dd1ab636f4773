/*
 * Holds inspector-set values for a pickup. Biker reads them on contact to change a bike's speed,
 * and AIPilot reads the speed boost to decide how to steer.
 */
using UnityEngine;

public class BonusSpeed : MonoBehaviour
{
    [SerializeField]
    private float _speedBoost;
    [SerializeField]
    private float _accelerationBoost;
    [SerializeField]
    private float _newSpeed;
    [SerializeField]
    private float _time;
 
    public float GetSpeedBoost()
    {
        return _speedBoost;
    }

    public float GetAccelerationBoost()
    {
        return _accelerationBoost;
    }

    public float GetNewSpeed()
    {
        return _newSpeed;
    }

    public float GetTime()
    {
        return _time;
    }
}
