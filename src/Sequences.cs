/*
 * Raises and turns the target together, then flattens it, while a 4-unit sideways move spans both
 * steps; everything plays four times, alternating direction.
 */
using DG.Tweening;
using UnityEngine;
public class Sequences : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(target.DOMoveY(2, 1));
        seq.Join(target.DORotate(new Vector3(0,135,0), 1));
        seq.Append(target.DOScaleY(0.2f, 1.0f));
        seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());
        seq.SetLoops(4, LoopType.Yoyo);
    }

}
