/*
 * On Awake, sets the volume to 0 on every AudioSource in the scene when the saved MenuBtnSound
 * flag is 0 or unset. Otherwise the volumes are left as they are.
 */
using UnityEngine;

public class SoundControler : MonoBehaviour
{
    AudioSource[] audioListe;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("MenuBtnSound") == 0)
        {
            audioListe = FindObjectsOfType<AudioSource>();
            foreach (AudioSource audio in audioListe)
            {
                audio.volume = 0;
            }
        }
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
}
