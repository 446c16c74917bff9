/*
 * Runs a 10x10 block-placement puzzle. It handles the static events raised by the main, pause and
 * game-over screens, and it lets the player drag a piece from one of three bottom slots and drop
 * its chips into free grid cells. After each drop it clears full rows and columns, adds to the
 * score, and checks whether any remaining piece still fits. Update drives the drag: OnItemOnDown
 * picks targetItem, DragItem makes it follow the pointer each frame, and on release DetectionDown
 * chooses between PutDown and GoBack. Grid bounds and cell size are read once in init, so
 * GridOfChip depends on Start1010Game having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class LineUpManager : MonoBehaviour
{
    public ParticleSystem destroyParticle;

    /// <summary>
    /// Used for every coordinate conversion. In TryGameOver its localScale.x also converts chip
    /// offsets into world units.
    /// </summary>
    private Canvas cameraCanvas;
    /// <summary>
    /// currentScore is reset to zero for each new game. totalScore is the best score, read from and
    /// written to the "totalScore1010" record.
    /// </summary>
    private int currentScore;
    private int totalScore;

    /// <summary>
    /// targetItem is the piece being dragged, which is the first child of a bottom slot.
    /// targetItemParent keeps that slot so GoBack can return the piece, and Update clears both on
    /// release.
    /// </summary>
    private Transform targetItem;
    private Transform targetItemParent;
    /// <summary>
    /// Outer edges of the whole grid, taken from the corner cells Image00 (top-left) and Image99
    /// (bottom-right). unitX and unitY are the spacing between neighbouring cells.
    /// </summary>
    private float maxY;
    private float minY;
    private float maxX;
    private float minX;
    private float unitY;
    private float unitX;

    private BaseUI mainUI;
    private PauseUI pauseUI;

    /// <summary>
    /// Awake overwrites this, so Instance returns the most recently awakened manager.
    /// </summary>
    private static LineUpManager _instance;
    /// <summary>
    /// Limits init to the first game, because the grid geometry and the stored best score only need
    /// reading once.
    /// </summary>
    private bool needInit = true;

    /// <summary>
    /// Chips cleared by the most recent drop. The list is reused: EliminateDetection empties it
    /// first, and Update then moves the chips under the pop root.
    /// </summary>
    private List<Transform> detectionList = new List<Transform>();

    public LineUpManager()
    {
    }

    public static LineUpManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        // An object named "UICanvasCamera" with a Canvas must exist in the scene when Awake runs,
        // or this line throws.
        cameraCanvas = GameObject.Find("UICanvasCamera").GetComponent<Canvas>();

        #region 主游戏界面
        // These are static events, so OnDestroy takes this object's handlers off them again.
        MainGameUI.itemOnDown += OnItemOnDown;
        MainGameUI.createItems += CreateBottomItems;
        MainGameUI.timeOutBtnOnclick += TimeOutBtnOnclick;
        #endregion

        #region 暂停界面
        PauseUI.goOnBtnOnclick += GoOnBtnOnclick;
        PauseUI.rePlayBtnOnlick += RePlayBtnOnclick;
        PauseUI.exitBtnOnclick += ExitBtnOnclick;
        PauseUI.soundBtnOnclick += SoundBtnOnclick;
        #endregion

        #region 结束界面
        GameOverUI.playBtnOnclick += GoPlayBtnOnclick;
        GameOverUI.soundBtnOnclick += GoSoundBtnOnclick;
        GameOverUI.backBtnOnclick += GoBackBtnOnclick;
        GameOverUI.rankBtnOnclick += GoRankBtnOnclick;
        GameOverUI.rateBtnOnclick += GoRateBtnOnclick;
        GameOverUI.onActive += GoOnActive;
        #endregion
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        MainGameUI.itemOnDown -= OnItemOnDown;
        MainGameUI.createItems -= CreateBottomItems;
        MainGameUI.timeOutBtnOnclick -= TimeOutBtnOnclick;
        PauseUI.goOnBtnOnclick -= GoOnBtnOnclick;
        PauseUI.rePlayBtnOnlick -= RePlayBtnOnclick;
        PauseUI.exitBtnOnclick -= ExitBtnOnclick;
        PauseUI.soundBtnOnclick -= SoundBtnOnclick;
        GameOverUI.playBtnOnclick -= GoPlayBtnOnclick;
        GameOverUI.soundBtnOnclick -= GoSoundBtnOnclick;
        GameOverUI.backBtnOnclick -= GoBackBtnOnclick;
        GameOverUI.rankBtnOnclick -= GoRankBtnOnclick;
        GameOverUI.rateBtnOnclick -= GoRateBtnOnclick;
        GameOverUI.onActive -= GoOnActive;
    }

    public void OnStartGame()
    {
        // Invoke looks the method up by its string name, so renaming Start1010Game would quietly
        // stop the game from starting.
        Invoke("Start1010Game", 0.6f);
    }

    //进入一零消游戏界面
    private void Start1010Game()
    {
        UIManager.Show("MainGameUI");
        currentScore = 0;
        if (needInit)
        {
            init();
            needInit = false;
        }
    }

    private void init()
    {
        totalScore = XFramework.XSingleton<RecordMgr>.Instance.ReadIntConfig("totalScore1010", 0);

        //可落下区域的边界获取
        maxY = MainGameUI.chipGridsDic["Image00"].localPosition.y + MainGameUI.chipGridsDic["Image00"].GetComponent<RectTransform>().sizeDelta.y / 2;
        minY = MainGameUI.chipGridsDic["Image99"].localPosition.y - MainGameUI.chipGridsDic["Image99"].GetComponent<RectTransform>().sizeDelta.y / 2;
        maxX = MainGameUI.chipGridsDic["Image99"].localPosition.x + MainGameUI.chipGridsDic["Image99"].GetComponent<RectTransform>().sizeDelta.x / 2;
        minX = MainGameUI.chipGridsDic["Image00"].localPosition.x - MainGameUI.chipGridsDic["Image00"].GetComponent<RectTransform>().sizeDelta.x / 2;
        //每个格子的长宽的获取
        unitY = MainGameUI.chipGridsDic["Image00"].localPosition.y - MainGameUI.chipGridsDic["Image10"].localPosition.y;
        unitX = MainGameUI.chipGridsDic["Image01"].localPosition.x - MainGameUI.chipGridsDic["Image00"].localPosition.x;
        //得到主界面
        mainUI = UIManager.allUIDatas["MainGameUI"];
    }

    void Update()
    {
        if (targetItem != null)
        {
            DragItem();
            if (Input.GetMouseButtonUp(0))
            {
                // Once released, the piece is placed only if every chip fits; otherwise it goes
                // back to its slot.
                if (DetectionDown(targetItem))
                {
                    PutDown();

                    // The dragged piece already sits under the pop root, so its slot counts as
                    // empty here. TryCreateItems therefore refills the slots once all three pieces
                    // have been used.
                    TryCreateItems();
                    EliminateDetection();
                    // Moving cleared chips out of their cells frees those cells at once, before
                    // their explosion tweens finish. This is why the game-over check 0.1 s later
                    // sees them as empty.
                    for (int i = 0; i < detectionList.Count; i++)
                    {
                        detectionList[i].SetParent(UIManager.GetPopRoot);
                    }
                    StartCoroutine(TryGameOverWaitTime(0.1f));
                }
                else
                {
                    GoBack();
                }
                targetItemParent = null;
                targetItem = null;
            }
        }
        // Escape works only while the main screen is active. It opens the pause screen when the
        // game is not paused, and hides the pause screen when it is paused and showing.
        if (Input.GetKeyDown(KeyCode.Escape) && mainUI != null && mainUI.isActive())
        {
            if (pauseUI == null || !pauseUI.isPause)
            {
                TimeOutBtnOnclick();
            }
            else if (pauseUI != null && pauseUI.isActive() && pauseUI.isPause)
            {
                pauseUI.Hide();
            }
        }
    }

    #region 方块掉落
    /// <summary>
    /// 落下方块
    /// </summary>
    private void PutDown()
    {
        // The chips are copied first because PutDownInGrid reparents each one, which shifts
        // targetItem's child indexes. Looping over targetItem directly would skip every other
        // chip.
        List<Transform> ChildList = new List<Transform>();
        for (int i = 0; i < targetItem.childCount; i++)
        {
            ChildList.Add(targetItem.GetChild(i));
        }
        for (int i = 0; i < ChildList.Count; i++)
        {
            PutDownInGrid(ChildList[i], GridOfChip(ChildList[i]));
        }
        // This also destroys the dragged piece's now-empty root, which DragItem put here. Destroy
        // is deferred to the end of the frame, so targetItem can still be read later in the same
        // Update.
        for (int i = 0; i < UIManager.GetPopRoot.childCount; i++)
        {
            GameObject.Destroy(UIManager.GetPopRoot.GetChild(i).gameObject);
        }
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.Play1010Down();
    }

    /// <summary>
    /// 放到格子中
    /// </summary>
    /// <param name="chip"></param>
    private void PutDownInGrid(Transform chip, Transform grid)
    {
        // A chip that is off the grid stays where it is. Update only calls PutDown after
        // DetectionDown has confirmed every chip has a cell.
        if (grid == null)
        {
            return;
        }
        chip.SetParent(grid);
        // Resets the chip to full size in the centre of its cell, undoing the 0.9 scale it had
        // while being dragged.
        chip.localScale = Vector3.one;
        chip.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 检测是否可以落下
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private bool DetectionDown(Transform item)
    {
        // A single chip that is off the grid or over an occupied cell rejects the whole piece. A
        // piece with no children counts as placeable.
        for (int i = 0; i < item.childCount; i++)
        {
            if (!ChipCanDown(GridOfChip(item.GetChild(i))))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 根据chip的位置获得所在的格子
    /// </summary>
    /// <param name="chip"></param>
    /// <returns></returns>
    private Transform GridOfChip(Transform chip)
    {
        Vector2 chipPoint = WorldToUIPoint(chip.transform);
        if (chipPoint.y > maxY || chipPoint.x > maxX || chipPoint.x < minX || chipPoint.y < minY)
        {
            return null;
        }
        // Truncates to a cell index. With maxY=495 and unitY=90, a chip at y=300 gives
        // (495-300)/90 = 2.16, which is row 2. Keys are built by joining row and column digits, so
        // only indexes 0–9 match a cell.
        int indexY = (int)((maxY - chipPoint.y) / unitY);
        int indexX = (int)((chipPoint.x - minX) / unitX);
        Transform grid;
        if (MainGameUI.chipGridsDic.TryGetValue("Image" + indexY + indexX, out grid))
        {
            return grid;
        }
        else
        {
            Debug.LogError("chipGridsDic not have this key = Image" + indexY + indexX);
            return null;
        }
    }
    /// <summary>
    /// 判断格子是否可以放置
    /// </summary>
    /// <param name="grid"></param>
    /// <returns></returns>
    private bool ChipCanDown(Transform grid)
    {
        if (grid == null)
        {
            return false;
        }
        // A cell is free only when it exists and has no child chip.
        if (grid.childCount > 0)
        {
            return false;
        }
        return true;
    }
    #endregion
    private void DragItem()
    {
        Vector2 point;
        // Looks up "NormalRoot" by name on every drag frame and converts the mouse position into
        // its local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GameObject.Find("NormalRoot").transform as RectTransform, Input.mousePosition, cameraCanvas.worldCamera, out point);
        // The original slot is recorded only on the first drag frame. On later frames the parent
        // is already the pop root.
        if (targetItemParent == null)
        {
            targetItemParent = targetItem.parent;

        }

        // Moving the piece under the pop root detaches it from its slot while it follows the
        // pointer.
        targetItem.SetParent(UIManager.GetPopRoot);
        RectTransform rt = targetItem as RectTransform;

        rt.anchoredPosition = point;
        // Keeps the piece 120 units above the pointer.
        rt.anchoredPosition = new Vector2(point.x, point.y + 120);
    }

    private void GoBack()
    {
        // Nothing was moved if no drag frame ran.
        if (targetItemParent == null)
        {
            return;
        }
        targetItem.SetParent(targetItemParent);
        targetItem.localPosition = Vector3.zero;
        // The chips tween back to scale 1 and the piece root goes back to the 0.6 preview scale
        // used by CreateBottomItems.
        ChangeChipScale(targetItem, 1f, 0.1f);
        targetItem.localScale = new Vector3(0.6f, 0.6f, 1f);
    }

    /// <summary>
    /// 选择方块
    /// </summary>
    /// <param name="go"></param>
    private void OnItemOnDown(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // Ignores a press on a slot whose piece has already been used.
        if (go.transform.childCount == 0)
        {
            return;
        }
        targetItem = go.transform.GetChild(0);
        // The root is set to full size so the piece matches the grid while dragged, and its chips
        // shrink slightly to 0.9.
        targetItem.localScale = new Vector3(1f, 1f, 1f);
        ChangeChipScale(targetItem, 0.9f, 0.1f);
    }

    private void ChangeChipScale(Transform tran, float scale, float time = 0.10f)
    {
        for (int i = 0; i < tran.childCount; i++)
        {
            // DOTween scale tweens; z stays at 1.
            tran.GetChild(i).DOScale(new Vector3(scale, scale, 1), time);
        }
    }

    #region 消除检测
    /// <summary>
    /// 消除类似效果
    /// </summary>
    private void EliminateDetection()
    {
        detectionList.Clear();
        //检测行
        for (int i = 0; i < 10; i++)
        {
            // A row counts as full only if all ten of its cells hold a chip.
            bool isEliminate = true;
            for (int j = 0; j < 10; j++)
            {
                if (MainGameUI.chipGridsDic["Image" + i + j].childCount == 0)
                {
                    isEliminate = false;
                }
            }
            if (isEliminate)
            {
                for (int j = 0; j < 10; j++)
                {
                    // Every cell in a full row has a child, so GetChild(0) cannot fail here.
                    detectionList.Add(MainGameUI.chipGridsDic["Image" + i + j].GetChild(0).transform);
                }
            }
        }

        //检测列
        for (int i = 0; i < 10; i++)
        {
            bool isEliminate = true;
            for (int j = 0; j < 10; j++)
            {
                if (MainGameUI.chipGridsDic["Image" + j + i].childCount == 0)
                {
                    isEliminate = false;
                }
            }
            if (isEliminate)
            {
                for (int j = 0; j < 10; j++)
                {
                    // A cell where a full row and a full column cross is listed once.
                    Transform chip = MainGameUI.chipGridsDic["Image" + j + i].GetChild(0);
                    if (!detectionList.Contains(chip))
                        detectionList.Add(chip);
                }
            }
        }

        if (detectionList.Count > 0)
        {
            DealwithDetection(detectionList);
            int addScore = 10;
            // Scores by list entries: one line (10) gives 10, two (19 or 20) give 30, three (28 to
            // 30) give 50, four (36 to 40) give 80, and five or more give 120.
            if (detectionList.Count > 40)
            {
                addScore = 120;
            }
            else if (detectionList.Count > 30)
            {
                addScore = 80;
            }
            else if (detectionList.Count > 20)
            {
                addScore = 50;
            }
            else if (detectionList.Count > 10)
            {
                addScore = 30;
            }
            // Score changes only when something was cleared; a drop that clears nothing scores
            // nothing.
            UpdateScore(addScore);
        }
    }

    /// <summary>
    /// 爆炸效果
    /// </summary>
    /// <param name="detList"></param>
    private void DealwithDetection(List<Transform> detList)
    {
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.Play1010Detection();
        Vector3 lastPos = targetItem.localPosition;
        // Orders chips by the distance from their cell to the dragged piece's local position,
        // nearest first. Each chip then starts 0.02 s after the previous one, so with 20 chips the
        // last starts at 0.38 s.
        detList.Sort(delegate (Transform x, Transform y)
        {
            if (Vector2.Distance(x.parent.localPosition, lastPos) >= Vector2.Distance(y.parent.localPosition, lastPos))
            {
                return 1;
            }
            return -1;
        });

        for (int i = 0; i < detList.Count; i++)
        {
            StartCoroutine(DetectionShow(detList[i], destroyParticle, 0.02f * i));
        }
    }

    private IEnumerator DetectionShow(Transform chip, ParticleSystem partrcle, float waitTime)
    {
        // Position and colour are captured before the wait so the particle appears where the chip
        // was and takes its colour.
        Vector3 chipPosition = chip.position;
        Color chipColor = chip.GetComponent<Image>().color;
        yield return new WaitForSeconds(waitTime);
        // The chip shrinks to half size over 0.1 s. Only when that tween completes is the particle
        // spawned and the chip destroyed.
        chip.DOScale(0.5f, 0.1f).onComplete = () =>
         {
             //创建爆炸效果
             ParticleSystem go = Instantiate(partrcle);
             ParticleSystem.MainModule pm = go.main;
             pm.startColor = chipColor;
             go.transform.position = chipPosition;
             //销毁方块
             Destroy(chip.gameObject);
         };
    }

    public IEnumerator AddParticleForChip(Transform chip, ParticleSystem partrcle)
    {
        //创建爆炸效果
        float waitTime = UnityEngine.Random.Range(0, 0.5f);
        Vector3 chipPosition = chip.position;
        Color chipColor = chip.GetComponent<Image>().color;
        yield return new WaitForSeconds(waitTime);
        ParticleSystem go = Instantiate(partrcle);
        ParticleSystem.MainModule pm = go.main;
        pm.startColor = chipColor;
        go.transform.position = chipPosition;
    }
    #endregion

    #region 创建下面可挑选

    /// <summary>
    /// 检测是否需要生成三个方块
    /// </summary>
    public void TryCreateItems()
    {
        // Refills only when all three slots are empty.
        bool allEmpty = true;
        for (int i = 0; i < 3; i++)
        {
            if (MainGameUI.RaycastImages[i].transform.childCount != 0)
            {
                allEmpty = false;
            }
        }

        if (allEmpty)
        {
            CreateBottomItems();
        }
    }

    /// <summary>
    /// 生产新的下部选择块
    /// </summary>
    public void CreateBottomItems()
    {
        for (int i = 0; i < 3; i++)
        {
            //删除之前3个区域可能存在的物体
            for (int j = 0; j < MainGameUI.RaycastImages[i].transform.childCount; j++)
            {
                Destroy(MainGameUI.RaycastImages[i].transform.GetChild(j).gameObject);
            }
        }
        //生成新的3个物体
        for (int i = 0; i < 3; i++)
        {
            //从地形数据中拆一个地形名字
            string[] arry = GameData.GetDifficultyByScore(currentScore);
            int temp = UnityEngine.Random.Range(0, arry.Length);
            GameObject go = UIManager.InstantiatePrefab(arry[temp]);
            //往对应的生成位置生成物体 并把它的生成缩放调整为0.6
            go.transform.SetParent(MainGameUI.RaycastImages[i].transform);
            go.transform.localPosition = Vector3.zero;
            // Pieces wait at 0.6 preview scale, and their chips grow from 0.1 to 1 over 0.4 s.
            go.transform.localScale = new Vector3(0.6f, 0.6f, 1);

            //把chip物体从0.1放大到1
            for (int j = 0; j < go.transform.childCount; j++)
            {
                go.transform.GetChild(j).localScale = new Vector3(0.1f, 0.1f, 1);
                go.transform.GetChild(j).DOScale(new Vector3(1, 1, 1), 0.4f);
            }
        }
    }
    #endregion

    #region 计时器归零后
    public void TimeOutBtnOnclick()
    {
        UIManager.Show("PauseUI");
        // Keeps the pause screen so Update can tell whether Escape should pause or resume.
        pauseUI = UIManager.allUIDatas["PauseUI"] as PauseUI;
    }

    private IEnumerator TryGameOverWaitTime(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // TryGameOver returns true when some move still exists; false starts the no-moves
        // sequence.
        if (!TryGameOver())
        {
            showNoMoreMovesImage();
        }
    }

    /// <summary>
    /// 尝试失败
    /// </summary>
    /// <returns></returns>
    private bool TryGameOver()
    {
        List<Transform> topItems = new List<Transform>();
        for (int i = 0; i < MainGameUI.RaycastImages.Count; i++)
        {
            for (int j = 0; j < MainGameUI.RaycastImages[i].transform.childCount; j++)
            {
                topItems.Add(MainGameUI.RaycastImages[i].transform.GetChild(j));
            }
        }
        for (int i = 0; i < topItems.Count; i++)
        {
            Vector3 lastPos = topItems[i].position;
            Vector3 lastScale = topItems[i].localScale;
            // Trial positions are tested at full scale so chip spacing matches the grid.
            topItems[i].localScale = Vector3.one;

            for (int j = 0; j < 10; j++)
            {
                for (int k = 0; k < 10; k++)
                {
                    // Places the piece so its child "Image0" lies on cell (j, k). Every piece
                    // therefore needs a child with that name.
                    topItems[i].position = MainGameUI.chipGridsDic["Image" + j + k].position - topItems[i].Find("Image0").localPosition * cameraCanvas.transform.localScale.x;
                    // Tries up to 100 positions per piece. The first fit restores the piece's
                    // position and scale and reports that a move exists.
                    if (DetectionDown(topItems[i]))
                    {
                        topItems[i].position = lastPos;
                        topItems[i].localScale = lastScale;
                        return true;
                    }
                }
            }
            // Restores the piece before trying the next one.
            topItems[i].position = lastPos;
            topItems[i].localScale = lastScale;
        }
        return false;
    }
    #endregion

    #region 得分
    private void UpdateScore(int addScore)
    {
        currentScore += addScore;
        // The best score is saved as soon as it is beaten, not at game over.
        if (currentScore > totalScore)
        {
            totalScore = currentScore;
            XFramework.XSingleton<RecordMgr>.Instance.WriteIntConfig("totalScore1010", totalScore);
        }

        //MainGameUI
        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mainUI = baseui as MainGameUI;
            mainUI.UpdateScore(currentScore, totalScore);
        }
    }
    #endregion

    /// <summary>
    /// 世界坐标转UI
    /// </summary>
    /// <param name="worldGo"></param>
    /// <returns></returns>
    public Vector2 WorldToUIPoint(Transform worldGo)
    {
        Vector2 point;
        // Converts world to screen space through the canvas camera, then from screen to a point
        // local to the canvas rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(cameraCanvas.transform as RectTransform, cameraCanvas.worldCamera.WorldToScreenPoint(worldGo.transform.position), cameraCanvas.worldCamera, out point);
        return point;
    }
    private void showNoMoreMovesImage()
    {
        XFramework.XMonoSingleton<SpeakerMgr>.Instance.Play1010Lose();
        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mui = baseui as MainGameUI;
            // Starts the banner at y=800, slides it to 160 with OutBack over 0.5 s, then runs a 1
            // s scale tween. After that the banner is hidden and GameOverUI is shown.
            mui.noMoreMovesImage.localPosition = new Vector3(mui.noMoreMovesImage.localPosition.x, 800, mui.noMoreMovesImage.localPosition.z);
            mui.noMoreMovesImage.gameObject.SetActive(true);
            mui.noMoreMovesImage.DOLocalMoveY(160, 0.5f).SetEase(Ease.OutBack).onComplete = () =>
             {
                 mui.noMoreMovesImage.DOScale(1, 1f).SetEase(Ease.OutBack).onComplete = () =>
                  {
                      mui.noMoreMovesImage.gameObject.SetActive(false);
                      UIManager.Show("GameOverUI");
                  };
             };
        }

    }

    #region 暂停界面相关
    private void GoOnBtnOnclick()
    {
        UIManager.Hide("PauseUI");
    }
    private void RePlayBtnOnclick()
    {
        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mui = baseui as MainGameUI;
            // Replaying resets the board and the current score but keeps the best score.
            mui.Init();
        }
        currentScore = 0;
        UIManager.Hide("PauseUI");
    }

    private void ExitBtnOnclick()
    {
        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mui = baseui as MainGameUI;
            mui.DestroyTopChild();
        }

        // Unity's overloaded == reports a destroyed component as null; OnDestroy takes this
        // handler off the static event.
        if (this == null)
        {
            return;
        }
        // Waits 0.5 s before hiding the main screen and popping the mode layer.
        StartCoroutine(OnExitBtnOnclick());
    }
    private IEnumerator OnExitBtnOnclick()
    {
        yield return new WaitForSeconds(0.5f);
        UIManager.Hide("MainGameUI");
        XFramework.XMonoSingleton<LayerMgr>.Instance.PopLayer(LayerType.ModeLayer);
    }
    private void SoundBtnOnclick()
    {

    }
    #endregion

    #region 结束界面相关
    /// <summary>
    /// Runs when the game-over screen appears: it clears the top pieces and shows the current and
    /// best scores.
    /// </summary>
    private void GoOnActive()
    {
        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mui = baseui as MainGameUI;
            mui.DestroyTopChild();
        }

        BaseUI baseui2;
        if (UIManager.allUIDatas.TryGetValue("GameOverUI", out baseui2))
        {
            GameOverUI gui = baseui2 as GameOverUI;
            gui.Refresh(currentScore, totalScore);
        }
    }

    /// <summary>
    /// Same reset as replaying from the pause screen, after the game-over screen closes.
    /// </summary>
    private void GoPlayBtnOnclick()
    {
        UIManager.Hide("GameOverUI");

        BaseUI baseui;
        if (UIManager.allUIDatas.TryGetValue("MainGameUI", out baseui))
        {
            MainGameUI mui = baseui as MainGameUI;
            mui.Init();
        }
        currentScore = 0;
    }

    private void GoSoundBtnOnclick()
    {

    }

    private void GoBackBtnOnclick()
    {
        // Leaves immediately, without the delay or the DestroyTopChild call that ExitBtnOnclick
        // uses.
        UIManager.Hide("MainGameUI");
        XFramework.XMonoSingleton<LayerMgr>.Instance.PopLayer(LayerType.ModeLayer);
    }

    private void GoRankBtnOnclick()
    {
        Application.OpenURL(OverLayer.RankUrl);
    }

    private void GoRateBtnOnclick()
    {

    }
    #endregion

    /// <summary>
    /// Nested in LineUpManager, so other code names them LineUpManager.FunWithGameObject and
    /// LineUpManager.FunWithNoPara.
    /// </summary>
    public delegate void FunWithGameObject(GameObject go);
    public delegate void FunWithNoPara();
}
