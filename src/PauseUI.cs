/*
 * Runs the pause menu. Awake wires four buttons, each found as a btnResource child of its holder,
 * to handlers that play the click sound and call static delegates set elsewhere. Active shows the
 * menu once per pause, plays the enter animation, sets the sound icon and freezes time with
 * Time.timeScale 0. The isPause flag blocks another Active until a hide finishes. Hide and the
 * exit button set timeScale back to 1 before starting their half-second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class PauseUI : BaseUI
{
    private Button goOnBtn;
    private Button rePlayBtn;
    private Button exitBtn;
    private Button soundBtn;
    private Animator animator;

    public static LineUpManager.FunWithNoPara goOnBtnOnclick;
    public static LineUpManager.FunWithNoPara rePlayBtnOnlick;
    public static LineUpManager.FunWithNoPara exitBtnOnclick;
    public static LineUpManager.FunWithNoPara soundBtnOnclick;

    public bool isPause;

    public override void Awake()
    {
        if (isAwaked)
        {
            return;
        }
        base.Awake();

        goOnBtn = transform.Find("btnResume").Find("btnResource").GetComponent<Button>();
        goOnBtn.onClick.AddListener(GoOnBtnOnclick);

        rePlayBtn = transform.Find("btnReply").Find("btnResource").GetComponent<Button>();
        rePlayBtn.onClick.AddListener(RePlayBtnOnclick);

        exitBtn = transform.Find("btnMenu").Find("btnResource").GetComponent<Button>();
        exitBtn.onClick.AddListener(ExitBtnOnclick);

        soundBtn = transform.Find("btnSound").Find("btnResource").GetComponent<Button>();
        soundBtn.onClick.AddListener(SoundBtnOnlick);

        animator = transform.GetComponent<Animator>();
    }


    public void init()
    {
        // The icon follows the current effect setting; both sprites come from the
        // AnimationEventReceive on this same GameObject.
        if (SpeakerMgr.Instance.IsEffectOpen)
            soundBtn.GetComponent<Image>().overrideSprite = transform.GetComponent<AnimationEventReceive>().soundOnSprite;
        else
            soundBtn.GetComponent<Image>().overrideSprite = transform.GetComponent<AnimationEventReceive>().soundOffSprite;
    }


    public override void Active()
    {
        // A second Active while paused, or while the exit animation is still running, is ignored.
        if (isPause)
        {
            return;
        }
        isPause = true;
        base.Active();
        animator.SetInteger("aimStatus", 0);
        init();
        Time.timeScale = 0;
    }

    IEnumerator ShowInterLater()
    {
        yield return new WaitForSecondsRealtime(0.5f);
    }
    public override void Hide()
    {
        // timeScale must be 1 before OnHide starts, because its WaitForSeconds counts scaled time
        // and would never end at 0.
        Time.timeScale = 1;
        animator.SetInteger("aimStatus", 1);
        TimeManager.Instance.StartCoroutine(OnHide());
    }

    IEnumerator OnHide()
    {
        yield return new WaitForSeconds(0.5f);
        // isPause is cleared only after the delay, so the menu cannot reopen mid-animation.
        isPause = false;
        base.Hide();
    }

    private void GoOnBtnOnclick()
    {
        SpeakerMgr.Instance.PlayEffectBtn();
        if (goOnBtnOnclick != null)
        {
            goOnBtnOnclick();
        }
    }

    private void RePlayBtnOnclick()
    {
        SpeakerMgr.Instance.PlayEffectBtn();
        if (rePlayBtnOnlick != null)
        {
            rePlayBtnOnlick();
        }
    }


    private void ExitBtnOnclick()
    {
        // For the same reason, timeScale is restored before OnExit waits in scaled time.
        Time.timeScale = 1;
        SpeakerMgr.Instance.PlayEffectBtn();
        // 开启退出动画
        animator.SetInteger("aimStatus", 1);
        TimeManager.Instance.StartCoroutine(OnExit());

    }

    IEnumerator OnExit()
    {
        yield return new WaitForSeconds(0.5f);
        // The exit delegate runs after the close animation, and only then are the flag and the
        // base hide reset.
        if (exitBtnOnclick != null)
        {
            exitBtnOnclick();
        }
        isPause = false;
        base.Hide();
    }

    private void SoundBtnOnlick()
    {
        // The old state is read before toggling. When sound is turned on, the click plays after
        // enabling so it can be heard; turning it off plays none.
        bool effectIsOpen = SpeakerMgr.Instance.IsEffectOpen;
        SpeakerMgr.Instance.IsEffectOpen = !effectIsOpen;
        if (!effectIsOpen)
        {
            SpeakerMgr.Instance.PlayEffectBtn();
            soundBtn.GetComponent<Image>().overrideSprite = transform.GetComponent<AnimationEventReceive>().soundOnSprite;
        }
        else
        {
            soundBtn.GetComponent<Image>().overrideSprite = transform.GetComponent<AnimationEventReceive>().soundOffSprite;
        }
        // Called after the state and the icon are updated, so handlers see the new setting.
        if (soundBtnOnclick != null)
        {
            soundBtnOnclick();
        }
    }

}
