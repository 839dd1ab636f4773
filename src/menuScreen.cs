/*
 * Switches between menu views and the race and keeps the place label current. Start gathers the
 * Bikers and the Player under the race root, then hides the race behind the main menu. StartRace
 * shows the race with time running, ShowFinish freezes time and hides it, and Restart reloads the
 * first scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menuScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject _mainMenuView;
    [SerializeField]
    private GameObject _garageView;
    [SerializeField]
    private GameObject _levelChooseView;
    [SerializeField]
    private GameObject _finishView;
    [SerializeField]
    private GameObject _gameObjects;
    [SerializeField]
    private Text _placesLabel;
    [SerializeField]
    private GameObject _placesView;

    private int participants;
    private int playerPlace;
    private Biker[] _bikers;
    private Player _player;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Components under inactive objects are skipped, so the race root must be active when the
        // scene starts.
        _bikers = _gameObjects.GetComponentsInChildren<Biker>();
        _player = _gameObjects.GetComponentInChildren<Player>();
        participants = _bikers.Length;
        UpdatePlayerPlace();
        _gameObjects.SetActive(false);
        _mainMenuView.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePlayerPlace();
    }

    public void ShowGarage()
    {
        _garageView.SetActive(true);
        _mainMenuView.SetActive(false);
    }

    public void StartRace()
    {
        _gameObjects.SetActive(true);
        _mainMenuView.SetActive(false);
        _placesView.SetActive(true);
        // Restores time after ShowFinish set it to zero.
        Time.timeScale = 1.0f;
    }

    public void ShowFinish()
    {
        Debug.Log("Player finished");
        Time.timeScale = 0.0f;
        _gameObjects.SetActive(false);
        _finishView.SetActive(true);      
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void UpdatePlayerPlace()
    {
        // Counts riders at or ahead of the player; the player's own rider counts too, so the count is
        // the place.
        int place = 0;

        for (int i = 0; i < participants; i++)
        {
            // Ties count as ahead: with riders at 12, 9 and 7 and the player at 9, the place is 2,
            // shown as "2 / 3".
            if (_bikers[i].gameObject.transform.position.x >= _player.gameObject.transform.position.x) place++;
        }

        if (place != playerPlace)
        {
            playerPlace = place;
            _placesLabel.text = string.Format("{0} / {1}", playerPlace, _bikers.Length);
        }   
    }

    public void Restart()
    {
        Debug.Log("Exit to menu");
        SceneManager.LoadScene(0);
    }
}
