/*
 * Persistent singleton that plays one clip at a time on its AudioSource. Each Clip method stops
 * whatever is playing, swaps in its clip and plays it, unless sound is off.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]

public class SoundManager : MonoBehaviour
{
    public static SoundManager play = null;

    public AudioClip buttonClick;
    public AudioClip hitSquare;
    public AudioClip dieClip;
    public AudioClip bestScoreClip;
    AudioSource source;

    /// <summary>
    /// Evaluated on every call, and GetSoundValue reloads the save file, so each sound reads the
    /// setting from disk.
    /// </summary>
    bool isSoundActive => GameManager.instance.GetSoundValue();
    // Start is called before the first frame update
    void Start()
    {   
        source = GetComponent<AudioSource>();
   
        // The first instance survives scene loads and later copies destroy themselves.
        if(play == null){
            play = this;
        }
        else if(play != this){
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }


    public void ButtonClip()
    {
        if(!isSoundActive)
            return;
            
        source.Stop();
        source.clip = buttonClick;
        source.Play();
    }

    public void HitSquareClip()
    {
        if(!isSoundActive)
            return;
            
        source.Stop();
        source.clip = hitSquare;
        source.Play();
    }

    public void DieClip()
    {
        if(!isSoundActive)
            return;
            
        source.Stop();
        source.clip = dieClip;
        source.Play();
    }

    public void HighScoreClip()
    {
        if(!isSoundActive)
            return;
            
        source.Stop();
        source.clip = bestScoreClip;
        source.Play();
    }

}
