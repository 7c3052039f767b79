/*
 * Counts down from 120 seconds, once per second, updating the mm:ss text and shrinking the bar's
 * fill. In the last 20 seconds it plays a warning sound on each tick and flashes red on even
 * seconds. At zero it ends the game through the CardsControler on the same object. GetTimeLeft
 * gives the seconds remaining, which feed the win score.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ProgressBarControler : MonoBehaviour
{
    [SerializeField] private AudioClip sndWarning;

    private Image pbParents;
    private Image pbImage;
    private Text pbText;

    private int startVal = 120;

    private CardsControler cardsControler;

    private AudioSource asProgressBar;

    private void Awake()
    {
        pbParents = transform.Find("ProgressBar").GetComponent<Image>();
        pbImage = pbParents.transform.Find("ProgressBarColor").GetComponent<Image>();
        pbText = pbImage.transform.Find("ProgressBarText").GetComponent<Text>();

        cardsControler = GetComponent<CardsControler>();

        asProgressBar = GetComponent<AudioSource>();
    }

    private void Start()
    {
        UpdateValue();
    }

    private void Update()
    {

    }

    private void UpdateValue()
    {
        pbImage.color = Color.green;
        // Minutes and seconds come from the remaining seconds, so 75 shows as 01:15.
        pbText.text = String.Format("{0:00}:{1:00}", (startVal / 60) % 60, startVal % 60);
        StartCoroutine(Pause());
    }

    IEnumerator Pause()
    {

        while (startVal > 0)
        {
            yield return new WaitForSeconds(1);
            startVal -= 1;
            pbText.text = String.Format("{0:00}:{1:00}", (startVal / 60) % 60, startVal % 60);
            // The fill goes from 1 at the start to 0 at the end, measured against the fixed 120.
            pbImage.fillAmount = startVal / 120f;

            if (startVal <= 20)
            {
                asProgressBar.PlayOneShot(sndWarning);

                if (startVal % 2 == 0)
                {
                    pbImage.color = Color.red;
                    pbText.color = Color.red;
                }
                else
                {
                    pbImage.color = Color.green;
                    pbText.color = Color.black;
                }
            }
            else
            {
                pbImage.color = Color.green;
            }
        }
        cardsControler.GameOver();
    }

    public int GetTimeLeft()
    {
        return startVal;
    }
}
