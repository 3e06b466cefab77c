/*
 * Displays one lottery reward tile. Start fills the count, icon and optional name from award,
 * hides the tile through its widget alpha and schedules PlayAnim, so tiles appear one after
 * another by index. PlayAnim plays the lottery sound, restarts any alpha and scale tweens and
 * marks the tile as shown. From then on Update, on every second frame, hides the effect while the
 * garage lottery panel is drawing and shows it otherwise. CloseFinish and FinishChangeState hide
 * and reshow the count, icon and open sprites.
 */
using UnityEngine;
public class LotteryGridItem : MonoBehaviour
{
    public UILabel number;
    public UILabel name;
    public UISprite icon;
    public UISprite open;
    public AwardItem award;
    public bool isFinish;
    public int index;

    public GameObject effect;

    bool isOver;

    void Start()
    {
        try
        {
            number.text = "X " + award.number.ToString();
            // Award types without an icon fall back to the gold icon.
            icon.spriteName = SpriteInfo.Garage.GetIconByType(award.type) == null
                                    ? "IconGold" : SpriteInfo.Garage.GetIconByType(award.type);
            if (name)
            {
                name.text = award.getTypeName;
            }

            UIWidget uiWidget = GetComponent<UIWidget>();
            uiWidget.alpha = 0;
            // The delay grows by 0.36 s per index: index 0 appears after 0.36 s, index 3 after
            // 1.44 s.
            Invoke("PlayAnim", (index + 1) * 0.36f);
            number.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            open.gameObject.SetActive(true);
        }
        catch (System.Exception e)
        {
            RaceDebug.LogWarning(e.StackTrace);
        }
    }

    public void ShowEffect()
    {
        if (effect)
        {
            effect.SetActive(true);
        }
    }

    void Update()
    {
        // Odd frames are skipped, halving how often the effect state is checked.
        if (Time.frameCount % 2 != 0)
        {
            return;
        }
        if (GaragePanels.instance && GaragePanels.instance.panelLottery && GaragePanels.instance.panelLottery.isLottery)
        {
            if (effect)
            {
                effect.SetActive(false);
            }
        }
        else if (isOver)
        {
            // Reached only after PlayAnim; a tile without an effect shows none.
            if (effect)
            {
                effect.SetActive(true);
            }
        }
    }

    private void PlayAnim()
    {
        UIAudioManager.PlaySoundEffect(UISoundEffectType.S_LOTTERY);

        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.ResetToBeginning();
            ta.PlayForward();
        }
        TweenScale ts = gameObject.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.ResetToBeginning();
            ts.PlayForward();
        }
        isOver = true;
    }

    public void CloseFinish()
    {
        number.gameObject.SetActive(false);
        icon.gameObject.SetActive(false);
        open.gameObject.SetActive(false);
    }

    public void FinishChangeState()
    {
        number.gameObject.SetActive(true);
        icon.gameObject.SetActive(true);
        open.gameObject.SetActive(true);
    }
}
