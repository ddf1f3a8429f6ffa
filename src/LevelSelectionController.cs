/*
 * Runs a level-selection carousel of "books", which are the children of this transform, each
 * holding level tiles. Start sizes the shared particle background from the camera, and setLayOut
 * places and colours the tiles by unlock progress. The drag handlers write targetPos and
 * particleTargetPosition, and Update eases toward them while moveTheBook blends tiles between
 * their collapsed and spread positions. Releasing a drag snaps to the neighbouring book, slides
 * the chapter title with changeText and resizes the page dots with updatePageNavigation.
 * enableGroup and disableGroup play DOTween zoom-in and zoom-out of one book, and taps are raycast
 * onto tiles and forwarded to HomeManager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectionController : MonoBehaviour
{
    /// <summary>
    /// OnDrag divides the pointer's x delta by this value, so a 50-pixel drag moves the row 5 units
    /// along Z at the default of 10.
    /// </summary>
    public int scrollSpeed = 10;
    /// <summary>
    /// Same idea for the particle background: 70 pixels of drag shift it 1 unit on X.
    /// </summary>
    public int particleScrollSpeed = 70;

    /// <summary>
    /// Singleton reference, assigned in Awake only when none exists yet.
    /// </summary>
    public static LevelSelectionController instance;
    private Transform[] children;
    public Transform pageNavigation;
    /// <summary>
    /// Index of the centred book child, also used to index the dots under pageNavigation.
    /// </summary>
    private int currentIndex = 0; // Initialize current index

    /// <summary>
    /// True while the row is travelling to targetPos. Update clears it once settled with no drag
    /// delta, and taps are only accepted when it is false or the row is within 0.1 of the target.
    /// </summary>
    public bool init = false;
    /// <summary>
    /// Last non-zero pointer delta; OnEndDrag uses its sign to pick the snap direction.
    /// </summary>
    private Vector2 delta = Vector2.zero;
    private Vector3 targetPos = Vector3.zero;
    private Vector3 particleTargetPosition = Vector3.zero;
    private bool isDragging = false;

    public Transform animatingLines;
    /// <summary>
    /// Z gap between books; book i is centred when the row sits at -(cellSpacing * i), e.g. z = -63
    /// for book 3.
    /// </summary>
    private float cellSpacing = 21f;
    /// <summary>
    /// X step the particle background moves per book.
    /// </summary>
    private float particleSpacing = 4f;

    /// <summary>
    /// Tile scale when a book is opened; minBoxSize is the collapsed scale.
    /// </summary>
    private Vector3 maxBoxSize = new Vector3(0.35f, 0.35f, 0.35f);
    private Vector3 minBoxSize = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Selected and unselected dot scales, with separate scales for each dot's first child.
    /// </summary>
    private Vector3 selectedDotSize = new Vector3(1.4f, 1.4f, 1.4f);
    private Vector3 selectedDotChildSize = new Vector3(.5f, .5f, .5f);
    private Vector3 dotSize = new Vector3(.75f, .75f, .75f);
    private Vector3 dotChildSize = new Vector3(.85f, .85f, .85f);

    /// <summary>
    /// Amount each unselected dot shrinks per step away from the selected dot.
    /// </summary>
    private float dotDifferents = .125f;

    public Material currentLevelBorder;

    /// <summary>
    /// Per-tile unlocked flag, set false by the lock checks and reset to true after each tile.
    /// </summary>
    private bool checkLevel = true;

    private DG.Tweening.Sequence currentBookSeq;
    private DG.Tweening.Sequence titleSeq;
    LevelSelectionConnector previousOne;
    LevelSelectionConnector currentOne;
    /// <summary>
    /// Resting position of the chapter title; Vector3.zero means it has not been captured yet.
    /// </summary>
    private Vector3 titlePosition = Vector3.zero;

    void Awake()
    {
        // Only the first instance is kept.
        if (instance == null)
        {
            instance = GetComponent<LevelSelectionController>();
        }
    }

    void Start()
    {
        // Get Size
        float cameraHeight = Camera.main.orthographicSize * 2f;
        // Visible world width and height of the orthographic camera.
        float cameraWidth = cameraHeight * Camera.main.aspect;
        // The particle is made wider than the screen by nine particleSpacing steps plus a margin,
        // so it can slide one step per book. For example, orthographicSize 5 and aspect 0.5 give
        // height 10 and width 5, so particleSize = 5 + 36 + 6 = 47.
        float particleSize = cameraWidth + 9f * particleSpacing + 6;
        float particleScaleZ = cameraHeight + cameraHeight / 2 + 6;
        HomeManager.instance.particle.localScale = new Vector3(particleSize, 1, particleScaleZ);
        // The x offset is half the extra width, (47 - 5) / 2 = 21 in that example; the y term
        // works out to zero.
        HomeManager.instance.particlePosition = new Vector2(particleSize / 2 - cameraWidth / 2, particleScaleZ / 2 - particleScaleZ / 2);
        HomeManager.instance.particle.localPosition = HomeManager.instance.particlePosition;

        //Lobby index position
        currentIndex = HomeManager.instance.currentBookInt;

        // Must run after currentIndex is set; setLayOut ends by hiding the parent object.
        setLayOut();
    }

    private void setLayOut()
    {
        // The first book is pinned to the origin; the loop then places every book by its index.
        transform.GetChild(0).localPosition = Vector3.zero;
        int z = 0;
        foreach (Transform book in transform)
        {
            book.gameObject.SetActive(true);
            // Books are stacked along Z, and z doubles as the book index for theme colours and
            // unlock checks.
            book.localPosition = new Vector3(0, 0, z * cellSpacing);

            Color bgColor = DataManager.getThemeColor(z, Constants.theme_game_placeholder);
            Color highLightColor = DataManager.getThemeColor(z, Constants.theme_highlight);
            Color content = DataManager.getThemeColor(z, Constants.theme_game_tile);
            Color activeColor = DataManager.getThemeColor(z, Constants.theme_highlight);
            int y = 0;
            // y is the 1-based level number inside the book, incremented before use, and is
            // compared with unlockedLevelInt and currentLevelInt.
            foreach (Transform level in book)
            {
                y++;
                LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
                Transform levelParent = level.GetChild(0);
                TextMesh textBg = levelParent.GetChild(0).GetComponent<TextMesh>();
                textBg.text = level.name;
                textBg.transform.localRotation = Quaternion.Euler(Vector3.zero);
                textBg.transform.localPosition = new Vector3(0, -0.61f, 0);

                // Records the authored collapsed position, which moveTheBook and disableGroup lerp
                // back to.
                connector.startPosition = level.localPosition;

                Color lineColor = highLightColor;
                lineColor.a = .4f;
                LineRenderer line = level.GetComponent<LineRenderer>();

                // Books after unlockedBookInt are fully locked, and in the frontier book only
                // levels up to unlockedLevelInt are open. With unlockedBook 1 and unlockedLevel 4,
                // book 1 level 5 is locked, while book 0 level 20 is open.
                if (z > HomeManager.instance.unlockedBookInt)
                    checkLevel = false;
                else if (z == HomeManager.instance.unlockedBookInt)
                {
                    if (y > HomeManager.instance.unlockedLevelInt)
                        checkLevel = false;
                }

                // Unlocked tiles show the level number from DataManager in place of the object
                // name.
                if (checkLevel)
                {
                    bgColor = content;
                    bgColor.a = 1f;
                    textBg.text = DataManager.getCurrentLevelNumber(z, level.name).ToString();
                    textBg.transform.localPosition = new Vector3(0, -0.93f, 0);
                    textBg.fontSize = 34;
                    highLightColor.a = 1f;
                    textBg.color = highLightColor;
                    activeColor.a = 1f;

                    // The tile of the current level gets an inverted palette: the highlight takes
                    // the tile colour, the background goes near-black and the border uses
                    // currentLevelBorder.
                    if (HomeManager.instance.currentBookInt == z && y == HomeManager.instance.currentLevelInt)
                    {
                        highLightColor = bgColor;
                        highLightColor.a = 1f;

                        activeColor.a = 1f;
                        bgColor = new Color(12f / 255f, 15f / 255f, 17f / 255f);
                        levelParent.GetChild(3).GetComponent<MeshRenderer>().material.mainTexture = null;
                        levelParent.GetChild(3).GetComponent<MeshRenderer>().material.renderQueue =2999;
                        levelParent.GetChild(2).GetComponent<MeshRenderer>().material = currentLevelBorder;
                        lineColor.a = .0f;
                    }
                    if(z == HomeManager.instance.unlockedBookInt && y == HomeManager.instance.unlockedLevelInt)
                    {
                        lineColor.a = .4f;
                    }
                    else
                    {
                        // Connector lines of unlocked levels other than the frontier level lose
                        // their texture.
                        line.material.mainTexture = null;

                        lineColor.a = 0.8f;
                    }
                }
                else
                {
                    // Locked tiles lose their collider, so the tap raycast in Update cannot hit
                    // them, and they show the lock icon in place of child 3.
                    levelParent.GetComponent<BoxCollider>().enabled = false;

                    bgColor = content;
                    bgColor.a = .7f;
                    activeColor.a = .7f;
                    highLightColor = bgColor;
                    highLightColor.a = 1f;
                    textBg.transform.localPosition = new Vector3(0, -0.93f, 0);
                    textBg.fontSize = 34;

                    Color lockColor = highLightColor;
                    lockColor.a = .25f;
                    levelParent.Find("Shadow").GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, .7f);
                    levelParent.GetChild(3).gameObject.SetActive(false);
                    levelParent.Find("lock").gameObject.SetActive(true);
                    levelParent.Find("lock").GetComponent<MeshRenderer>().material.color = lockColor;
                }

                // Every line starts fully transparent; enableGroup fades the lines of the opened
                // book to 0.8.
                lineColor.a = 0f;
                line.material.color = lineColor;
                
                textBg.color = highLightColor;
                levelParent.GetChild(1).GetComponent<MeshRenderer>().material.color = bgColor;
                levelParent.GetChild(2).GetComponent<MeshRenderer>().material.color = activeColor;
                // The alpha is lowered only after child 2 is coloured, so child 3 is drawn at 0.7.
                activeColor.a = .7f;
                levelParent.GetChild(3).GetComponent<MeshRenderer>().material.color = activeColor;
                levelParent.Find("Shadow").GetComponent<MeshRenderer>().material.color = new Color(12f / 255f, 15f / 255f, 17f / 255f);
                checkLevel = true;
            }
            z++;
        }
        // The whole selection stays hidden until it is shown elsewhere.
        transform.parent.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (init)
        {
            // Eases the row toward its target (factor 5 per second) and the particle more slowly
            // (factor 3), then re-blends the tiles for the new offset.
            if (Vector3.Distance(transform.localPosition, targetPos) > .01f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * 5);
                HomeManager.instance.particle.localPosition = Vector3.Lerp(HomeManager.instance.particle.localPosition, particleTargetPosition, Time.deltaTime * 3);

                moveTheBook();
            }
            else
            {
                // Once settled with no drag in progress, neighbours are cleared and motion stops.
                // The animated lines reappear only when the centred book holds the current level.
                if (init && delta == Vector2.zero)
                {
                    rightChild = null;
                    leftChild = null;
                    rightDot = null;
                    leftDot = null;
                    init = false;
                    if (currentIndex == HomeManager.instance.currentBookInt)
                    {
                        if (!animatingLines.gameObject.activeSelf)
                        {
                            animatingLines.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // && binds tighter than ||, so a tap counts when idle or when the row is within 0.1 of
            // its target; this keeps a drag release from also selecting a tile.
            if (!init || Vector3.Distance(transform.localPosition, targetPos) < .1f && init)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit, 1000) && hit.transform.tag == Constants.level_selection)
                {
                    // The hit tile's parent name is parsed as the level number, so a non-numeric
                    // name throws FormatException.
                    levelClicked(int.Parse(hit.transform.parent.name));
                }
            }
        }
    }

    /// <summary>
    /// Neighbours of the centred book, which moveTheBook fades in and out; null at either end of
    /// the row.
    /// </summary>
    Transform leftChild;
    Transform rightChild;
    Transform leftDot;
    Transform rightDot;

    /// <summary>
    /// Caches the books and dots on each side of currentIndex, starts motion and hides the animated
    /// lines while dragging.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (currentIndex != 0)
        {
            leftChild = transform.GetChild(currentIndex - 1);
            leftDot = pageNavigation.GetChild(currentIndex - 1);
        }
        else
        {
            leftChild = null;
            leftDot = null;
        }

        if (currentIndex != (transform.childCount - 1))
        {
            rightChild = transform.GetChild(currentIndex + 1);
            rightDot = pageNavigation.GetChild(currentIndex + 1);
        }
        else
        {
            rightChild = null;
            rightDot = null;
        }

        delta = Vector2.zero;
        init = true;
        isDragging = true;

        if (animatingLines.gameObject.activeSelf)
        {
            animatingLines.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns horizontal pointer movement into a new Z target, clamped to ±20 per event. A -300
    /// pixel event gives zPos -30, which is clamped to -20.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        float zPos = eventData.delta.x / this.scrollSpeed;
        float particleXDelta = eventData.delta.x / this.particleScrollSpeed;

        if (eventData.delta.x < 0)
        {
            if (zPos < -20)
            {
                zPos = -20f;
            }

            float newZ = transform.localPosition.z + zPos;
            float particleXPos = HomeManager.instance.particle.localPosition.x + particleXDelta;

            // Lower bound is book index 7's position minus 5, i.e. -152 with cellSpacing 21; the
            // upper bound is +5, so the row can overshoot the ends by 5.
            if (newZ < -((cellSpacing * 7) + 5))
                newZ = -((cellSpacing * 7) + 5);

            targetPos = new Vector3(transform.localPosition.x, transform.localPosition.y, newZ);
            particleTargetPosition = new Vector3(particleXPos, HomeManager.instance.particle.localPosition.y, HomeManager.instance.particle.localPosition.z);
        }
        else
        {
            if (zPos > 20)
            {
                zPos = 20f;
            }

            float newZ = transform.localPosition.z + zPos;
            float particleXPos = HomeManager.instance.particle.localPosition.x + particleXDelta;

            if (newZ > 5)
                newZ = 5;

            targetPos = new Vector3(transform.localPosition.x, transform.localPosition.y, newZ);
            particleTargetPosition = new Vector3(particleXPos, HomeManager.instance.particle.localPosition.y, HomeManager.instance.particle.localPosition.z);
        }

        // Events with zero x keep the previous delta, so the direction survives a release made
        // while holding still.
        if (eventData.delta.x != 0)
        {
            delta = eventData.delta;
        }

    }

    /// <summary>
    /// Snaps one book toward the drag: a rightward (positive) drag goes back one index and anything
    /// else goes forward, clamped to the valid range. A zero delta normalizes to 0 and takes the
    /// forward branch.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
        float delX = delta.normalized.x;

        delta = Vector2.zero;
        int newIndex = currentIndex;

        if (delX > 0)
        {
            newIndex--;

            if (newIndex < 0)
            {
                newIndex = 0;
            }
        }
        else
        {
            newIndex++;
            if (newIndex >= transform.childCount)
            {
                newIndex = transform.childCount - 1;
            }
        }

        GetTargetPosition(newIndex, ref targetPos);
        GetParticleTargetPosition(newIndex, ref particleTargetPosition);

        // The title animates only when the book really changes, and changeText needs the old
        // index, so it runs before currentIndex is overwritten.
        if (currentIndex != newIndex)
        {
            changeText(newIndex, currentIndex);
            currentIndex = newIndex;
        }

        updatePageNavigation(currentIndex);

        rightChild = null;
        leftChild = null;
        rightDot = null;
        leftDot = null;

        // Neighbours are recomputed around the new index so moveTheBook fades the book being left
        // while the row settles.
        if (currentIndex != 0)
        {
            leftChild = transform.GetChild(currentIndex - 1);
            leftDot = pageNavigation.GetChild(currentIndex - 1);
        }
        else
        {
            leftChild = null;
            leftDot = null;
        }

        if (currentIndex != (transform.childCount - 1))
        {
            rightChild = transform.GetChild(currentIndex + 1);
            rightDot = pageNavigation.GetChild(currentIndex + 1);
        }
        else
        {
            rightChild = null;
            rightDot = null;
        }
    }

    private void GetTargetPosition(int index, ref Vector3 targetPos)
    {
        // Index 2 gives z = -42.
        targetPos = new Vector3(0, 0, -(cellSpacing * index));
    }

    private void GetParticleTargetPosition(int index, ref Vector3 targetPos)
    {
        // Shifts the particle left one step per index plus one extra step: with spacing 4, index 0
        // gives base x - 4 and index 2 gives base x - 12.
        targetPos = new Vector3(HomeManager.instance.particlePosition.x - ((index * particleSpacing) + particleSpacing), HomeManager.instance.particlePosition.y, HomeManager.instance.particlePosition.z);
    }

    /// <summary>
    /// Opens a book: the title is hidden at once and given the chapter name, and the row jumps to
    /// the book. The particle and dots tween in, and a sequence spreads each tile from its start
    /// position to connector.position at full size while its line fades to 0.8, all over about one
    /// second.
    /// </summary>
    public void enableGroup(int index)
    {
        HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(0, 0f);
        HomeManager.instance.chapterTitle.GetComponent<Text>().text = DataManager.chapterName[index];
        pageNavigation.localScale = Vector3.zero;
        Vector3 targetPos = Vector3.zero;
        GetTargetPosition(index, ref targetPos);

        Vector3 targetParticlePos = Vector3.zero;
        GetParticleTargetPosition(index, ref targetParticlePos);

        HomeManager.instance.particle.DOLocalMove(targetParticlePos, 1f);

        //Reset the position
        transform.localPosition = targetPos;

        // The first call captures the title's resting position, and later calls restore it,
        // undoing any offset left by changeText.
        if (titlePosition != Vector3.zero)
        {
            HomeManager.instance.chapterTitle.localPosition = titlePosition;
        } else
        {
            titlePosition = HomeManager.instance.chapterTitle.localPosition;
        }

        pageNavigation.DOScale(new Vector3(.06f, 0.06f, 0.06f), .7f);

        updatePageNavigation(index);

        Transform group = transform.GetChild(index);
        currentBookSeq = DOTween.Sequence();
        currentBookSeq.AppendInterval(.05f);
        currentBookSeq.AppendInterval(0f);
        foreach (Transform level in group)
        {
            level.GetComponent<LineRenderer>().enabled = true;
            currentBookSeq.Join(level.GetComponent<LineRenderer>().material.DOFade(.8f, .5f));
            LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
            currentBookSeq.Join(level.DOScale(maxBoxSize, 1f));
            currentBookSeq.Join(level.DOLocalMove(connector.position, 1f));
        }

        currentBookSeq.Join(transform.DOLocalMoveY(0, 1));
        currentBookSeq.SetEase(Ease.Linear);

    }

    /// <summary>
    /// Grows the selected dot and shrinks the others by 0.125 per step away, capped after four
    /// steps. Distance 1 gives 0.75, then 0.625, 0.5, 0.375, and 0.25 for every dot further out.
    /// </summary>
    private void updatePageNavigation(int index)
    {
        Transform dot = pageNavigation.GetChild(index);
        dot.DOScale(selectedDotSize, .5f);
        dot.GetChild(0).DOScale(selectedDotChildSize, .5f);

        if (index != 0)
        {
            int differentsIndex = 0;
            for (int i = (index - 1); i >= 0; i--)
            {
                float dotDifferent = differentsIndex * dotDifferents;
                Vector3 newDotSize = dotSize - new Vector3(dotDifferent, dotDifferent, dotDifferent);
                pageNavigation.GetChild(i).DOScale(newDotSize, .5f);
                pageNavigation.GetChild(i).GetChild(0).DOScale(dotChildSize, .5f);
                if (differentsIndex < 4)
                {
                    differentsIndex++;
                }
            }
        }

        if ((index + 1) != transform.childCount)
        {
            int differentsIndex = 0;
            for (int i = (index + 1); i < transform.childCount; i++)
            {
                float dotDifferent = differentsIndex * dotDifferents;
                Vector3 newDotSize = dotSize - new Vector3(dotDifferent, dotDifferent, dotDifferent);
                pageNavigation.GetChild(i).DOScale(newDotSize, .5f);
                pageNavigation.GetChild(i).GetChild(0).DOScale(dotChildSize, .5f);
                if (differentsIndex < 4)
                {
                    differentsIndex++;
                }
            }
        }

        // The tint comes from currentIndex's theme, which OnEndDrag updates before calling this.
        // Dots for books after unlockedBookInt are drawn at half alpha.
        Color activeColor = DataManager.getThemeColor(currentIndex, Constants.theme_game_tile);
        Color normalColor = Color.white;

        //Change Color 
        for (int i = 0; i < pageNavigation.childCount; i++)
        {
            Transform navigationDot = pageNavigation.GetChild(i);
            if (HomeManager.instance.unlockedBookInt < i)
            {
                activeColor.a = .5f;
                normalColor.a = .5f;
            }
            navigationDot.GetComponent<MeshRenderer>().material.color = normalColor;
            navigationDot.GetChild(0).GetComponent<MeshRenderer>().material.color = activeColor;
        }
    }

    /// <summary>
    /// Reverses enableGroup: dots shrink, the particle returns to its base position, and tiles fade
    /// their lines and collapse to their start positions. An index of -1 closes the currently
    /// viewed book, stops motion and resets currentIndex to the book of the current level.
    /// </summary>
    public void disableGroup(int index)
    {
        if(index == -1)
        {
            init = false;
            index = currentIndex;
            currentIndex = HomeManager.instance.currentBookInt;
        }

        Transform group = transform.GetChild(index);
        Sequence zoomOut = DOTween.Sequence();

        pageNavigation.DOScale(Vector3.zero, .7f);
        zoomOut.Join(HomeManager.instance.particle.DOLocalMove(HomeManager.instance.particlePosition, 1f));

        foreach (Transform level in group)
        {
            LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
            zoomOut.Join(connector.line.material.DOFade(0f, .5f));
            zoomOut.Join(level.DOScale(minBoxSize, 1f));
            zoomOut.Join(level.DOLocalMove(connector.startPosition, 1f));
            zoomOut.SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// transition is the centred book's distance from the parent divided by cellSpacing: 0 when
    /// centred and 1 one cell away. The current book collapses as it grows, while a neighbour
    /// within one cell spreads by the inverse. At 0.5 both are at scale 0.175 with line alpha 0.4.
    /// </summary>
    public void moveTheBook()
    {
        Transform currentGroup = transform.GetChild(currentIndex);

        float transition = (Vector3.Distance(transform.parent.position, currentGroup.position) / cellSpacing);
        foreach (Transform level in currentGroup)
        {
            LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
            level.localPosition = Vector3.Lerp(connector.position, connector.startPosition, transition);
            level.localScale = Vector3.Lerp(maxBoxSize, minBoxSize, transition);
            Color lineColor = connector.line.material.color;
            lineColor.a = .8f * (1f - transition);
            connector.line.material.color = lineColor;
        }

        // Dots are scaled by hand only while dragging; after release the tweens from
        // updatePageNavigation control them.
        if (isDragging)
        {
            Transform currentDot = pageNavigation.GetChild(currentIndex);
            currentDot.localScale = Vector3.Lerp(selectedDotSize, dotSize, transition);
            currentDot.GetChild(0).localScale = Vector3.Lerp(selectedDotChildSize, dotChildSize, transition);
        }


        if (leftChild != null && Vector3.Distance(transform.parent.position, leftChild.position) < cellSpacing)
        {
            foreach (Transform level in leftChild)
            {
                LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
                level.transform.localPosition = Vector3.Lerp(connector.position, connector.startPosition, 1f - transition);
                level.transform.localScale = Vector3.Lerp(maxBoxSize, minBoxSize, 1f - transition);
                Color lineColor = connector.line.material.color;
                lineColor.a = .8f * transition;
                connector.line.material.color = lineColor;
            }
            if (isDragging)
            {
                leftDot.localScale = Vector3.Lerp(selectedDotSize, dotSize, 1f - transition);
                leftDot.GetChild(0).localScale = Vector3.Lerp(selectedDotChildSize, dotChildSize, 1f - transition);
            }

        }

        if (rightChild != null && Vector3.Distance(transform.parent.position, rightChild.position) < cellSpacing)
        {
            foreach (Transform level in rightChild)
            {
                LevelSelectionConnector connector = level.GetComponent<LevelSelectionConnector>();
                level.transform.localPosition = Vector3.Lerp(connector.position, connector.startPosition, 1f - transition);
                level.transform.localScale = Vector3.Lerp(maxBoxSize, minBoxSize, 1f - transition);
                Color lineColor = connector.line.material.color;
                lineColor.a = .8f * transition;
                connector.line.material.color = lineColor;
            }

            if (isDragging)
            {
                rightDot.localScale = Vector3.Lerp(selectedDotSize, dotSize, 1f - transition);
                rightDot.GetChild(0).localScale = Vector3.Lerp(selectedDotChildSize, dotChildSize, 1f - transition);
            }
        }
    }

    private void levelClicked(int levelInt)
    {
        // Plays the tap sound and passes the centred book and the tapped level to HomeManager.
        SoundManager.instance.playTapSound();

        HomeManager.instance.levelSelectedAction(currentIndex, levelInt, Vector3.zero);
    }

    /// <summary>
    /// Slides the old title out and a temporary copy with the new name in, 200 units over 0.3
    /// seconds. The previous sequence is killed and both titles are reset first, so rapid swipes
    /// don't stack offsets.
    /// </summary>
    public void changeText(int currIndex, int prevIndex)
    {
        if (titlePosition == Vector3.zero)
            titlePosition = HomeManager.instance.chapterTitle.localPosition;
        titleSeq.Kill();

        HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(0, 0f);
        HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(1, 0f);
        HomeManager.instance.chapterTitle.localPosition = titlePosition;

        titleSeq = DOTween.Sequence();

        HomeManager.instance.chapterTitleTemp.GetComponent<Text>().text = DataManager.chapterName[currIndex];
        // Moving forward starts the copy 200 to the right and moves both left; moving back mirrors
        // this.
        if (currIndex > prevIndex)
        {

            HomeManager.instance.chapterTitleTemp.localPosition = titlePosition + Vector3.right * 200;

            titleSeq.Join(HomeManager.instance.chapterTitle.DOLocalMoveX(HomeManager.instance.chapterTitle.localPosition.x - 200, .3f));
            titleSeq.Join(HomeManager.instance.chapterTitleTemp.DOLocalMoveX(HomeManager.instance.chapterTitleTemp.localPosition.x - 200, .3f));
        }
        else
        {
            HomeManager.instance.chapterTitleTemp.localPosition = titlePosition + Vector3.left * 200;

            titleSeq.Join(HomeManager.instance.chapterTitle.DOLocalMoveX(HomeManager.instance.chapterTitle.localPosition.x + 200, .3f));
            titleSeq.Join(HomeManager.instance.chapterTitleTemp.DOLocalMoveX(HomeManager.instance.chapterTitleTemp.localPosition.x + 200, .3f));

        }
        titleSeq.Join(HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(0, .3f));
        titleSeq.Join(HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(1, .3f));
        // Afterwards the main title takes the new text and the copy's position and becomes
        // visible, and the copy is hidden again.
        titleSeq.AppendCallback(() =>
        {
            HomeManager.instance.chapterTitle.GetComponent<Text>().text = DataManager.chapterName[currIndex];
            HomeManager.instance.chapterTitle.localPosition = HomeManager.instance.chapterTitleTemp.localPosition;
            HomeManager.instance.chapterTitle.GetComponent<Text>().DOFade(1, 0f);
            HomeManager.instance.chapterTitleTemp.GetComponent<Text>().DOFade(0, 0f);
        });
    }
}
