/*
 * Runs a five-column card game. A random card is shown as the current draw, and the player clicks
 * a column button to place it in that column's next free slot. Each column is scored like a
 * blackjack hand, where an 11 may count as 1. Column totals go into TextPoint labels and are
 * summed into an overall score, and a total from 97 to 105 highlights a matching level label. A
 * column over 21 ends the game, while a total of exactly 105 wins it and saves the score and the
 * time left from the ProgressBarControler on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardsControler : MonoBehaviour
{
    [SerializeField] private AudioClip sndPass;
    [SerializeField] private AudioClip sndPlace;
    [SerializeField] private List<Sprite> cards = new List<Sprite>();

    /// <summary>
    /// Index into cards of the card currently offered. The same index is stored in arrayCards when
    /// the card is placed.
    /// </summary>
    private int intDonne;

    /// <summary>
    /// Point value of intDonne, set by ValDonneCalculated just before a column is scored.
    /// </summary>
    private int valDonne;

    /// <summary>
    /// Card indices by [column, row]. A value of -1 marks an empty slot, which no card index can
    /// equal.
    /// </summary>
    private int[,] arrayCards = new int[5, 5];

    private int highScore;

    private int pointCalculatedAllColonne;

    /// <summary>
    /// Point value of each slot, with 0 meaning empty. An 11 is stored as 11 and is only counted as
    /// 1 while a total is being worked out.
    /// </summary>
    private int[,] arrayCardsCalculatedPoints = new int[5, 5];

    private Image imgDonne;

    private ProgressBarControler progressBarControler;

    private AudioSource asCards;

    private void Awake()
    {
        imgDonne = GameObject.Find("ImgDonne").GetComponent<Image>();
        progressBarControler = GetComponent<ProgressBarControler>();

        asCards = GetComponent<AudioSource>();
    }

    private void Start()
    {
        ArrayCardsInitialized();
        ArrayCardsCalculatedPointsInitialized();

        ImgDonneSetCards();
    }

    private void Update()
    {

    }

    private void ArrayCardsInitialized()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                arrayCards[i, j] = -1;
            }
        }
    }

    private void ArrayCardsCalculatedPointsInitialized()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                arrayCardsCalculatedPoints[i, j] = 0;
            }
        }
    }

    private void ImgDonneSetCards()
    {
        intDonne = CardsNumberReturn();
        // Redraws until the index is not already on the grid, so no card is placed twice.
        while (ArrayCardsCheckIfExist())
        {
            intDonne = CardsNumberReturn();
        }
        imgDonne.sprite = CardsSpriteReturn();
    }

    private void ValDonneCalculated()
    {
        // Maps the index to 0..12. For example, index 0 gives 1 and a value of 11, index 9 gives
        // 10, index 12 gives 0 and both of these score 10, and index 5 gives 6.
        int valDonneCount = (intDonne + 1) % 13;
        if (valDonneCount == 0 || (valDonneCount >= 10 && valDonneCount <= 13))
        {
            valDonne = 10;
        }
        else if (valDonneCount == 1)
        {
            valDonne = 11;
        }
        else
        {
            valDonne = valDonneCount;
        }
    }

    private bool ArrayCardsCheckIfExist()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (arrayCards[i, j] == intDonne)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private int CardsNumberReturn()
    {
        return Random.Range(0, cards.Count);
    }

    private Sprite CardsSpriteReturn()
    {
        return cards[intDonne];
    }

    /// <summary>
    /// Returns the lowest row in the column that still holds -1, or -1 when all five rows are
    /// filled.
    /// </summary>
    private int ArrayCardsGetFirstFreePlace(int col)
    {
        for (int k = 0; k < 5; k++)
        {
            if (arrayCards[col, k] == -1)
            {
                return k;
            }
        }
        return -1;
    }

    public void BtnClick(int numberColonne)
    {
        asCards.PlayOneShot(sndPlace);

        int intRow = ArrayCardsGetFirstFreePlace(numberColonne);
        // Row 4 is the last slot, so filling it disables the column's button.
        if (intRow == 4)
        {
            GameObject.Find("Button" + numberColonne).GetComponent<Button>().enabled = false;
        }

        arrayCards[numberColonne, intRow] = intDonne;

        Image img = GameObject.Find("ImgCards_" + numberColonne + "_" + intRow).GetComponent<Image>();
        img.color = Color.white;
        img.sprite = imgDonne.sprite;

        ValDonneCalculated();

        int pointCalculated = 0;
        int As = 0;

        // Sums the column's stored values up to the first empty slot, writes valDonne there and
        // stops, counting every 11 it sees.
        for (int r = 0; r < 5; r++)
        {
            pointCalculated += arrayCardsCalculatedPoints[numberColonne, r];
            if (arrayCardsCalculatedPoints[numberColonne, r] == 11)
            {
                As++;
            }
            if (arrayCardsCalculatedPoints[numberColonne, r] == 0)
            {
                arrayCardsCalculatedPoints[numberColonne, r] = valDonne;
                pointCalculated += arrayCardsCalculatedPoints[numberColonne, r];

                if (arrayCardsCalculatedPoints[numberColonne, r] == 11)
                {
                    As++;
                }
                break;
            }
        }
        // Each 11 is turned into a 1 only as far as needed. For example, a column of 11 and 10
        // plus a 5 gives 26, one 11 brings it down to 16, and the game goes on.
        if (pointCalculated > 21)
        {
            if (As > 0)
            {
                while (As > 0)
                {
                    pointCalculated -= 10;
                    As--;
                    if (pointCalculated <= 21)
                    {
                        break;
                    }
                }
                if (pointCalculated > 21)
                {
                    GameOver();
                    return;
                }
            }
            else
            {
                GameOver();
                return;
            }
        }


        Text txt = GameObject.Find("TextPoint" + numberColonne).GetComponent<Text>();
        txt.text = pointCalculated.ToString();

        // A total of 21 with no 11 still counted as 11 closes the column.
        if (pointCalculated == 21 && As == 0)
        {
            GameObject.Find("Button" + numberColonne).GetComponent<Button>().enabled = false;
        }

        pointCalculatedAllColonne = 0;
        // The overall score is read back from the five labels, so each one must already hold an
        // integer.
        for (int l = 0; l < 5; l++)
        {
            txt = GameObject.Find("TextPoint" + l).GetComponent<Text>();
            pointCalculatedAllColonne += int.Parse(txt.text);
        }
        for (int n = 0; n < 9; n++)
        {
            GameObject.Find("TextLevel" + n).GetComponent<Text>().color = Color.white;
        }
        if (pointCalculatedAllColonne >= 97 && pointCalculatedAllColonne <= 105)
        {
            // Maps a total of 105 to label 0 and 97 to label 8, so a total of 100 lights
            // TextLevel5.
            int textCount = (pointCalculatedAllColonne - 97 - 8) * -1;
            GameObject.Find("TextLevel" + textCount).GetComponent<Text>().color = Color.cyan;
        }

        if (pointCalculatedAllColonne == 105)
        {
            WinGame();
        }
        else
        {
            ImgDonneSetCards();
        }
    }

    /// <summary>
    /// Draws a new card without placing the current one. The pass button is disabled after one use.
    /// </summary>
    public void BtnPass()
    {
        asCards.PlayOneShot(sndPass);
        GameObject.Find("ButtonPass").GetComponent<Button>().enabled = false;
        ImgDonneSetCards();
    }

    public void BtnPoint()
    {
        WinGame();
    }

    private void WinGame()
    {
        int intTimeLeft = progressBarControler.GetTimeLeft();
        highScore = PlayerPrefs.GetInt("HighScore");

        PlayerPrefs.SetInt("Score", pointCalculatedAllColonne);
        PlayerPrefs.SetInt("TimeLeft", intTimeLeft);

        // The stored high score is total points times seconds left, so 100 points with 30 seconds
        // left gives 3000.
        if (highScore < pointCalculatedAllColonne * intTimeLeft)
        {
            PlayerPrefs.SetInt("HighScore", pointCalculatedAllColonne * intTimeLeft);
        }
        SceneManager.LoadScene("WinGame");
    }

    public void GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }
}
