/*
 * Settings panel that shows the grid upgrade prices and enables a grid button only when it is both
 * an upgrade and affordable. The prices and button states refresh on each Open.
 */
using UnityEngine;
using System;

public class SettingsMenu : MonoBehaviour 
{
	
	[SerializeField]
	private UIButton Grid_20x20Button;
	
	[SerializeField]
	private UILabel Grid_20x20PriceLabel;
	
	[SerializeField]
	private UIButton Grid_30x30Button;
	
	[SerializeField]
	private UILabel Grid_30x30PriceLabel;
	
	[NonSerialized]
	public float Grid_20x20Price;
	
	[NonSerialized]
	public float Grid_30x30Price;
	
    private bool isOpen;
	
	// Use this for initialization
	void Awake()
	{
		isOpen = true;
		Close();
	}	
	
	public void UpdateGridPrices()
	{
		Grid_20x20Price = Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20);
		Grid_30x30Price = Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30);
		
		Grid_20x20PriceLabel.text = Grid_20x20Price.ToString();
		Grid_30x30PriceLabel.text = Grid_30x30Price.ToString();
		
		// 20x20 is offered only while the grid is smaller than both 20 and 30, so a grid can never
		// be bought down in size. The price is cast to int before the coin check, so 49.9 is
		// checked as 49.
		Grid_20x20Button.isEnabled = (Singleton<MapEditorManager>.Instance.GetGridSize() != MapEnums.eGridSize.TWENTY && 
										Singleton<MapEditorManager>.Instance.GetGridSize() != MapEnums.eGridSize.THIRTY) && 
										Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Grid_20x20Price);
		
		// 30x30 stays available from any size except 30 itself.
		Grid_30x30Button.isEnabled = (Singleton<MapEditorManager>.Instance.GetGridSize() != MapEnums.eGridSize.THIRTY) && 
										Singleton<CurrencyEditorManager>.Instance.AreThereEnoughCoinsFor((int)Grid_30x30Price);
	}
	
    public void Open()
    {
		// Calling Open while already open skips the refresh, so the buttons keep their earlier
		// states.
		if (isOpen) return;
		
		UpdateGridPrices();
		
		isOpen = true;
        gameObject.SetActive(true);
    }
    
    public void Close()
    {
        if (!isOpen) return;
		
		isOpen = false;
        gameObject.SetActive(false);
    }

}
