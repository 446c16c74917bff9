/*
 * Runs the main game screen. Awake caches the score texts, grids and canvases. It also fills the
 * static chipGridsDic with each TopGrid child by name and the static RaycastImages with three
 * bottom touch images. Presses on those images and on the time-out button go to static delegates
 * that other code assigns. Active resets the score display, asks the createItems delegate for the
 * bottom items, clears the top chips with a particle each, hides UICanvas and plays the enter
 * animation. Hide plays the exit animation and, half a second later, finishes the base hide and
 * shows UICanvas again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class MainGameUI : BaseUI
{
    
    /// <summary>
    /// Static and rebuilt in each Awake, so all instances share one set and the latest Awake wins;
    /// keys are TopGrid child names.
    /// </summary>
    public static Dictionary<string, Transform> chipGridsDic = new Dictionary<string, Transform>();
    public static List<Image> RaycastImages = new List<Image>();

    private Text currentScore;
    private Text totalScore;
    private Transform bottomGrid;
    private Transform topGrid;
    private Button timeOutBtn;
    private Animator animator;
    private Canvas cameraCanvas, uiCanvas;
    public Transform noMoreMovesImage;
    public static LineUpManager.FunWithGameObject itemOnDown;
    public static LineUpManager.FunWithNoPara createItems, timeOutBtnOnclick;

    public override void Awake()
    {
        // Returning here when isAwaked is set keeps listeners from being added twice and the
        // static collections from being rebuilt.
        if (isAwaked)
        {
            return;
        }
        base.Awake();
        RaycastImages = new List<Image>();
        chipGridsDic = new Dictionary<string, Transform>();

        cameraCanvas = GameObject.Find("UICanvasCamera").GetComponent<Canvas>();
        uiCanvas = GameObject.Find("UICanvas").GetComponent<Canvas>();

        animator = transform.GetComponent<Animator>();
        currentScore = transform.Find("CurrentScore").GetComponent<Text>();
        totalScore = transform.Find("TotalScore").GetComponent<Text>();

        bottomGrid = transform.Find("BottomGrid");
        topGrid = transform.Find("TopGrid");

        timeOutBtn = transform.Find("TimeOutBtn").GetComponent<Button>();
        timeOutBtn.onClick.AddListener(TimeOutBtnOnclick);
        noMoreMovesImage = transform.Find("NoMoreMoves");

        for (int i = 0; i < topGrid.childCount; i++)
        {
            chipGridsDic[topGrid.GetChild(i).name] = topGrid.GetChild(i);
        }
        // Exactly three images are expected under BottomGrid, named RaycastImage0 to
        // RaycastImage2; if one is missing, Find returns null and GetComponent throws.
        for (int i = 0; i < 3; i++)
        {
            Image _img = bottomGrid.Find("RaycastImage" + i).GetComponent<Image>();
            RaycastImages.Add(_img);
            EventTriggerListener.Get(_img.gameObject).onDown = RaycastImageOnDown;
        }
        Renderer[] all = transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in all)
        {
            Debug.Log("render = " + render.sortingOrder);
        }
    }

    public void Init()
    {
        currentScore.text = "0";

        // Passes 0 as the fallback for the saved total under key totalScore1010.
        totalScore.text = RecordMgr.Instance.ReadIntConfig("totalScore1010", 0).ToString();

        CreateBottomItems();
        // 清空顶部的方块粒子.
        DestroyTopChild();

    }

    // 删除top中的所有子节点
    public void DestroyTopChild()
    {
        // Keys are copied first, so the loop does not enumerate the dictionary directly.
        List<string> keys = new List<string>(chipGridsDic.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            Transform parentT;
            if (chipGridsDic.TryGetValue(keys[i], out parentT))
            {
                // Destroy is deferred to the end of the frame, so childCount does not shrink
                // inside this loop and each index j still reaches its own child.
                for (int j = 0; j < parentT.childCount; j++)
                {
                    // The particle coroutine runs on TimeManager's instance, so it does not stop
                    // when this UI is deactivated.
                    TimeManager.Instance.StartCoroutine(LineUpManager.Instance.AddParticleForChip(parentT.GetChild(j), LineUpManager.Instance.destroyParticle));

                    Destroy(parentT.GetChild(j).gameObject);
                }
            }

        }

    }

    /// <summary>
    /// The parameters shadow the Text fields, which is why the fields need this.
    /// </summary>
    public void UpdateScore(int currentScore, int totalScore)
    {
        this.currentScore.text = currentScore.ToString();

        this.totalScore.text = totalScore.ToString();
    }

    public override void Refresh(object data)
    {
        base.Refresh(data);
    }

    // 创建底部互动条的Items
    public void CreateBottomItems()
    {
        // Nothing happens when no handler has been assigned.
        if (createItems != null)
        {
            createItems();
        }
    }

    public void RaycastImageOnDown(GameObject go)
    {
        if (itemOnDown != null)
        {
            itemOnDown(go);
        }
    }

    private void TimeOutBtnOnclick()
    {
        SpeakerMgr.Instance.PlayEffectBtn();
        if (timeOutBtnOnclick != null)
        {
            timeOutBtnOnclick();
        }
    }

    public override void Active()
    {
        base.Active();
        Init();
        // UICanvas stays hidden while this screen shows; OnHide turns it back on.
        uiCanvas.gameObject.SetActive(false);
        animator.SetInteger("aimStatus", 0);
    }
    public override void Hide()
    {
        animator.SetInteger("aimStatus", 1);
        TimeManager.Instance.StartCoroutine(OnHide());
    }
    IEnumerator OnHide()
    {
        // WaitForSeconds uses scaled time, so this wait only ends while Time.timeScale is above 0.
        yield return new WaitForSeconds(0.5f);
        base.Hide();
        uiCanvas.gameObject.SetActive(true);
    }
}
