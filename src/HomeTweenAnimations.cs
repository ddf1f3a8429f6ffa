/*
 * Plays the home-screen intro animation and builds reusable DOTween fades and blinks for 3D boxes.
 * titleAnimation reads the title holder's first three children from HomeManager, starts two
 * staggered rise-and-brighten sequences, and returns only the title sequence; its final callback
 * marks the home screen as shown and starts the holder's random movement. The other methods return
 * sequences that the caller plays or chains.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class HomeTweenAnimations : MonoBehaviour 
{
	public static HomeTweenAnimations instance;

	void Awake()
	{
		// The first instance to wake keeps the static slot; later copies leave it unchanged.
		if(instance == null)
		{
			instance = GetComponent<HomeTweenAnimations>();
		}
	} 

	public Sequence titleAnimation()
	{
		var titleHolder = HomeManager.instance.mainTitle.GetChild(0);
		var first = titleHolder.GetChild(0);
		var second = titleHolder.GetChild(1);
		var title = titleHolder.GetChild(2);

		// secondSeq and firstSeq are not returned, so pausing or killing the returned sequence
		// does not touch them.
		Sequence secondSeq = DOTween.Sequence();
		secondSeq.AppendInterval(0.5f);
		secondSeq.Append(second.GetComponent<SpriteRenderer>().DOColor(Color.white,1.0f));
		// From() makes the child start 1.7 units below its current local y and rise back over 2s,
		// so the buttons fade in at 0.5 + 2 = 2.5s.
		secondSeq.Join(second.DOLocalMoveY(second.localPosition.y-1.7f,2f).From());
		secondSeq.AppendCallback(()=>{
			HomeManager.instance.moreButton.GetComponent<CanvasGroup>().DOFade(1.0f,0.5f);
			HomeManager.instance.levelSelectionButton.GetComponent<CanvasGroup>().DOFade(1.0f,0.5f);

		});

		Sequence firstSeq = DOTween.Sequence();
		firstSeq.AppendInterval(0.6f);
		firstSeq.Append(first.GetComponent<SpriteRenderer>().DOColor(Color.white,1.0f));
		firstSeq.Join(first.DOLocalMoveY(first.localPosition.y-1.7f,2f).From());
		firstSeq.AppendCallback(()=>{
			HomeManager.instance.homeScreenPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		});


		Sequence titleSeq = DOTween.Sequence();
		titleSeq.AppendInterval(1.0f);
		// The title stays hidden until 1.0s; the joined scale then runs from 1s to 3s, and the
		// final callback fires at 5s.
		titleSeq.AppendCallback(()=>{
			title.gameObject.SetActive(true);
		});

		titleSeq.Join(title.DOScale(new Vector3(1,1,1),2f));
		titleSeq.AppendInterval(2);
		titleSeq.AppendCallback(()=>{
			HomeManager.instance.resetGlitchTimer();
			HomeManager.instance.homeScreenShown = true;		
			titleHolder.GetComponent<RandomMovement>().startRandomMovement();
			AndroidPageNavigation.instance.screenType = 0;
		});

		return titleSeq;
	}


	public Sequence fadeOut(Transform parent,float time)
	{
		Sequence s = DOTween.Sequence();

		foreach (Transform child in parent) {
			// Every child needs a MeshRenderer; all fades run in parallel, and an empty parent
			// yields an empty sequence.
			s.Join(child.GetComponent<MeshRenderer>().material.DOFade(0,time));
		}

		return s;
	}

	public Sequence fadeIn(Transform parent,float time)
	{
		Sequence s = DOTween.Sequence();

		foreach (Transform child in parent) {
			s.Join(child.GetComponent<MeshRenderer>().material.DOFade(1,time));
		}

		return s;
	}

	public Sequence blinkBox(Transform box,float delay)
	{
		Sequence s = DOTween.Sequence();

		Material mat = box.GetComponent<MeshRenderer>().material;

		// The box fades to 0.8, 1.0, 0.5 and 0.7 with 0.1s gaps, taking 0.7s after the delay; only
		// its first child then repeats this, for delay + 1.4s in total.
		s.AppendInterval(delay);
		s.Append(mat.DOFade(0.8f,0.1f));
		s.AppendInterval(0.1f);
		s.Append(mat.DOFade(1.0f,0.1f));
		s.AppendInterval(0.1f);
		s.Append(mat.DOFade(0.5f,0.1f));
		s.AppendInterval(0.1f);
		s.Append(mat.DOFade(0.7f,0.1f));

		if(box.childCount != 0)
		{
			Material childMat = box.GetChild(0).GetComponent<MeshRenderer>().material;
			s.Append(childMat.DOFade(0.8f,0.1f));
			s.AppendInterval(0.1f);
			s.Append(childMat.DOFade(1.0f,0.1f));
			s.AppendInterval(0.1f);
			s.Append(childMat.DOFade(0.5f,0.1f));
			s.AppendInterval(0.1f);
			s.Append(childMat.DOFade(0.7f,0.1f));
		}

		return s;
	}

}
