/*
 * Moves the player's ball with DOTween. Each left-click raises it 10 units. When Square detects a
 * hit, it calls StopMotion to drop the ball back to y = -3. Touching a Spikes trigger ends the run
 * through GameManager and SoundManager.
 */
using UnityEngine;
using DG.Tweening;

public class Ball : MonoBehaviour
{
    public float timeToReach = 0.85f;
    public float timeToCollide = 6f;


    void Update()
    {
        if(Input.GetMouseButtonDown(0)) // Bounce up
        {
            transform.DOMoveY(transform.position.y + 10f, timeToReach).SetEase(Ease.OutSine);
        }
    }

    public void StopMotion()
    {
        // Passing false kills running tweens without jumping to their end values, so the fall
        // starts from wherever the ball was hit.
        transform.DOKill(false);
        transform.DOMoveY(-3f, 0.5f).SetEase(Ease.OutSine);
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        
        if(col.gameObject.CompareTag("Spikes"))
        {
            Debug.Log("We have to die");

            GameManager.instance.Die();
            SoundManager.play.DieClip();

            Destroy(gameObject);
        }
    }
}
