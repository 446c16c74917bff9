/*
 * Wires its buttons once in Awake to static hooks that every instance shares. Each press first
 * plays the button effect through OnClick, and a hook left null is skipped. Back also hides the
 * panel after its hook runs, and sound flips the stored effect setting.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

/// <summary>
/// Game-over panel of the 1010 game. Shows the score and the best, and forwards each button to a static
/// hook, as PauseUI does.
/// </summary>
public class GameOverUI : BaseUI
{
    private Text currentScore;
    private Text bestScore;
    private Button soundBtn;

    public static LineUpManager.FunWithNoPara playBtnOnclick;
    public static LineUpManager.FunWithNoPara soundBtnOnclick;
    public static LineUpManager.FunWithNoPara backBtnOnclick;
    public static LineUpManager.FunWithNoPara rankBtnOnclick;
    public static LineUpManager.FunWithNoPara rateBtnOnclick;
    public static LineUpManager.FunWithNoPara onActive;

    public override void Awake()
    {
        // The guard keeps a second Awake call from looking up the texts again and adding every
        // listener twice.
        if (isAwaked)
        {
            return;
        }
        base.Awake();

        currentScore = transform.Find("CurrentScore").GetComponent<Text>();
        bestScore = transform.Find("BestScore").GetComponent<Text>();

        // These lambdas read the static hook when the button is pressed, not when Awake runs, so a
        // hook set after Awake still runs.
        FindButton("btnPlay").onClick.AddListener(() => OnClick(playBtnOnclick));
        FindButton("btnBack").onClick.AddListener(BackBtnOnclick);
        FindButton("btnRank").onClick.AddListener(() => OnClick(rankBtnOnclick));
        FindButton("btnRate").onClick.AddListener(() => OnClick(rateBtnOnclick));
        soundBtn = FindButton("btnSound");
        soundBtn.onClick.AddListener(SoundBtnOnclick);
    }

    Button FindButton(string holder)
    {
        return transform.Find(holder).Find("btnResource").GetComponent<Button>();
    }

    public override void Active()
    {
        base.Active();
        // The sound sprite is redrawn from the stored effect setting every time the panel is
        // shown, before the onActive hook runs.
        ShowSound(SpeakerMgr.Instance.IsEffectOpen);
        if (onActive != null)
        {
            onActive();
        }
    }

    public void Refresh(int current, int best)
    {
        currentScore.text = current.ToString();
        bestScore.text = best.ToString();
    }

    void ShowSound(bool effectIsOpen)
    {
        AnimationEventReceive sprites = transform.GetComponent<AnimationEventReceive>();
        soundBtn.GetComponent<Image>().overrideSprite = effectIsOpen ? sprites.soundOnSprite : sprites.soundOffSprite;
    }

    private void OnClick(LineUpManager.FunWithNoPara hook)
    {
        SpeakerMgr.Instance.PlayEffectBtn();
        if (hook != null)
        {
            hook();
        }
    }

    private void BackBtnOnclick()
    {
        // The panel goes with the game screen it leaves.
        OnClick(backBtnOnclick);
        Hide();
    }

    private void SoundBtnOnclick()
    {
        // The new setting is stored and drawn before OnClick, so the button effect and
        // soundBtnOnclick both run with it already in place.
        bool effectIsOpen = !SpeakerMgr.Instance.IsEffectOpen;
        SpeakerMgr.Instance.IsEffectOpen = effectIsOpen;
        ShowSound(effectIsOpen);
        OnClick(soundBtnOnclick);
    }
}
