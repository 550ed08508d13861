/*
 * Persistent singleton holding the run's score and saved settings. Load copies PlayerData from
 * DataManager into fields and Save writes them back. GetHighScore and GetSoundValue reload from
 * disk first. Square feeds IncreaseScore and Ball calls Die. ResumeGame, reached after a finished
 * rewarded ad, reloads the scene and restores the score kept in tempScore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    /// <summary>
    /// Setting the flag either way also zeroes currentScore, so ResumeGame must restore the score
    /// after setting it.
    /// </summary>
    public bool IsGameOver
    {
        get {
            return isGameOver;
        }

        set
        {
            isGameOver = value;
            currentScore = 0;
        }
    }
    bool isFirstTime;
    bool noAds;
    bool isGameOver;
    bool soundValue;
    int bestScore;
    int currentScore;
    int tempScore; // Continue from where u left
    bool isGamePaused;
    [HideInInspector]
    public int adCount = 1;


    void Start()
    {
        if(instance == null){
            instance = this;
        }
        else if(instance != this){
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    
        Load();

        // On first launch, defaults are written and isFirstTime is saved as false, so later
        // launches skip this block.
        if(isFirstTime){
            noAds = false;
            bestScore = 0;
            soundValue = true;
            isGameOver = false;
            isFirstTime = false;
            Save();

            Tutorial();
        }
    }

    void Update()
    {
        
    }

    public void Load()
    {
        PlayerData pd = DataManager.LoadData();
        bestScore = pd.bestScore;
        isFirstTime = pd.isFirstTime;
        soundValue = pd.soundValue;
        noAds = pd.noAds;

    }
    public void Save()
    {
        PlayerData pd = new PlayerData(bestScore, isFirstTime, soundValue, noAds);
        DataManager.SaveData(pd);

    }


    public void Tutorial()
    {
    }
    public void IncreaseScore(int hitValue, string dialog)
    {
        currentScore = currentScore + hitValue;
        GameUIManager gum = GameObject.FindGameObjectWithTag("UIManager").GetComponent<GameUIManager>();
        gum.UpdateText();
        gum.DisplayScoreUpdaterText(hitValue, dialog);
        // Uses >=, so merely matching the best score already shows the dialog.
        if(currentScore >=bestScore)
            gum.DisplayBestScoreDialog("Highest Score");


    }

    public void Die()
    {
        // Reloading refreshes bestScore from disk before the compare. For example, with a stored
        // best of 12, a run of 15 saves 15 while a run of 9 keeps 12.
        Load();
        tempScore = currentScore; // Continue from where u left;

        if(currentScore > bestScore)
        {
            bestScore = currentScore;
        }

        GameUIManager gum = GameObject.FindGameObjectWithTag("UIManager").GetComponent<GameUIManager>();
         gum.LoadGameOverPanel(currentScore, bestScore);

        // Must come after the tempScore copy and the panel call, because the setter zeroes
        // currentScore.
        IsGameOver = true;
        Debug.Log(bestScore.ToString());
        Save(); // Save best score
    }

    public int GetCurrentScore()
    {
        return currentScore;
    }

    public int GetHighScore()
    {
        Load();
        return bestScore;
    }
    public bool GetSoundValue()
    {
        Load();
        return soundValue;
    }

    public void SetSoundValue(bool value)
    {
        soundValue = value;
        Save();
    }

    public void ResumeGame()
    {
        IsGameOver = false;
        currentScore = tempScore;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);


    }



}
