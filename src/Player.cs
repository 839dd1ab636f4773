/*
 * Drives the race HUD for the player's rider. Update refreshes the money label when the Biker's
 * score changes. FixedUpdate samples the distance to the finish line and the speed every sixteenth
 * physics step, and calls the menu's finish screen once the rider reaches the line.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField]
    private Biker _biker;
    [SerializeField]
    private Text _scoreLabel;
    [SerializeField]
    private Text _speedLabel;
    [SerializeField]
    private Text _elapsedMeterLabel;
    [SerializeField]
    private FinishLine _finishLine;
    [SerializeField]
    private menuScreen _menuScreen;

    private const float timerResolution = 0.2f;
    private float speed;
    private float timer;
    private float prevTime;
    private float previousXPosition;
    private int currentScore;
    private int cnt;

    // Start is called before the first frame update
    void Start()
    {
        speed = 0;
        timer = 0;
        previousXPosition = _biker.transform.position.x;
        _scoreLabel.text = "$" + _biker.GetScore().ToString();
    }

    // Update is called once per frame
    void Update()
    {
        int ourScore = _biker.GetScore();
        if (ourScore != currentScore)
        {
            currentScore = ourScore;
            _scoreLabel.text = "$" + currentScore.ToString();
        }
    }

    void FixedUpdate()
    {
        cnt++;
        timer += Time.deltaTime;

        // cnt & 15 is zero once in every sixteen steps, so the labels change only on those steps.
        if ((cnt & 15) == 0)
        {
            if (_finishLine.transform.position.x > _biker.transform.position.x)
            {
                _elapsedMeterLabel.text = string.Format("{0:0.0}m", (_finishLine.transform.position.x - _biker.transform.position.x) * 24);
            } else if (_elapsedMeterLabel.text != "Finished!"){
                _elapsedMeterLabel.text = "Finished!";
                _menuScreen.ShowFinish();
            }
            // Speed is the distance moved since the last sample times 24, so moving 0.5 units over
            // the window shows 12.0km/h.
            speed = (_biker.transform.position.x - previousXPosition) * 24;
            previousXPosition = _biker.transform.position.x;
            _speedLabel.text = string.Format("{0:0.0}km/h", speed);
            timer -= timerResolution;
            prevTime = Time.deltaTime;
        }
    }
}
