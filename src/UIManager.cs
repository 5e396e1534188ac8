/*
 * Keeps one of four UI panels visible at a time: each show method first hides all four with
 * cleanAll, then activates its own panel.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject playingUI;
    public GameObject winUI;
    public GameObject lostUI;
    public GameObject scoreUI;

    /// <summary>
    /// Hides every panel, including the one about to be re-shown, so no earlier panel stays
    /// visible.
    /// </summary>
    public void cleanAll()
    {
        playingUI.SetActive(false);
        winUI.SetActive(false);
        lostUI.SetActive(false);
        scoreUI.SetActive(false);
    }

    public void showPlayingUI()
    {
        cleanAll();
        playingUI.SetActive(true);
    }

    public void showWinUI()
    {
        cleanAll();
        winUI.SetActive(true);
    }

    public void showLostUI()
    {
        cleanAll();
        lostUI.SetActive(true);
    }

    public void showScore()
    {
        cleanAll();
        scoreUI.SetActive(true);
    }
}
