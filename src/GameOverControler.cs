/*
 * Waits waitForNextLevel seconds, five by default, after the scene starts and then loads the Menu
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverControler : MonoBehaviour
{
    [SerializeField] private float waitForNextLevel = 5f;

    private void Start()
    {
        StartCoroutine(LoadMenu());
    }

    private void Update()
    {

    }

    private IEnumerator LoadMenu()
    {
        yield return new WaitForSeconds(waitForNextLevel);

        SceneManager.LoadScene("Menu");
    }
}
