using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves its object around its place at random, one short tween after another, for as long as
/// the object lives.
/// </summary>
public class RandomMovement : MonoBehaviour
{
    Vector3 staticPosition;

    public void startRandomMovement()
    {
        staticPosition = transform.localPosition;
        randomMove();
    }

    void randomMove()
    {
        Vector3 posTarget = staticPosition + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(Random.Range(0, 0.2f));
        seq.Append(transform.DOLocalMove(posTarget, Random.Range(0.2f, 0.4f)));
        seq.AppendCallback(randomMove);
    }
}
