/*
 * Drives a target shape that slides on a looping tween. When the ball hits it, the hit is scored
 * by horizontal accuracy and Spawner is asked for the next shape. Spawner enables this component
 * and sets timeToTravel in the same call, before Start runs, so the loop uses the randomized
 * duration. On game over, every live shape explodes and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Square : MonoBehaviour
{
    public ParticleSystem ps;
    public LoopType loopingStyle = LoopType.Yoyo;
    public Ease easeStyle = Ease.InBounce;
    public float minYPos = -1.2f;
    public float maxYPos = 1.2f;
    [HideInInspector]
    public float timeToTravel = 1f;
    int scoreValue = 1;
    string dialog = string.Empty;


    void Start()
    {
      // Tweens to x = 2 and loops without end; the default Yoyo style brings it back to its
      // starting x each cycle.
      transform.DOMoveX(2,timeToTravel).SetEase(easeStyle).SetLoops(-1, loopingStyle);

        if(gameObject.CompareTag("Triangle")){
             transform.DORotate(new Vector3(0,0,179), 2).SetEase(Ease.Linear).SetLoops(-1,LoopType.Incremental);
        }

    }

// On game over
    void Update()
    {   
        if(GameManager.instance.IsGameOver){
            transform.DOPause();
            EnableExplosion();
            Destroy(gameObject);
        }
        
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.CompareTag("Ball")){

            col.gameObject.GetComponent<Ball>().StopMotion();

            Destroy(gameObject);
            EnableExplosion(); // On Square Hit
            SoundManager.play.HitSquareClip();

            if(!GameManager.instance.IsGameOver){
         // Increase Score- Spawn new Square 
            float result = UnityEngine.Random.Range(minYPos, maxYPos);
            Spawner.ins.Spawn( new Vector3(-2,result,0));


            float playerBallPos = col.gameObject.transform.position.x;
            float squarePos = transform.position.x;

            // Example: a square at x = 1.0 and a ball at 1.08 is within 0.1 and scores 5. A ball
            // at 1.2 is within 0.25 and scores 3. Anything farther keeps the field's current
            // value.
            if(playerBallPos <= squarePos + 0.1f && playerBallPos  >= squarePos - 0.1f){ // Gap /Checking here
                scoreValue = 5;
                dialog = "Bull's Eye";

            }else if(playerBallPos <= squarePos + 0.25f && playerBallPos  >= squarePos - 0.25f){ // Gap /Checking here
                scoreValue = 3;
                dialog = "Perfect Hit";

            }

            GameManager.instance.IncreaseScore(scoreValue, dialog);
            }
        }
    }


    public void EnableExplosion()
    {
        ParticleSystem ex = Instantiate(ps,gameObject.transform.position ,Quaternion.identity);
        Destroy(ex.gameObject, 1f);
    }

}
