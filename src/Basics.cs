/*
 * Moves two cubes by the same relative offset and back forever, one through the DOMove shortcut
 * and one through DOTween.To with a getter and setter.
 */
using DG.Tweening;
using UnityEngine;
public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => { return cubeB.position; },
            (x) => { cubeB.position = x; },
            new Vector3(-2, 2, 0),
            1).SetRelative().SetLoops(-1,LoopType.Yoyo);
    }

}
