using UnityEngine;
using DG.Tweening;


public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence sequence = DOTween.Sequence();

        // TWEEN 1, Move up 2 units
        sequence.Append(target.DOMoveY(2, 1));

        // TWEEN 2, rotate around at the same time
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));

        // TWEEN 3, Compress the object
        sequence.Append(target.DOScaleY(0.2f, 1));

        // Inserted at 0 and lasting the current 2 s (two appended 1 s steps), so the X move runs
        // across both.
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative());

        sequence.SetLoops(4, LoopType.Yoyo);

    }

    
}
