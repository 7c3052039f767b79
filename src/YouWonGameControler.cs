/*
 * Shows the win score counting up while the object spins, then returns to the menu about eight
 * seconds after the scene starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class YouWonGameControler : MonoBehaviour
{
    private Text textHighScore;

    [SerializeField] private int speedRotation = 120;

    private int intScore;
    private int intTime;
    private int intHighScore;

    private float wait = 8;

    private void Awake()
    {
        textHighScore = GameObject.Find("TextHighScore").GetComponent<Text>();

        intScore = PlayerPrefs.GetInt("Score");
        intTime = PlayerPrefs.GetInt("TimeLeft");

        // intHighScore is still 0 here, so the label starts at 0 pts.
        textHighScore.text = "Score : " + intHighScore.ToString() + " pts";
    }

    private void Start()
    {
        UpdateValue();
    }

    private void Update()
    {
        transform.Rotate(Vector3.forward * speedRotation * Time.deltaTime);
    }

    private void UpdateValue()
    {
        StartCoroutine(LoadMenu());
    }

    IEnumerator LoadMenu()
    {
        int intDecrementation = intTime;
        // Adds Score once every tenth of a second for TimeLeft steps. The final figure is
        // therefore Score times TimeLeft, the same product WinGame saves as the high score.
        for (int i = 0; i < intTime; i++)
        {
            yield return new WaitForSeconds(.1f);
            wait -= .1f;
            intDecrementation--;
            intHighScore += intScore;
            textHighScore.text = "Score : " + intHighScore.ToString() + " pts";
        }
        textHighScore.text = "Score : " + intHighScore.ToString() + " pts";

        // Whatever is left of the eight seconds is waited out. With 30 seconds left, counting
        // takes 3 s and is followed by 5 s more, and with 80 or more this wait is skipped.
        if (wait > 0)
        {
            yield return new WaitForSeconds(wait);
        }
        SceneManager.LoadScene("Menu");
    }
}
