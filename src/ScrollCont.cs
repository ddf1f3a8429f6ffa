/*
 * Drives a horizontally paged chapter selector: each child of rect is a page of level buttons, and
 * the strip slides so that one page sits at the focus. Awake colors and wires the buttons from
 * saved progress. Start sizes the strip and starts a coroutine that, once the grid has laid the
 * pages out, records each page's offset and jumps to targetIndex. Drags and animateToIndex set
 * targetPos and the init flag. Update then eases the strip toward targetPos, rescales the nearest
 * pages and, when the closest page changes, calls ChangeColor to swap the chapter title and keep
 * only the pages around it active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class ScrollCont : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public GridLayoutGroup grid;
    public RectTransform rect;
    /// <summary>
    /// Page that scrolltoIndex jumps to; it also picks the chapter title shown there.
    /// </summary>
    public int targetIndex;
    /// <summary>
    /// While true, Update moves the strip and rescales pages; Update clears it once the strip has
    /// arrived and no drag delta is pending.
    /// </summary>
    public bool init;

    /// <summary>
    /// Strip position that Update eases toward; set by drags, animateToIndex and scrolltoIndex.
    /// </summary>
    private Vector2 targetPos = Vector2.zero;
    /// <summary>
    /// Strip x for each page: the negated x of that page in the grid. Null until getDifferents has
    /// run, which scrolltoIndex checks for.
    /// </summary>
    private float[] distance;
    /// <summary>
    /// Half the step between neighbouring pages, so a page one full step (two of these) away scales
    /// from maxScale down to minScale.
    /// </summary>
    private float commonDifference;
    private Transform[] children;
    private int currentIndex;
    private float startX;
    /// <summary>
    /// Once a button is found locked this stays false, so every later button is locked too.
    /// </summary>
    private bool checkLevel = true;
    private float maxScale=5;
    private float minScale=3;
    private float minDistance;
    private int minIndex;
    private bool goToHome= false;
    /// <summary>
    /// Cached rest position of the chapter title; Vector3.zero means not yet cached.
    /// </summary>
    private Vector3 titlePosition = Vector3.zero;
    /// <summary>
    /// Title slide animation; ChangeColor kills it before starting another, so two swaps never run
    /// at once.
    /// </summary>
    private Sequence titleSeq;

    /// <summary>
    /// Last nonzero drag delta. OnEndDrag reads its sign for the swipe direction, and Update keeps
    /// init on while it is nonzero.
    /// </summary>
    private Vector2 delta = Vector2.zero;
    private Color gray = new Color(6f / 255f, 12f / 255f, 17f / 255f);
    private Color bg =Color.black;

    /// <summary>
    /// Init 
    /// </summary>
    void Awake () {
        InitializeButtonsAndEvents();
    }

    void Start()
    {
        init = false;
        // Width is n cells plus n-1 gaps, less a quarter cell; 5 pages of 600 with spacing 100
        // give 3000 + 400 - 150 = 3250. OnDrag clamps the strip to half of this either way.
        rect.sizeDelta = new Vector2(grid.transform.childCount * grid.cellSize.x + (grid.transform.childCount - 1) * grid.spacing.x - 0.25f * grid.cellSize.x, rect.sizeDelta.y);
        children = new Transform[grid.transform.childCount];
        titleSeq = DOTween.Sequence();
        // Page positions are read in the coroutine, after the grid has had a frame to lay them
        // out.
        StartCoroutine(getDifferents());
        minIndex = 0;
        currentIndex = 0;
    
    }

    void Update()
    {
        if (init)
        {
            // Lerp approaches the target without reaching it, so motion ends at the 0.2 threshold.
            if (Vector3.Distance(rect.localPosition, targetPos) > 0.2f)
            {
                rect.localPosition =Vector2.Lerp(rect.localPosition, targetPos, Time.deltaTime * 5f);
                if (!goToHome)
                {
                    if (!PlayerPrefManager.savePowerIsOn())
                    {
                        // Maps strip x to particle x: x = width/2 gives 2 and x = -width/2 gives
                        // -4, with y fixed at -3. This is skipped while returning home or in
                        // power-saving mode.
                        HomeManager.instance.particle.localPosition = Vector2.Lerp(HomeManager.instance.particle.localPosition, new Vector2(((rect.localPosition.x - rect.sizeDelta.x / 2f) / rect.sizeDelta.x) * 6f + 2f, -3f), Time.deltaTime * 5f);

                    }
                }

            }
            else if (delta == Vector2.zero)
            {
                init = false;
            }

            // Only the current page and its two neighbours are rescaled and compared, so the
            // selected page can move by at most one per frame.
            minDistance = float.PositiveInfinity;
            if (currentIndex - 1 >= 0)
            {
                CheckChildPosition(currentIndex - 1);
            }
            CheckChildPosition(currentIndex);
            if (currentIndex + 1 < children.Length)
            {
                CheckChildPosition(currentIndex + 1);
            }

            // Closest page changed: swap the title and the active pages, then adopt the new index.
            if (currentIndex != minIndex)
            {
                ChangeColor(minIndex, currentIndex);
                currentIndex = minIndex;
                
            }
        }
    }

    /// <summary>
    /// Scales the page by how far its position is from the strip x and records it in
    /// minDistance/minIndex if it is the closest so far this frame. Scale is maxScale - distance /
    /// commonDifference: with a 500 step (commonDifference 250), 0 away gives 5, 250 away gives 4
    /// and 500 away gives 3. At 70 fps or lower the Lerp factor reaches 1, so the scale is set
    /// outright.
    /// </summary>
    private void CheckChildPosition(int index)
    {
        Transform child = children[index];
        float childDistance = Mathf.Abs(rect.localPosition.x - distance[index]);
        float scale = (((((-1 / commonDifference) * childDistance)) + maxScale));
        child.localScale = Vector3.Lerp(child.localScale, new Vector3(scale, scale, child.localScale.z), Time.deltaTime * 70f);

       

        if (childDistance < minDistance)
        {
            minDistance = childDistance;
            minIndex = index;
        }

    }

    /// <summary>
    /// Waits a frame so the GridLayoutGroup has positioned the pages and copies their positions. It
    /// then disables the grid so the grid no longer places them, and a frame later puts each page
    /// back at its recorded position.
    /// </summary>
    private IEnumerator getDifferents()
    {
        yield return new WaitForEndOfFrame();
        
        List<Vector3> childPositions = new List<Vector3>();
        // n / 2 is integer division before Round, so 5 pages and 4 pages both give 2 steps.
        startX = (grid.cellSize.x + grid.spacing.x) * Mathf.Round((children.Length / 2));
        distance = new float[children.Length];
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Transform child = grid.transform.GetChild(i);
            childPositions.Add(child.localPosition);
            children[i] = child;
            distance[i] = -children[i].transform.localPosition.x;
        }

        // Needs at least two pages; distance[0] - distance[1] equals x1 - x0, the page step.
        commonDifference = (distance[0] - distance[1])/2;
        grid.enabled = false;

        yield return new WaitForEndOfFrame();
        int j = 0;
        // Indexes childPositions by order, so rect must have no more children than grid, in the
        // same order.
        foreach (Transform child in rect.transform)
        {
            child.localPosition = childPositions[j];
            child.GetChild(0).gameObject.SetActive(true);
            j++;
        }

        // Jumps to targetIndex only once the positions are known.
        scrolltoIndex();


    }

    /// <summary>
    /// Jumps to targetIndex without animation. It places the strip and hides every page except the
    /// target and its neighbours. The target is shown at maxScale and the neighbours at minScale,
    /// with only the target clickable.
    /// </summary>
    public void scrolltoIndex()
    {

        // Called before getDifferents has finished; Start's coroutine calls this again itself.
        if (distance == null)
        { 
            return;
        }


        init = false;
        goToHome = false;
        // Undoes ResetScroll's fade on the old left neighbour, using currentIndex before it is
        // replaced below.
        if (currentIndex!=0)
        {
            children[currentIndex - 1].GetComponent<CanvasGroup>().alpha = 1;
        }

        // A duration of 0 sets the back group's and the title's alpha to 0 at once.
        HomeManager.instance.levelSelectionBack.GetComponent<CanvasGroup>().DOFade(0,0);
        HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(0, 0);
        print(DataManager.chapterName[targetIndex]);
        print(LanguageManager.currentLanguage[DataManager.chapterName[targetIndex]]);
        HomeManager.instance.chapterTitle.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[targetIndex]];
        // y is kept because GetTargetPosition reuses rect's current y.
        rect.localPosition = GetTargetPosition(targetIndex);


        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.SetActive(false);
        }

       

        currentIndex = targetIndex;

        children[targetIndex].gameObject.SetActive(true);
        children[targetIndex].localScale = new Vector3(maxScale, maxScale, maxScale);
        enableGroup(targetIndex);
        if (targetIndex-1>-1)
        {
            children[targetIndex - 1].gameObject.SetActive(true);
            children[targetIndex - 1].localScale = new Vector3(minScale, minScale, minScale);
            disableGroup(targetIndex - 1);
            children[targetIndex - 1].GetComponent<CanvasGroup>().alpha = 0;
            // The left neighbour fades in over 0.3 s after a 0.4 s delay.
            children[targetIndex - 1].GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.4f);
        }

        if (targetIndex + 1 < children.Length)
        {
            children[targetIndex + 1].gameObject.SetActive(true);
            children[targetIndex + 1].localScale = new Vector3(minScale, minScale, minScale);
            disableGroup(targetIndex + 1);
        }

        // Matches the position just set, so Update has nothing to move when init is later turned
        // on.
        targetPos = GetTargetPosition(targetIndex);

        // The first call caches the title's position; later calls restore it, undoing any offset
        // left by a killed slide.
        if (titlePosition!=Vector3.zero)
        {
            HomeManager.instance.chapterTitle.localPosition = titlePosition;
        }
        else
        {
            titlePosition = HomeManager.instance.chapterTitle.localPosition;
        }
    }
    /// <summary>
    /// Starts an animated scroll; Update then eases there, and ChangeColor fires as each page
    /// becomes the closest.
    /// </summary>
    public void animateToIndex(int index)
    {
        targetPos = GetTargetPosition(index);
        init = true;
    }

    /// <summary>
    /// Stops the particle following the strip and fades the left neighbour out over 0.2 s;
    /// scrolltoIndex undoes both.
    /// </summary>
    public void ResetScroll()
    {

        goToHome = true;
        if (currentIndex != 0)
        {
            children[currentIndex - 1].GetComponent<CanvasGroup>().DOFade(0, 0.2f);

        }
    }

    /// <summary>
    /// Strip x for a page: startX - step/2 - step*index. With 5 pages and a 500 step, startX is
    /// 1000, so page 0 gives 750 and page 2 gives -250.
    /// </summary>
    private Vector2 GetTargetPosition(int index)
    {
        return new Vector2(startX - (grid.cellSize.x + grid.spacing.x) / 2 - (grid.cellSize.x + grid.spacing.x) * index, rect.localPosition.y);
    }

    /// <summary>
    /// Reads the saved chapter and level progress and styles each level button. Unlocked buttons
    /// get a click listener and theme colors, the current level gets inverted colors, and locked
    /// buttons become non-interactable with child 2 shown instead of child 1.
    /// </summary>
    private void InitializeButtonsAndEvents()
    {
        int currentBook = PlayerPrefManager.getCurrentBookInt();
        int unlockedBook = PlayerPrefManager.getUnlockedBookInt();
        int currentLevel = PlayerPrefManager.getCurrentLevelInt();
        int unlockedLevel = PlayerPrefManager.getUnlockedLevelInt();
        Color col = gray;
        int i = 0;
        // Levels are unlocked in order. checkLevel stays true until the first level past the
        // unlocked chapter (unlockedBook) or level (unlockedLevel) is reached, and every later
        // button stays locked.
        foreach (Transform child in rect.transform)
        {

            Color themeText = DataManager.getThemeColor(i, "levelUnlockedText");
            Color themeBg = DataManager.getThemeColor(i, "levelUnlockedBG");
            // j counts buttons from 1, so with unlockedLevel 3, buttons 1 to 3 of chapter
            // unlockedBook stay open.
            int j = 0;


            foreach (Transform child2 in child.GetChild(0))
            {
                j++;
                Button button = child2.GetComponent<Button>();
                Transform main = button.transform.GetChild(0);

                Text buttonText = main.GetChild(3).GetComponent<Text>();
                if (checkLevel)
                {
                    if (i > unlockedBook)
                    {
                        checkLevel = false;
                    }
                    else if (i == unlockedBook)
                    {
                        if (j > unlockedLevel)
                        {
                            checkLevel = false;
                        }
                    }
                }
                Color textColor;
                Color mainColor;
                Color dots;
                if (checkLevel)
                {

                    // The lambda captures child2, which C# gives a fresh copy on each foreach
                    // iteration, so each button reports itself.
                    button.onClick.AddListener(() => { LevelClicked(child2.gameObject); });
                    col = themeBg;
                    col.a = 0.15f;
                    textColor = themeText;
                    textColor.a = 1;
                    mainColor = themeText;
                    mainColor.a = 1;
                    dots = themeText;
                    dots.a = 0.4f;
                    if (currentBook == i && j == currentLevel)
                    {
                        textColor = bg;

                        textColor.a = 1;

                        mainColor = themeText;

                        mainColor.a = 1;

                        dots.a = 1;

                        col = bg;
                        // With a null sprite the current level's dots image draws as a solid block
                        // of its color.
                        main.GetChild(1).GetComponent<Image>().sprite = null;
                    }
                }
                else
                {
                    button.interactable = false;
                    col = gray;
                    col.a = 0.2f;
                    textColor = bg;
                    mainColor = themeText;
                    mainColor.a = 0.7f;

                    dots = themeText;

                    // Locked styling enlarges and lowers the label and tints child 2 with the
                    // theme text color at 40% alpha.
                    buttonText.fontSize = 90;
                    buttonText.transform.localPosition = new Vector3(0, -9.8f, 0);

                    main.GetChild(2).gameObject.SetActive(true);
                    main.GetChild(1).gameObject.SetActive(false);
                    Color col1 = themeText;
                    col1.a = 0.4f;
                    main.GetChild(2).GetComponent<Image>().color = col1;
                }
                // The label is the button's name, which LevelClicked parses as the level number.
                buttonText.text = button.name;

                buttonText.color = textColor;
                
                main.GetComponent<Image>().color = mainColor;
                main.GetChild(0).GetComponent<Image>().color = col;
                main.GetChild(1).GetComponent<Image>().color = dots;


            }
            i++;
        }
    }

    /// <summary>
    /// int.Parse throws if the button name is not an integer. The call passes the current page, the
    /// level and the world position of the child named Main.
    /// </summary>
    private void LevelClicked(GameObject levelButton)
    {
        SoundManager.instance.playTapSound();
        int level = int.Parse(levelButton.name);
        HomeManager.instance.levelSelectedAction(currentIndex, level, levelButton.transform.Find("Main").position);
        
    }

    /// <summary>
    /// Runs when the closest page changes from prevIndex to currIndex. The title slides 200 units
    /// and fades out while chapterTitleTemp, carrying the new chapter name, slides in from the
    /// other side. At the end the real title takes the new text and the rest position, and the temp
    /// is hidden. Only the new page is then made clickable, and the page beyond currIndex is turned
    /// on while the one beyond prevIndex is turned off.
    /// </summary>
    public void ChangeColor(int currIndex, int prevIndex)
    {
        if (titlePosition == Vector3.zero)
        {
            titlePosition = HomeManager.instance.chapterTitle.localPosition;
        }
        // Kill stops a swap in progress; the title is snapped back below so offsets never add up.
        titleSeq.Kill();
        HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(0, 0);
        HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(1, 0);

        HomeManager.instance.chapterTitle.localPosition = titlePosition;


        titleSeq = DOTween.Sequence();
       
        HomeManager.instance.chapterTitleTemp.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[currIndex]];
        // Moving forward, the new name enters from the right and both titles slide left; moving
        // backward mirrors this.
        if (currIndex>prevIndex)
        {
            HomeManager.instance.chapterTitleTemp.localPosition = titlePosition + new Vector3(200, 0, 0);
            titleSeq.Join(HomeManager.instance.chapterTitle.DOLocalMoveX(HomeManager.instance.chapterTitle.localPosition.x - 200, 0.3f));
            titleSeq.Join(HomeManager.instance.chapterTitleTemp.DOLocalMoveX(HomeManager.instance.chapterTitleTemp.localPosition.x - 200, 0.3f));
        }
        else
        {
            HomeManager.instance.chapterTitleTemp.localPosition = titlePosition + new Vector3(-200, 0, 0);
            titleSeq.Join(HomeManager.instance.chapterTitle.DOLocalMoveX(HomeManager.instance.chapterTitle.localPosition.x + 200, 0.3f));
            titleSeq.Join(HomeManager.instance.chapterTitleTemp.DOLocalMoveX(HomeManager.instance.chapterTitleTemp.localPosition.x + 200, 0.3f));
        }
        titleSeq.Join(HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(0, 0.3f));
        titleSeq.Join(HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(1, 0.3f));
        titleSeq.AppendCallback(() => {
            HomeManager.instance.chapterTitle.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[currIndex]];
            // The temp has ended at titlePosition, so this returns the title to its rest spot.
            HomeManager.instance.chapterTitle.localPosition = HomeManager.instance.chapterTitleTemp.localPosition;
            HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(1, 0);
            HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(0, 0);
        });


        disableGroup(prevIndex);
        enableGroup(currIndex);




        // When called from Update the indices differ by one, so one page is activated ahead and
        // one deactivated behind.
        if (prevIndex < currIndex)
        {
            if (currIndex != children.Length - 1)
            {
                children[currIndex + 1].gameObject.SetActive(true);
            }
            if (prevIndex > 0)
            {
                children[prevIndex - 1].gameObject.SetActive(false);
            }


        }
        else if (prevIndex > currIndex)
        {
            if (currIndex > 0)
            {
                children[currIndex - 1].gameObject.SetActive(true);
            }
            if (prevIndex != children.Length - 1)
            {
                children[prevIndex + 1].gameObject.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Stops the page taking pointer input and fades child 1 of each active button to gray over 0.5
    /// s.
    /// </summary>
    public void disableGroup(int index)
    {
        Transform group = children[index].GetChild(0);
        children[index].GetComponent<CanvasGroup>().blocksRaycasts = false;
        foreach (Transform button in group.transform)
        {
            if (button.gameObject.activeSelf)
            {
                button.GetChild(1).GetComponent<Image>().DOColor(gray, 0.5f);
            }
        }
    }
    /// <summary>
    /// Restores pointer input and fades child 1 of every button, active or not, to clear.
    /// </summary>
    public void enableGroup(int index)
    {
        Transform group = children[index].GetChild(0);
        children[index].GetComponent<CanvasGroup>().blocksRaycasts = true;
        foreach (Transform button in group.transform)
        {
            button.GetChild(1).GetComponent<Image>().DOColor(Color.clear, 0.5f);
        }
    }

    /// <summary>
    /// Clears the previous swipe's direction and lets Update follow the finger.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        delta = Vector2.zero;
        init = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Pointer movement is amplified four times and capped at 700 per event, and the target is
        // clamped to plus or minus half the strip width.
        float deltaX = eventData.delta.x*4;
        if (eventData.delta.x < 0)
        {
            
            if (deltaX < -700f)
            {
                deltaX = -700f;
            }
            targetPos = new Vector2(rect.localPosition.x + deltaX, rect.localPosition.y);
            if (targetPos.x <= -(rect.sizeDelta.x / 2))
            {
                targetPos.x = -(rect.sizeDelta.x / 2);
            }

        }
        else
        {
            
            if (deltaX > 700f)
            {
                deltaX = 700f;
            }
            targetPos = new Vector2(rect.localPosition.x + deltaX, rect.localPosition.y);
            if (targetPos.x >= (rect.sizeDelta.x / 2))
            {
                targetPos.x = (rect.sizeDelta.x / 2);
            }

        }
       
        // A final event with zero x does not erase the swipe direction.
        if (eventData.delta.x!=0)
        {
            delta = eventData.delta;
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The swipe moves at most one page. A zero delta (no horizontal movement) stays on the page.
        float dir = delta.normalized.x;
        delta = Vector2.zero;
        int target = currentIndex;
        if (dir > 0)
        {
            target--;
            if (target < 0)
                target = 0;
        }
        else if (dir < 0)
        {
            target++;
            if (target >= children.Length)
                target = children.Length - 1;
        }
        // init stays true from OnBeginDrag, so Update animates to this page and then stops, since
        // delta is now zero.
        targetPos = GetTargetPosition(target);
        SoundManager.instance.playLevelSelectionSound();
    }


}
