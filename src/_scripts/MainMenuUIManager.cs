/*
 * Main menu screen that shows the stored best score and loads the chosen scene. It also toggles
 * sound, keeping a local copy of the flag in step with GameManager's saved value.
 */
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;

public class MainMenuUIManager : MonoBehaviour
{
    public Sprite soundOn;
    public Sprite soundOff;
    public Text highScoreText;
    bool soundValue;

    void Start()
    {
        int highscore = GameManager.instance.GetHighScore();
        soundValue = GameManager.instance.GetSoundValue();

        highScoreText.text = "Best Score: " + highscore;

    }

    public void PlayGame(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        SoundManager.play.ButtonClip();
    }


    /// <summary>
    /// The Image passed in gets the sprite for the new state, and each toggle is saved at once.
    /// </summary>
    public void ToggleSound(Image img)
    {
       if(soundValue){
           GameManager.instance.SetSoundValue(false);
           img.sprite = soundOff;
           soundValue = false;
       }else{
           GameManager.instance.SetSoundValue(true);
           img.sprite = soundOn;
           soundValue = true;
       }
    }
}
