/*
 * Drives the menu. On start it reads the saved sound flag and high score, and its buttons start,
 * reset or quit the game, open a web page and toggle sound. Hover handlers tint the hovered button
 * green and show a shared tooltip under it, and undo both when the pointer leaves. The sound flag
 * is saved under MenuBtnSound, the same key SoundControler reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuControler : MonoBehaviour
{
    [SerializeField] private Sprite spSoundOff;
    [SerializeField] private Sprite spSoundOn;

    [SerializeField] private Text textToolTip;

    private bool isPlayingSound = true;

    private Color GreenColor = new Color(0, .5f, 0);

    private Image imgSound;

    private Image imgOnOff;

    private Text textAppVersion;

    private Text textOpenUrl;

    private Text textHighScore;

    private AudioSource[] audioListe;

    private void Start()
    {
        imgSound = GameObject.Find("BtnSound").GetComponent<Image>();
        // A missing key reads as 0, so sound starts off until the player turns it on. While sound
        // is playing, the spSoundOff sprite is shown.
        isPlayingSound = PlayerPrefs.GetInt("MenuBtnSound") != 0;
        imgSound.sprite = isPlayingSound ? spSoundOff : spSoundOn;

        textAppVersion = GameObject.Find("TextAppVersion").GetComponent<Text>();
        textAppVersion.text = "version : " + Application.version;
        textOpenUrl = GameObject.Find("TextAppUrl").GetComponent<Text>();
        textHighScore = GameObject.Find("TextHighScore").GetComponent<Text>();
        textHighScore.text = "HighScore : " + PlayerPrefs.GetInt("HighScore").ToString() + " pts";
    }

    private void Update()
    {

    }
    //basée sur un nombre de méthodes identiques piutôt que d'en créer une pour tous
    #region btnClick
    public void PlayGame()
    {
        SceneManager.LoadScene("Game");
    }
    public void PlayGame_MouseOn()
    {
        GameObject_Image_MouseOn("BtnPlay", "Play");
    }
    public void PlayGame_MouseOff()
    {
        GameObject_Image_MouseOff("BtnPlay");
    }

    public void ResetGame()
    {
        // Clears every value WinGame stores. The label is updated here because it is otherwise set
        // only in Start.
        PlayerPrefs.SetInt("HighScore", 0);
        PlayerPrefs.SetInt("Score", 0);
        PlayerPrefs.SetInt("TimeLeft", 0);
        textHighScore.text = "HighScore : 0 pts";
    }
    public void ResetGame_MouseOn()
    {
        GameObject_Image_MouseOn("BtnReset", "Reset");
    }
    public void ResetGame_MouseOff()
    {
        GameObject_Image_MouseOff("BtnReset");
    }

    public void SoundManager()
    {
        isPlayingSound = !isPlayingSound;
        imgSound.sprite = isPlayingSound ? spSoundOff : spSoundOn;
        PlayerPrefs.SetInt("MenuBtnSound", isPlayingSound ? 1 : 0);

        // Volume is set only on the AudioSources in this scene at this moment. The saved flag is
        // what SoundControler reads on Awake.
        audioListe = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audioListe)
        {
            audio.volume = isPlayingSound ? 1 : 0;
        }
    }

    public void SoundManager_MouseOn()
    {
        GameObject_Image_MouseOn("BtnSound", "Sound on/off");
    }

    public void SoundManager_MouseOff()
    {
        GameObject_Image_MouseOff("BtnSound");
    }

    public void OpenUrl()
    {
        Application.OpenURL("www.cardstudio.example");
    }
    public void OpenUrl_MouseOn()
    {
        textOpenUrl.color = GreenColor;
    }
    public void OpenUrl_MouseOff()
    {
        textOpenUrl.color = Color.white;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
    public void ExitGame_MouseOn()
    {
        GameObject_Image_MouseOn("BtnExit", "Quit");
    }
    public void ExitGame_MouseOff()
    {
        GameObject_Image_MouseOff("BtnExit");
    }


    private void GameObject_Image_MouseOn(string nameImage, string textTooltip)
    {
        // Looks the button up by name on each call, so every name passed in must match an object
        // with an Image.
        imgOnOff = GameObject.Find(nameImage).GetComponent<Image>();
        imgOnOff.color = GreenColor;

        textToolTip.text = textTooltip;
        textToolTip.gameObject.SetActive(true);

        // Places the tooltip 50 units below the button's position.
        Vector2 newTransform = new Vector2(imgOnOff.transform.position.x, imgOnOff.transform.position.y - 50);
        textToolTip.transform.position = newTransform;
    }

    private void GameObject_Image_MouseOff(string nameImage)
    {
        imgOnOff = GameObject.Find(nameImage).GetComponent<Image>();
        imgOnOff.color = Color.white;

        textToolTip.gameObject.SetActive(false);
    }
    #endregion
}
