/*
 * Steers a computer-controlled bike by driving the BikeMover on the same object, as a held key
 * would. Touching a slowdown pickup starts a vertical escape, and touching a nearly level speed-up
 * starts a move onto it. Update releases the direction when the timer runs out.
 */
using UnityEngine;

public class AIPilot : MonoBehaviour
{
    private BikeMover _bikeMover;
    private bool _escapeUp;
    private float _buttonTimer;
    
    // Start is called before the first frame update
    void Start()
    {
        _bikeMover = gameObject.GetComponent<BikeMover>();
        _escapeUp = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.TryGetComponent<BonusSpeed>(out BonusSpeed bonus))
        {
            if (bonus.GetSpeedBoost() < 0.0f)
            {
                if (bonus.transform.position.y > this.transform.position.y) _bikeMover.SetDirection(Vector2.down); else _bikeMover.SetDirection(Vector2.up);
                // Steering time is half the vertical gap: a pickup 1.0 above gives a downward move
                // for 0.5 seconds.
                _buttonTimer = Mathf.Abs(bonus.transform.position.y - this.transform.position.y) / 2;
            }
            if ((bonus.GetSpeedBoost() > 0.0f) && (Mathf.Abs(bonus.transform.position.y - this.transform.position.y) < 0.2f))
            {
                // This steers towards the boost's side, the reverse of the slowdown branch.
                if (bonus.transform.position.y < this.transform.position.y) _bikeMover.SetDirection(Vector2.down); else _bikeMover.SetDirection(Vector2.up);
                _buttonTimer = 0.5f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_buttonTimer < 0.0f)
        {
            return;
        }

        _buttonTimer -= Time.deltaTime;
        // Only the crossing below zero sends the stop, so the zero-initialized timer also sends
        // one on the first frame.
        if (_buttonTimer < 0) _bikeMover.SetDirection(Vector2.zero);
    }
}
