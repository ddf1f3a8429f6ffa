/*
 * Draws a two-point LineRenderer from this object to connectObjet each frame and can drift the
 * object endlessly around a base local position. A chain of DOTween sequences does the drifting,
 * and stopMovement ends it.
 */
using UnityEngine;
using DG.Tweening;

public class LevelSelectionConnector : MonoBehaviour 
{
	public Transform connectObjet;
	public Vector3 position;
	public Vector3 startPosition;
	public Sequence randomMovementSeq;
	public LineRenderer line;

	public bool animationOn = false;
	public Vector3 targetPositiion;
	public Vector3 targetScale;

	void Start(){
		line = GetComponent<LineRenderer>();
		// This is a global Input setting, so it turns off multi-touch for the whole app, not only
		// for this object.
		Input.multiTouchEnabled = false;
	}
        
        void Update() 
        {
        }

	void LateUpdate()
	{
		// LateUpdate runs after Update, so the line uses positions after this frame's Update-time
		// movement; with no target it keeps its last points.
		if(connectObjet != null)
		{
			line.SetPosition(0,transform.position);
			line.SetPosition(1,connectObjet.position);
		}
	}

	public void startRandomMovement()
	{
		go();
	}

	void go()
    {
       // Killing a playing sequence first keeps two chains from moving the same transform.
       if( randomMovementSeq!=null && randomMovementSeq.IsPlaying() )
       {
          randomMovementSeq.Kill();
       }
       randomMovementSeq = DOTween.Sequence();
       randomMovementSeq.AppendInterval(Random.Range(0,1.0f));
       // Moves to a new point every 2 to 4 seconds after a start delay of up to 1 second;
       // OnComplete chains the next move with no end, until stopMovement.
       randomMovementSeq.Append(transform.DOLocalMove(getRandomPosition(),Random.Range(2f,4f)));
       randomMovementSeq.SetEase(Ease.Linear);
       
	   
       
       randomMovementSeq.OnComplete(()=>{
       		go();
       });

    }

	public void stopMovement()
	{
		// Killing the sequence skips its OnComplete, which breaks the chain of go calls.
		if( randomMovementSeq!=null)
		{
			randomMovementSeq.Kill();
		}
	}

    Vector3 getRandomPosition()
    {
       float y = Random.Range(0,0.4f);
       float z = Random.Range(0,0.4f);
       // Random.Range(0,2) returns 0 or 1, giving a random sign; for example, y = 0.25 with a 1
       // gives position.y - 0.25, so each axis stays within ±0.4 and x stays fixed.
       float y1 = position.y + (Random.Range(0,2)==0 ? y : -y);
       float z1 = position.z + (Random.Range(0,2)==0 ? z : -z);

       return new Vector3(position.x,y1,z1);
    }

    Vector3 getRandomRotation()
    {
       // Each axis gets a magnitude of up to 10, 15 and 10 degrees with an independent random
       // sign.
       float x = Random.Range(0,10f);
       float y = Random.Range(0,15f);
       float z = Random.Range(0,10f);
       float x1 = Random.Range(0,2)==0 ? x : -x;
       float y1 = Random.Range(0,2)==0 ? y : -y;
       float z1 = Random.Range(0,2)==0 ? z : -z;
       return new Vector3(x1,y1,z1);
    }

}
