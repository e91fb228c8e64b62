/*
 * Sells the next engine piece for the rocket. Start writes the price label and colours it by
 * affordability, hides the whole button once the saved engine count reaches the rocket's engine
 * setup length, and decides whether to show the tutorial. A purchase deducts the coins, raises the
 * saved count by one, rebuilds the engines and plays the effects, then calls Start again so the
 * label, colours or hidden state follow the new count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAddPiece : MonoBehaviour
{
    public Text m_priceText;
    public Image m_coinIcon;
    public Color m_textDisabledColor;
    public Color m_iconDisabledColor;
    public Color m_textEnabledColor;
    public GameObject m_tutorial;

    public void Start()
    {
        int engineCount = SaveData.GetEngineCount();
        // An engine count at or above the number of setups means no piece is left to buy.
        if (engineCount >= Rocket.Instance.EngineSetup.Length)
        {
            gameObject.SetActive(false);
            return;
        }

        m_priceText.text = ResourceManager.GetNextPiecePrice().ToString();
        if (ResourceManager.HasEnoughCoins(ResourceManager.GetNextPiecePrice()))
        {
            m_priceText.color = m_textEnabledColor;
            m_coinIcon.color = Color.white;
        }
        else
        {
            m_priceText.color = m_textDisabledColor;
            m_coinIcon.color = m_iconDisabledColor;
        }

        // Check Tutorial
        CheckTutorial();
    }

    private void CheckTutorial()
    {
        if (m_tutorial == null)
        {
            return;
        }

        int engineCount = SaveData.GetEngineCount();

        m_tutorial.SetActive(false);
        // The tutorial shows only with exactly five engines, enough coins, and Earth as the
        // current planet's origin.
        if (ResourceManager.HasEnoughCoins(ResourceManager.GetNextPiecePrice()) && engineCount == 5
            && GameManager.CurrentPlanet.Origin == Planet.Type.Earth)
        {
            m_tutorial.SetActive(true);
        }
    }

    public void AddPiece()
    {
        if (ResourceManager.HasEnoughCoins(ResourceManager.GetNextPiecePrice()))
        {
            ResourceManager.DeductCoins(ResourceManager.GetNextPiecePrice());
            int engineCount = SaveData.GetEngineCount();
            SaveData.SaveEngineCount(engineCount + 1);

            ExplosionFlash.Instance.Flash();
            Rocket.Instance.InitializeEngines(SaveData.GetLastUsedCustomizationItem());
            RocketTower.Instance.SetScale();
            AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.rocketConstruct);
            RocketEffects.Instance.PlayConstructParticle();

            // Rerunning Start shows the price of the next piece, or hides the button when this
            // purchase filled the last setup.
            Start();
            IngameUIManager.Instance.MainPage.Start();
            IngameUIManager.Instance.CheckColonization();
            IngameUIManager.Instance.UpdateEnginePieceTexts();
            if (m_tutorial != null)
            {
                m_tutorial.SetActive(false);
            }
        }
    }
}
