/*
 * Creates the target shapes. Each Spawn instantiates a prefab at startPos and tweens it over one
 * second to finalPos. Then activate enables its Square with a random travel time. Start spawns the
 * first shape and the player ball.
 */
using UnityEngine;
using DG.Tweening;
using System;


public class Spawner : MonoBehaviour
{
    public GameObject squarePrefab;
    public GameObject circlePrefab;
    public GameObject trianglePrefab;
    public Vector3 startPos;
    public GameObject player;
    public float minTimeToTravel = 0.6f;
    public float maxTimeToTravel = 1.5f;
    GameObject obj;
    
    public static Spawner ins = null;

    // Start is called before the first frame update
    void Start()
    {
        ins = this;

        Spawn(new Vector3(-2,0,0));
        
        Instantiate(player, new Vector3(0,-3,0), Quaternion.identity );
    }

    public void Spawn(Vector3 finalPos)
    {
        GameObject newShape = squarePrefab;
        int score = GameManager.instance.GetCurrentScore();

        // The shape depends on the current score: below 10 a square, 10 to 35 a circle, 36 and
        // above a triangle.
        if(score >= 10){

            if(score <= 35)
                newShape = circlePrefab;
            else
                newShape = trianglePrefab;
        }
         obj = Instantiate(newShape, startPos, Quaternion.identity);

       obj.transform.DOMove(finalPos,1).SetEase(Ease.InOutSine).OnComplete(activate);

    }

    void activate()
    {
        float timeToTravel = UnityEngine.Random.Range(minTimeToTravel, maxTimeToTravel);

        // Reads obj, which holds only the most recent spawn.
        Square square = obj.GetComponent<Square>();
        square.enabled = true;
        square.timeToTravel = timeToTravel;
    }
}
