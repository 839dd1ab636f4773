/*
 * Handles a rider's contacts and punches. A bonus changes the parent BikeMover's speed, and being
 * hit by another rider's punch hitbox slows this rider and credits the puncher with this rider's
 * prize. Crossing the finish line turns off keyboard control.
 */
using UnityEngine;

public class Biker : MonoBehaviour
{
    private BikeMover _bikeMover;
    [SerializeField]
    private GameObject _punchRight;
    [SerializeField]
    private GameObject _punchLeft;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private int _score;
    [SerializeField]
    private int _punchPrize;

    private void Awake()
    {
        _bikeMover = GetComponentInParent<BikeMover>();
        _punchRight.SetActive(false);
        _punchLeft.SetActive(false);
    }

    private void Update()
    {
        // Hitboxes are hidden every frame, so one shown by a punch stays on only until this
        // rider's next Update.
        _punchRight.SetActive(false);
        _punchLeft.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.TryGetComponent<BonusSpeed>(out BonusSpeed bonus))
        {
            float nSpeed = bonus.GetNewSpeed();
            // A zero or negative new speed means the bonus sets no speed directly; a new speed keeps
            // the cap that SetSpeed chose in place of the bonus's boosts.
            if (nSpeed > 0.0f) _bikeMover.SetSpeed(nSpeed, bonus.GetTime());
            else _bikeMover.SetBoost(bonus.GetAccelerationBoost(), bonus.GetSpeedBoost(), bonus.GetTime());
            // Disabling the pickup keeps it from applying again.
            bonus.gameObject.SetActive(false);
        }

        if (other.TryGetComponent<Punch>(out Punch punch))
        {
            Punch();
            // The puncher is the Biker above the hitbox, and it adds this rider's prize to its own
            // score.
            punch.GetComponentInParent<Biker>().OnPunchSuccess(this.gameObject);
        }

        if (other.TryGetComponent<FinishLine>(out FinishLine finishLine)) {
            PlayerInput playerInput = GetComponentInParent<PlayerInput>();
            // Only some bikes have a PlayerInput above them. The BikeMover direction and its
            // accelerate and brake flags stay as they were.
            if (playerInput != null)
            {
                playerInput.enabled = false;
            }
        }
    }

    public void PunchForward()
    {
        _punchRight.SetActive(true);
        _animator.SetTrigger("Punch_r");
    }

    public void PunchBackward()
    {
        _punchLeft.SetActive(true);
        _animator.SetTrigger("Punch_l");
    }

    public void Punch()
    {
        _animator.SetTrigger("Punched");
        // Being hit lowers the speed cap by 2 for one second and adds 0.5 to acceleration.
        _bikeMover.SetBoost(0.5f, -2.0f, 1f);
    }

    private void OnPunchSuccess(GameObject g)
    {
        if (g.TryGetComponent<Biker>(out Biker biker))
        {
            _score += biker.GetPunchPrize();
        }
    }

    private int GetPunchPrize()
    {
        return _punchPrize;
    }

    public int GetScore()
    {
        return _score;
    }
}
