/*
 * Drives the in-game UI: the live score, the brief points popup, the best-score dialog and the
 * game-over panel with its resume, restart and back buttons. Score values come from GameManager,
 * and the resume button plays a rewarded ad through AdManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameUIManager : MonoBehaviour
{
    public TextMesh scoreText;
    public TextMesh dialogText;
    public TextMesh scoreUpdaterText;
    public TextMesh dialogUpdaterText;
    public GameObject gameOverPanel;
    public Text currentScoreText;
    public Text highScoreText;
    public Button resumeButton;
  


 public void Start()
 {
     UpdateText();
 }

 public void UpdateText()
 {
     int score = GameManager.instance.GetCurrentScore();
     scoreText.text = "" + score;
 }

public void LoadGameOverPanel(int current, int high)
{
    gameOverPanel.SetActive(true);
    
    // First check if ad is ready and then continue showing game over screen UI
    
    if(Advertisement.IsReady("rewardedVideo") && GameManager.instance.adCount < 2){
        GameManager.instance.adCount ++;
        resumeButton.interactable = true;
    }else {
        resumeButton.interactable = false;
    }

    Debug.Log("" + current);
    currentScoreText.text = "" + current;
    highScoreText.text = "" + high;  


}

public void DisplayScoreUpdaterText(int scoreValue, string dialog)
{
    scoreUpdaterText.text = "+" + scoreValue;
    scoreUpdaterText.gameObject.SetActive(true);
    dialogUpdaterText.text = dialog;
    dialogUpdaterText.gameObject.SetActive(true);
    // Each call starts its own timer, so a second hit within 0.5 seconds can be hidden early by
    // the first hit's coroutine.
    StartCoroutine(DeactivateScoreUpdaterText());
   
}

IEnumerator DeactivateScoreUpdaterText()
{
    yield return new WaitForSeconds(0.5f);
    scoreUpdaterText.gameObject.SetActive(false);
    dialogUpdaterText.gameObject.SetActive(false);
}

public void DisplayBestScoreDialog(string dialog)
{
    dialogText.text = dialog;
}



public void ResumeGame()
{
    AdManager.instance.ShowRewardedAd();
    
}

public void RestartGame()
{
    GameManager.instance.IsGameOver = false;
    GameManager.instance.adCount = 1;
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
}


public void BackButton()
{
    GameManager.instance.IsGameOver = false;
   SceneManager.LoadScene("MainMenu");
}
}
