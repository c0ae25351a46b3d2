/*
 * Plays a UI reward animation for one currency type and then credits that currency to the player.
 * Play builds hidden icon instances and a "+amount" label as children, then starts the Animate
 * coroutine. Animate sprays the icons outward with spawn sounds, runs their tween-outs with
 * collect sounds, adds the currency, and finally tweens out this object's own TweenCollection.
 * Coins and Shields supply both the multiplier and the stores that are credited.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Crystal;
using System.Collections;

public class CurrencyShower : MonoBehaviour
{

    [SerializeField] private Currency Type;
    [SerializeField] private CurrencyIcon PfbCurrency;
    [SerializeField] private GameObject PfbCurrencyAmt;
    [SerializeField] private int IconRep = 10;
    [SerializeField] private float AnimSpeed = 6f;
    [SerializeField] private bool RandomRotate = true;
    [SerializeField] private Color ColMult = Color.magenta;

    private bool Initialised;
    /// <summary>
    /// Cleared by the AddCurrency coroutine; Animate polls it before running the final tween-out.
    /// </summary>
    private bool IsAddingCurrency = true;

    private const float SprayLength = 0.8f;
    private const float SprayStagger = 0.05f;
    private const float CollectDelay = 0.2f;
    private const float CollectStagger = 0.05f;

    [SerializeField] private AudioClip[] ClpSpawn;
    [SerializeField] private AudioClip[] ClpCollect;

    private AudioSource AudSrc;

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Guarded by Initialised so it can run from both Start and Play, because Play may be called
    /// before Start has run.
    /// </summary>
    private void Init()
    {
        if (!Initialised)
        {
            Initialised = true;
            
            AudSrc = AudioWrap.AddSource(gameObject, AudioBank.Get.GrpUI);
        }
    }

    public void Play(int currencyAmt, int overrideIconRep = 0, bool useMult = true)
    {
        Init();

        int iconRep = IconRep;
        if (overrideIconRep > 0)
        {
            // The override holds for this call only.
            iconRep = overrideIconRep;
        }
        
        if (useMult)
        {
            // The multiplier is applied before the icon count, so with a x2 multiplier, 15
            // currency becomes 30 and yields 3 icons at IconRep 10.
            currencyAmt *= GetMult();
        }

        // Displaying one icon for every IconRep of currency...
        int iconCount = currencyAmt / iconRep;
        // Integer division drops any remainder, so 25 at IconRep 10 gives 2 icons, and any amount
        // below iconRep gives none while the label still shows it.
        CurrencyIcon[] icons = new CurrencyIcon[iconCount];
        for (int i = 0; i < icons.Length; i++)
        {
            CurrencyIcon icon = GameObject.Instantiate<CurrencyIcon>(PfbCurrency).GetComponent<CurrencyIcon>();
            icons[i] = icon;
            icon.transform.SetParent(transform, false);
            // Icons start at zero scale and stay invisible until Animate reveals each one in turn.
            icon.Rct.localScale = Vector3.zero;
            if (RandomRotate)
            {
                icon.Rct.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
            }

            if (useMult && IsMult())
            {
                icon.ImgFx.color = ColMult;
                icon.ImgIcon.color = ColMult;
            }
        }

        // ...and Displaying the total
        Text currencyAmtTxt = GameObject.Instantiate(PfbCurrencyAmt).GetComponent<Text>();
        currencyAmtTxt.transform.SetParent(transform, false);
        currencyAmtTxt.text = "+" + currencyAmt;
        if (useMult && IsMult())
        {
            currencyAmtTxt.color = ColMult;
        }
        
        StartCoroutine(Animate(icons, currencyAmt));
    }
    private IEnumerator Animate(CurrencyIcon[] icons, int currencyAmt)
    {
        // Wait briefly to let layout calculations take place
        yield return new WaitForSeconds(1f / 30f);
        
        // Requires a CanvasScaler on the root object; its smaller reference side sets the spray
        // range.
        Vector2 refRes = transform.root.GetComponent<CanvasScaler>().referenceResolution;
        float refResMin = Mathf.Min(refRes.x, refRes.y);
        
        Vector3[] sprayPos = new Vector3[icons.Length];
        for (int i = 0; i < sprayPos.Length; i ++)
        {
            // With a 1080x1920 reference, x falls in -432..432 and y in -432..216, so the spray
            // leans downward.
            sprayPos[i] = new Vector3(Random.Range(-refResMin / 2.5f, refResMin / 2.5f), Random.Range(-refResMin / 2.5f, refResMin / 5f));
        }
        
        for (int i = 0; i < icons.Length; i ++)
        {
            RectTransform icon = icons[i].Rct;
            icon.localScale = Vector3.one;

            // ClpSpawn must hold at least one clip, since the index is drawn from 0 to Length-1.
            AudioWrap.PlayOneShot(AudCat.Sfx, AudSrc, ClpSpawn[Random.Range(0, ClpSpawn.Length)]);

            StartCoroutine(SprayCoin(icon, sprayPos[i], SprayLength));
            yield return new WaitForSeconds(SprayStagger);
        }

        yield return new WaitForSeconds(1f);

        // Only the first icon's tween times are read, on the assumption that all icons share the
        // same tweens.
        float tweenOutTime = GetMaxOutTime(icons);
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].TwnIcon.RunTweenOuts();
            icons[i].TwnFx.RunTweenOuts();

            AudioWrap.PlayOneShot(AudCat.Sfx, AudSrc, ClpCollect[Random.Range(0, ClpCollect.Length)]);

            // Skips the stagger after the last icon, so the wait below starts as soon as its tween
            // begins.
            if (i < icons.Length - 1)
            {
                yield return new WaitForSeconds(CollectStagger);
            }
        }

        yield return new WaitForSeconds(tweenOutTime);

        // An icon count of 1 credits the whole amount in a single call, with no staggered steps.
        StartCoroutine(AddCurrency(currencyAmt, 1));
        while (IsAddingCurrency)
        {
            yield return null;
        }

        // Runs only after the currency has been credited.
        GetComponent<TweenCollection>().RunTweenOuts();
    }
    private IEnumerator SprayCoin(RectTransform icon, Vector3 endPos, float time)
    {
        yield return null;
        // Counting starts at one frame's delta because the yield above has already used a frame.
        float elapsed = Time.deltaTime;
        while (elapsed < time)
        {
            // Each frame covers the fraction deltaTime*AnimSpeed of the remaining path, about 10%
            // at 60 fps with speed 6. The result is an ease-out that may stop short of endPos when
            // SprayLength ends.
            icon.anchoredPosition = Vector3.Slerp(icon.anchoredPosition, endPos, Time.deltaTime * AnimSpeed);
            yield return null;
            elapsed += Time.deltaTime;
        }
    }
    private float GetMaxOutTime(CurrencyIcon[] icons)
    {
        float outTime = 0;
        if (icons != null && icons.Length > 0)
        {
            outTime = Mathf.Max(icons[0].TwnFx.GetMaxOutTime(), icons[0].TwnIcon.GetMaxOutTime());
        }

        return outTime;
    }
    private IEnumerator AddCurrency(int currencyAmt, int iconCount)
    {
        int tweens = Mathf.Max(1, iconCount);
        // The first step also takes the remainder, so 25 over 3 steps gives 9, 8, 8, which sums to
        // 25.
        AddCurrency((currencyAmt / tweens) + (currencyAmt % tweens));
        for (int i = 1; i < tweens; i ++)
        {
            yield return new WaitForSeconds(SprayStagger);
            AddCurrency(currencyAmt / tweens);
        }

        IsAddingCurrency = false;
    }
    private void AddCurrency(int currencyAmt)
    {
        switch (Type)
        {
            case Currency.Coin:
                Coins.Add(currencyAmt);
                break;
            case Currency.Shield:
                Shields.Add(currencyAmt);
                break;
            default:
                LogWrap.LogError("Unhandled currency type could not be added to player inventory: " + Type.ToString());
                break;
        }
    }
    /// <summary>
    /// Falls back to 1 for unhandled types, so the amount stays unchanged and only an error is
    /// logged.
    /// </summary>
    private int GetMult()
    {
        int mult = 1;
        switch (Type)
        {
            case Currency.Coin:
                mult = Coins.Mult;
                break;
            case Currency.Shield:
                mult = Shields.Mult;
                break;
            default:
                LogWrap.LogError("Unhandled currency type could not find a multiplier: " + Type.ToString());
                break;
        }

        return mult;
    }
    /// <summary>
    /// Only a multiplier above 1 turns on the ColMult tint.
    /// </summary>
    private bool IsMult()
    {
        return GetMult() > 1;
    }
}
