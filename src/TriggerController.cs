/*
 * Animates a looping arrow hint on a child sprite of a tile: one arrow slides diagonally along x
 * and z while it fades in, holds and fades out, then snaps back and repeats. Start reads the
 * parent Tile to pick the arrow children and distances, then starts the arrow that matches the
 * tile's isLeft flag. changeStateTriggered starts the arrow for the current side and, after an
 * optional delay, rewinds the other one. The start methods read the arrow fields and distances
 * that Start sets, so Start has to run before them.
 */
using UnityEngine;
using DG.Tweening;


public class TriggerController : MonoBehaviour
{
    public Sequence triggerLeftSeq;
    public Sequence triggerRightSeq;
    
    Transform leftArrow;
    Transform rightArrow;

    /// <summary>
    /// True when the tile's triggerPlayer is neither Horizontal nor Vertical; this picks the child
    /// layout and distances in Start.
    /// </summary>
    bool itsCross = false;
    Tile tile;

    Transform movingSprite;

    float movingtime;
    /// <summary>
    /// Start overwrites both initial values in each branch, so these defaults never reach a tween.
    /// </summary>
    float toPosition = 7.45f;
     float fromPosition = 1.4f;


    private void Awake()
    {
      
    }

    private void Start()
    {
        tile = transform.parent.GetComponent<Tile>();
        
        // The fourth child of this object holds the arrows; the code assumes at least four
        // children exist.
        movingSprite = transform.GetChild(3);

        itsCross = (tile.triggerPlayer != PlayerType.Horizontal && tile.triggerPlayer != PlayerType.Vertical);

        if (itsCross) {
            // The cross layout takes its arrows from children 0 and 1 of the first child, while
            // the other layout uses children 1 and 2.
            rightArrow = movingSprite.GetChild(0).GetChild(0);
            leftArrow = movingSprite.GetChild(0).GetChild(1);
            
            // The distance shrinks here, so the arrow moves inward: for example, the left arrow
            // goes from (-5.05, 0, -5.05) to (-3.9, 0, -3.9).
            fromPosition = 5.05f;
            toPosition = 3.9f;

            movingtime = 1.2f;
        } else {
            fromPosition = 4.2f;
            toPosition = 3.05f;


            movingtime = 1.2f;

            rightArrow = movingSprite.GetChild(0).GetChild(1);
            leftArrow = movingSprite.GetChild(0).GetChild(2);
        }
        
        // When isLeft is false the left arrow plays, and when it is true the right arrow plays.
        if (!tile.isLeft) {
            startLeftAnimation();
        } else {
            startRightAnimation();
        }
           
    }


    public void startLeftAnimation() {
        // The sequence is built once and reused, so later calls only play it again from its start,
        // where stopping rewound it.
        if (triggerLeftSeq == null) {
            // The left arrow mirrors the right one by negating x and z, so it moves along the same
            // diagonal in the opposite direction.
            Vector3 toDestination = new Vector3(-toPosition, 0, -toPosition);
            Vector3 startPosition = new Vector3(-fromPosition, 0, -fromPosition);

            var spriteRender = leftArrow.GetComponent<SpriteRenderer>();
            var color = spriteRender.color;
            color.a = 0;
            spriteRender.color = color;
            
            leftArrow.localPosition = startPosition;

            triggerLeftSeq = DOTween.Sequence();

            // With movingtime 1.2, div is 0.4: the arrow fades in for 0.4 s, stays visible for 0.4
            // s and fades out for 0.4 s.
            float div = movingtime / 3;
            
            Sequence opacitySeq = DOTween.Sequence();
            opacitySeq.Append(spriteRender.DOFade(1, div));
            opacitySeq.AppendInterval(div);
            opacitySeq.Append(spriteRender.DOFade(0, div));

            triggerLeftSeq.Append(leftArrow.DOLocalMove(toDestination, movingtime));

            // Join runs the fade alongside the move, so both end together after 1.2 s.
            triggerLeftSeq.Join(opacitySeq);
            

            // A zero-length move puts the arrow back at its start point before the next loop
            // begins.
            triggerLeftSeq.AppendCallback(() => {
                leftArrow.DOLocalMove(startPosition, 0);
            });
            
            // Loops forever; stopping rewinds and pauses it, and it is killed when the switch is
            // destroyed.
            triggerLeftSeq.SetLoops(-1);
        } else {
            triggerLeftSeq.Play();
        }
    }
    

    public void startRightAnimation() {

        if (triggerRightSeq == null) {
            Vector3 toDestination = new Vector3(toPosition, 0, toPosition);
            Vector3 startPosition = new Vector3(fromPosition, 0, fromPosition);
            

            var spriteRender = rightArrow.GetComponent<SpriteRenderer>();
            var color = spriteRender.color;
            color.a = 0;
            spriteRender.color = color;

            rightArrow.localPosition = startPosition;
 
            triggerRightSeq = DOTween.Sequence();

            float div = movingtime / 3;
            
            Sequence opacitySeq = DOTween.Sequence();
            opacitySeq.Append(spriteRender.DOFade(1, div));
            opacitySeq.AppendInterval(div);
            opacitySeq.Append(spriteRender.DOFade(0, div));

            triggerRightSeq.Append(rightArrow.DOLocalMove(toDestination, movingtime));
            
            
            triggerRightSeq.Join(opacitySeq);

            triggerRightSeq.AppendCallback(() => {
                rightArrow.DOLocalMove(startPosition, 0);
            });

            triggerRightSeq.SetLoops(-1);
        } else {
            
            triggerRightSeq.Play();
        }
    }   

    private void OnDestroy() {
        triggerLeftSeq.Kill();
        triggerRightSeq.Kill();
    }

    public void stopLeftArrowAnimation() {
        if (triggerLeftSeq != null)
            triggerLeftSeq.Rewind();
    }
    
    public void stopRightArrowAnimation() {
        if (triggerRightSeq != null)
            triggerRightSeq.Rewind();
    }
    
    /// <summary>
    /// Reads tile.isLeft, so the caller changes that flag before calling this.
    /// </summary>
    public void changeStateTriggered(bool animation) {
        if (tile != null) {
            if (!tile.isLeft) {
                startLeftAnimation();
            } else {
                startRightAnimation();
            }

            // With animation the old arrow keeps playing for 0.5 s before it is stopped; without
            // it, it stops at once.
            float time = animation ? 0.5f : 0;
            
            Sequence move = DOTween.Sequence();
            move.AppendInterval(time);
            // The flag is read again when the callback fires, so a change during the delay affects
            // which arrow stops.
            move.AppendCallback(() => {
                if (!tile.isLeft)
                    stopRightArrowAnimation();
                else
                    stopLeftArrowAnimation();
            });
        }
    }
}
