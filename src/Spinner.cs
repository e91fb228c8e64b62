/*
 * Runs a two-ring prize wheel. The top ring holds coin prizes derived from the planets' ad-reward
 * sum, and the bottom ring holds fixed multipliers. OnPageOpen rebuilds the prizes, resets the
 * multiplier to 1 and randomizes both rings. SpinTop and SpinBottom start a spin only when
 * SpinnerPage has set the state waiting for that ring. SpinSequence then plays ticks until the
 * ring stops and reads the landed slot. It hands prize times multiplier and the ring's follow-up
 * state back to SpinnerPage. m_prize persists between the two spins, so the bonus spin multiplies
 * the first win.
 */
using UnityEngine;
using System.Collections;

public class Spinner : MonoBehaviour
{
    public enum State
    {
        Initial,
        AfterSpin,
        AfterBonusSpin,
        Spinning,
        WaitingForPrizeSpin,
        WaitingForMultiplierSpin,
    }

    public enum Highlight
    {
        Prize,
        Multiplier,
        Full,
    }

    public enum SpinType
    {
        Prize,
        Multiplier
    }

    public enum Dim
    {
        None,
        Bottom_Full,
        Bottom_Hole,
        Top_Full,
        Top_Hole,
        All_Full,
        All_Holes
    }

    public class Prize
    {
        public Prize(int coin)
        {
            CoinPrize = coin;
        }

        public int CoinPrize;
    }

    public SpinnerRing m_topRing;
    public SpinnerRing m_bottomRing;

    public Animation m_arrow;

    public SpinnerHighlighter[] m_highlighters;

    private SpinnerAudio m_audio;
    private SpinnerEffects m_fx;

    private Prize[] m_prizes;
    private int m_prize;

    private int m_multiplier;
    /// <summary>
    /// Index 0 is the big-win slot; SpinSequence maps the ring's 1-based landed index onto this
    /// array.
    /// </summary>
    private int[] m_multipliers = { 10, 2, 3, 2, 5, 2, 3, 2 };

    public State _State { get; set; }
    public bool _Active { get; set; }

    void Awake()
    {
        m_audio = GetComponent<SpinnerAudio>();
        m_fx = GetComponentInChildren<SpinnerEffects>();
    }

    public void InitializePrizes()
    {
        // Smaller reward sums get a larger factor: adSum 80 uses 4, 250 uses 3, 600 uses 2, and
        // anything above 700 keeps 1.
        int coinFactor = 1;
        int adSum = ResourceManager.GetAdRewardSumOfPlanets();

        if(adSum <= 100)
        {
            coinFactor = 4;
        }
        else if(adSum <= 300)
        {
            coinFactor = 3;
        }
        else if(adSum <= 700)
        {
            coinFactor = 2;
        }

        // Slot 0 pays the full sum, the others 10%, 25% or 50% of it, truncated before scaling;
        // adSum 250 with factor 3 gives 750, 75, 186, 75, 375, 75, 186, 75.
        m_prizes = new Prize[]
        { 
            new Prize(adSum * coinFactor),
            new Prize((int)(adSum * 0.1f) * coinFactor),
            new Prize((int)(adSum * 0.25f) * coinFactor),
            new Prize((int)(adSum * 0.1f) * coinFactor),
            new Prize((int)(adSum * 0.5f) * coinFactor),
            new Prize((int)(adSum * 0.1f) * coinFactor),
            new Prize((int)(adSum * 0.25f) * coinFactor),
            new Prize((int)(adSum * 0.1f) * coinFactor)
        };

        // Rounding turns that example into 700, 75, 100, 75, 300, 75, 100, 75.
        RoundDownPrizes(m_prizes);
    }

    void RoundDownPrizes(Prize[] prizes)
    {
        for(int i = 0; i < prizes.Length; i++)
        {
            prizes[i].CoinPrize = RoundNumber(prizes[i].CoinPrize);
        }
    }

    /// <summary>
    /// Truncates to a multiple of the unit of the value's band (100, thousand, million or billion):
    /// 186 becomes 100, 12,345 becomes 12,000, and values under 100 are unchanged.
    /// </summary>
    static int RoundNumber(int num)
    {
        int rounder = 1;

        if(num >= 1000000000)
        {
            rounder = 1000000000;
        }
        else if(num >= 1000000)
        {
            rounder = 1000000;
        }
        else if(num >= 1000)
        {
            rounder = 1000;
        }
        else if(num >= 100)
        {
            rounder = 100;
        }

        return (num / rounder) * rounder;
    }

	public static string FormatNumber(int num)
	{
        // Round to 3 most significant digits
        int factor = (int)(Mathf.Pow(10, (int)Mathf.Max(0, Mathf.Log10(num) - 2.0f)));
        // For 123456, Log10 is about 5.09, so the factor is 1000, giving 123000 and "123K";
        // 1234567 uses factor 10000, giving "1.23M"; values below 1000 use factor 1.
        num = (num / factor) * factor;

		if (num >= 1000000000)
		{
			return (num / 1000000000.0).ToString("0.##") + "B";
		}
		if (num >= 1000000)
		{
			return (num / 1000000.0).ToString("0.##") + "M";
		}
		if (num >= 1000)
		{
			return (num / 1000.0).ToString("0.##") + "K";
		}

		return num.ToString("#,0");
	}

    public void OnPageOpen()
    {
        InitializePrizes();
        // Starting at 1 lets a prize spin alone pay m_prize unchanged.
        m_multiplier = 1;

        m_topRing.Initialize(m_prizes);
        m_bottomRing.Initialize(m_multipliers);

        m_topRing.RandomizeRotation();
        m_bottomRing.RandomizeRotation();

        m_arrow.gameObject.SetActive(true);
        // Sampling frame 0 holds the arrow in its rest pose until OnBonusSpinEnabled or a win
        // plays it.
        m_arrow.clip.SampleAnimation(m_arrow.gameObject, 0);
    }

    public void OnBonusSpinEnabled()
    {
        m_arrow.Play();
    }

    public void SetHighlight(Highlight type)
    {
        for(int i = 0; i < m_highlighters.Length; i++)
        {
            // Only highlighters whose type equals the requested one stay visible; the rest are
            // hidden.
            bool active = m_highlighters[i].m_type == type;
            m_highlighters[i].gameObject.SetActive(active);
        }
    }

    public void SpinTop()
    {
        if(_State == State.WaitingForPrizeSpin)
        {
            StartCoroutine(SpinSequence(m_topRing));
        }
    }

    public void SpinBottom()
    {
        if(_State == State.WaitingForMultiplierSpin)
        {
            StartCoroutine(SpinSequence(m_bottomRing));
        }
    }

    IEnumerator SpinSequence(SpinnerRing ring)
    {
        // Moving the page to Spinning first blocks a second swipe, since SpinTop and SpinBottom
        // need a waiting state.
        SpinnerPage.Instance.InitializeState(State.Spinning);

        ring.Stop();
        ring.Spin();

        yield return new WaitForSeconds(0.1f);
        while(ring.IsSpinning())
        {
            if(ring.ValidForTickAudio())
            {
                m_audio.PlayTick();
            }
            yield return null;
        }

        ring.Stop();
        yield return new WaitForSeconds(0.5f);

        bool bigWin = false;

        if(ring.m_type == SpinnerRing.Type.Top)
        {
            // GetPrizeIndex is 1-based; landing on slot 0 of either array counts as a big win.
            int index = ring.GetPrizeIndex() - 1;
            m_prize = m_prizes[index].CoinPrize;

            if(index == 0)
            {
                bigWin = true;
            }
        }
        else if(ring.m_type == SpinnerRing.Type.Bottom)
        {
            int index = ring.GetPrizeIndex() - 1;
            m_multiplier = m_multipliers[index];

            if(index == 0)
            {
                bigWin = true;
            }
        }

        // After a top spin m_multiplier is still 1 from OnPageOpen; after a bottom spin it scales
        // the kept top prize, e.g. 300 × 5 = 1500.
        int prize = m_prize * m_multiplier;
        
        m_fx.Flash();
        m_fx.AnimateCoins();
        ring.Stabilize();

        m_audio.PlayWinAudio(bigWin);
        
        // Each ring carries its own next state, so the page moves on with the total to collect.
        SpinnerPage.Instance.InitializeState(ring.m_afterState, prize);
    }

    public void SetDim(Dim dim)
    {
        m_topRing.SetDim(dim);
        m_bottomRing.SetDim(dim);
    }
}
