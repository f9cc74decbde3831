/*
 * Popup for setting three boss abilities (stamina, observation, noise), each shown as a row of
 * bars. It keeps working levels apart from the saved ones in MapEditorManager.BossAbilities.
 * Update polls the bar buttons, and each change is priced by CheckIfThereAreEnoughCredits, which
 * either redraws the bars or rolls the change back. AcceptAbilities writes the levels to
 * MapEditorManager and settles the coin difference with CurrencyEditorManager. Open reloads the
 * saved levels, so changes that were never accepted are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossPropertiesPopup : MonoBehaviour 
{
	/// <summary>
	/// Selects which working level SetAbilityTo changes.
	/// </summary>
	public enum eAbilityType
	{
		STAMINA = 0,
		OBSERVATION,
		NOISE
	}
	
	[SerializeField]
	private List<AbilityBar> m_StaminaBars;
	
	[SerializeField]
	private List<AbilityBar> m_ObservationBars;
	
	[SerializeField]
	private List<AbilityBar> m_NoiseBars;
	
	[SerializeField]
	private UILabel m_CoinsLeft;

	[SerializeField]
	private UILabel m_BarCost;
	
	[SerializeField]
	private UISprite m_BoosLevelSprite;
	
	
    /// <summary>
    /// Awake sets this true before calling Close so that Close's guard lets it hide the popup when
    /// the scene loads.
    /// </summary>
    private bool isOpen;
	
	/// <summary>
	/// A level is the number of lit bars in a row. Level 1 lights only the first bar and costs
	/// nothing; each bar above it costs one BOSS_ABILITY_BAR price.
	/// </summary>
	private int m_staminaLevel = 1;
	private int m_observationLevel = 1;
	private int m_noiseLevel = 1;
	
	/// <summary>
	/// Snapshot taken at the start of every Update, so a change rejected for lack of coins can be
	/// rolled back to the levels from before this frame.
	/// </summary>
	private int m_prevStaminaLevel = 1;
	private int m_prevObservationLevel = 1;
	private int m_prevNoiseLevel = 1;
	
	// Use this for initialization
	void Awake()
	{
		isOpen = true;
		Close();
	}	
	
	void Start()
	{
		m_staminaLevel = Singleton<MapEditorManager>.Instance.BossAbilities.stamina;
		m_observationLevel = Singleton<MapEditorManager>.Instance.BossAbilities.observation;
		m_noiseLevel = Singleton<MapEditorManager>.Instance.BossAbilities.noise;
		
		UpdateAbilities();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The snapshot has to come before any bar is handled, because CheckIfThereAreEnoughCredits
		// restores these values.
		m_prevStaminaLevel = m_staminaLevel;
		m_prevObservationLevel = m_observationLevel;
		m_prevNoiseLevel = m_noiseLevel;
		
		// Only the first pressed bar is handled each frame: every branch returns, so later bars
		// and rows wait for another frame.
		for (int i = 0; i < m_StaminaBars.Count; ++i)
		{
			if (m_StaminaBars[i].Button.isPressed)
			{
				if (m_StaminaBars[i].GetState() == AbilityBar.eAbilityBarState.DISABLED)
				{
					// With integer division, bars 2 and 3 both ask for level 2
					// and bars 4 and 5 both ask for level 3.
					ShowLevelUpMessage((i+2)/2);	
					return;
				}
				// Pressing bar i sets the level to i+1. For example, the third bar (i = 2) gives
				// level 3 and lights bars 0 to 2; pressing a lower bar lowers the level.
				m_staminaLevel = i + 1;
				CheckIfThereAreEnoughCredits();
				return;
			}
		}
		
		for (int i = 0; i < m_ObservationBars.Count; ++i)
		{
			if (m_ObservationBars[i].Button.isPressed)
			{
				if (m_ObservationBars[i].GetState() == AbilityBar.eAbilityBarState.DISABLED)
				{
					ShowLevelUpMessage((i+2)/2);	
					return;
				}
				m_observationLevel = i + 1;
				CheckIfThereAreEnoughCredits();
				return;
			}
		}
		
		for (int i = 0; i < m_NoiseBars.Count; ++i)
		{
			if (m_NoiseBars[i].Button.isPressed)
			{
				if (m_NoiseBars[i].GetState() == AbilityBar.eAbilityBarState.DISABLED)
				{
					ShowLevelUpMessage((i+2)/2);	
					return;
				}
				m_noiseLevel = i + 1;
				CheckIfThereAreEnoughCredits();
				return;
			}
		}
	}
	
	private void ShowLevelUpMessage(int level)
	{
		string bodyText = "Please upgrade to Level " + level + ".\n\nWould you like to upgrade now?";
		Singleton<UIEditorManager>.Instance.ShowInfoPopup(bodyText, MapEnums.eMessageType.BOSS_UPGRADE_REQUIRED);
	}
	
	private void ShowNotEnoughCreditsMessage()
	{
		string bodyText = "There are insufficient coins to add this ability.\n\nWould you like to buy some more coins?";
		Singleton<UIEditorManager>.Instance.ShowInfoPopup(bodyText, MapEnums.eMessageType.NOT_ENOUGH_COINS);
	}
	
	/// <summary>
	/// Prices the working levels as (level - 1) times the bar price for each ability, then compares
	/// that with the coins already spent on boss abilities. Example: price 10, stamina 3, the
	/// others 1, gives 20; with 10 already spent, diff is 10 more coins. AcceptAbilities repeats
	/// the same formula, so the two must stay in step.
	/// </summary>
	public void CheckIfThereAreEnoughCredits()
	{
		int noOfCoinsNeeded = 0;
		
		if (m_staminaLevel > 1)
		{
			noOfCoinsNeeded += ((m_staminaLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		if (m_observationLevel > 1)
		{
			noOfCoinsNeeded += ((m_observationLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		if (m_noiseLevel > 1)
		{
			noOfCoinsNeeded += ((m_noiseLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		int diff = noOfCoinsNeeded - Singleton<CurrencyEditorManager>.Instance.GetCoinsUsedForBossAbilities();
		
		// A zero or negative diff means no cost or a refund, so it is accepted without a coin
		// check. Subtracting a negative diff raises the count shown on the label.
		if (diff <= 0)
		{
			m_CoinsLeft.text = (Singleton<CurrencyEditorManager>.Instance.CoinsAvailable - diff) + " left";
			UpdateAbilities();	
		}
		else if (Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor(diff))
		{	
			m_CoinsLeft.text = (Singleton<CurrencyEditorManager>.Instance.CoinsAvailable - diff) + " left";
			UpdateAbilities();
		}
		else
		{
			// The bars are not redrawn here, so after the rollback they still show the previous
			// levels.
			ShowNotEnoughCreditsMessage();
			m_staminaLevel = m_prevStaminaLevel;
			m_observationLevel = m_prevObservationLevel;
			m_noiseLevel = m_prevNoiseLevel;
		}
	}
	
    /// <summary>
    /// Calling Open while already open changes nothing. A boss level outside 0 to 3 keeps the
    /// sprite that was already set. The coins label shows the available coins with no pending
    /// difference, matching the freshly reloaded levels.
    /// </summary>
    public void Open()
    {
		if (isOpen) return;
		
		int bossLevel = Singleton<MapEditorManager>.Instance.BossLevel;
		switch (bossLevel)
		{
		case 0:
			m_BoosLevelSprite.spriteName = "boss_level_0";
			break;
		case 1:
			m_BoosLevelSprite.spriteName = "boss_level_1";
			break;
		case 2:
			m_BoosLevelSprite.spriteName = "boss_level_2";
			break;
		case 3:
			m_BoosLevelSprite.spriteName = "boss_level_3";
			break;
		default:
			break;
		}
		
		m_staminaLevel = Singleton<MapEditorManager>.Instance.BossAbilities.stamina;
		m_observationLevel = Singleton<MapEditorManager>.Instance.BossAbilities.observation;
		m_noiseLevel = Singleton<MapEditorManager>.Instance.BossAbilities.noise;
		
		m_BarCost.text = ((int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR)).ToString();
		UpdateAbilities();
		m_CoinsLeft.text = Singleton<CurrencyEditorManager>.Instance.CoinsAvailable + " left";
		
		isOpen = true;
        gameObject.SetActive(true);
    }
    
    public void Close()
    {
        if (!isOpen) return;
		
		isOpen = false;
        gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Sets a level directly and redraws the bars, with no coin check and no rollback snapshot.
	/// </summary>
	public void SetAbilityTo(eAbilityType type, int value)
	{
		switch (type)
		{
			case eAbilityType.STAMINA:
				m_staminaLevel = value;
				break;
			case eAbilityType.OBSERVATION:
				m_observationLevel = value;
				break;
			case eAbilityType.NOISE:
				m_noiseLevel = value;
				break;
		}
		
		UpdateAbilities();
	}
	
	/// <summary>
	/// Only the first (BossLevel + 1) * 2 bars of each row can be used; the rest are DISABLED.
	/// Example: BossLevel 1 unlocks indices 0 to 3, and with level 2, bars 0 and 1 are ON, 2 and 3
	/// are OFF, and 4 onward are DISABLED.
	/// </summary>
	private void UpdateAbilities()
	{
		for (int i = 0; i < m_StaminaBars.Count; ++i)
		{
			if (i < (Singleton<MapEditorManager>.Instance.BossLevel + 1) * 2)
			{
				if (i < m_staminaLevel)
				{
					m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.ON);
				}
				else
				{
					m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
				}
			}
			else
			{
				m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}
		
		for (int i = 0; i < m_ObservationBars.Count; ++i)
		{
			if (i < (Singleton<MapEditorManager>.Instance.BossLevel + 1) * 2)
			{
				if (i < m_observationLevel)
				{
					m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.ON);
				}
				else
				{
					m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
				}
			}
			else
			{
				m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}
		
		for (int i = 0; i < m_NoiseBars.Count; ++i)
		{
			if (i < (Singleton<MapEditorManager>.Instance.BossLevel + 1) * 2)
			{
				if (i < m_noiseLevel)
				{
					m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.ON);
				}
				else
				{
					m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
				}
			}
			else
			{
				m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}
	}
	
	/// <summary>
	/// Commits the working levels. The coin amount is recomputed with the same formula as
	/// CheckIfThereAreEnoughCredits.
	/// </summary>
	public void AcceptAbilities()
	{
		int noOfCoinsNeeded = 0;
		
		if (m_staminaLevel > 1)
		{
			noOfCoinsNeeded += ((m_staminaLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		if (m_observationLevel > 1)
		{
			noOfCoinsNeeded += ((m_observationLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		if (m_noiseLevel > 1)
		{
			noOfCoinsNeeded += ((m_noiseLevel - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR));
		}
		
		int diff = noOfCoinsNeeded - Singleton<CurrencyEditorManager>.Instance.GetCoinsUsedForBossAbilities();
		
		Singleton<MapEditorManager>.Instance.BossAbilities.stamina = m_staminaLevel;
		Singleton<MapEditorManager>.Instance.BossAbilities.observation = m_observationLevel;
		Singleton<MapEditorManager>.Instance.BossAbilities.noise = m_noiseLevel;
		
		// A positive diff is charged and a negative one is refunded. Example: lowering stamina
		// from 3 to 2 at price 10 gives diff -10, so 10 coins are added back.
		Singleton<CurrencyEditorManager>.Instance.AddRemoveCoins(-diff);
		
		// Hiding goes through UIEditorManager rather than calling Close here.
		Singleton<UIEditorManager>.Instance.HideBossProperties();
		
	}
	
	/// <summary>
	/// Closes this popup first, then opens the shop in its place.
	/// </summary>
	public void Upgrade()
	{
		Close();
		Singleton<UIEditorManager>.Instance.ShowShopPopup();
	}

}
