using UnityEngine;
using DG.Tweening;

public class MyCamera : MonoBehaviour
{


    public static MyCamera ins = null;
    public bool shake;
    public float shakeTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        ins = this;
        shake = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(shake)
            Shake();
    }


    public void Shake()
    {
        // Reset first so one request gives one shake, not one per frame.
        shake = false;
        transform.DOShakePosition(shakeTime,2f,10,90,false);
    }
}
