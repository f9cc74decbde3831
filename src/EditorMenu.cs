/*
 * Editor menu panel with two button groups, the main menu and the new-map choices, and price
 * labels for the larger grid sizes. It starts hidden.
 */
using UnityEngine;
using System;

public class EditorMenu : MonoBehaviour 
{
	
	[SerializeField]
	private GameObject EditorMenuButtons;
	
	[SerializeField]
	private GameObject NewMapButtons;
	
	[SerializeField]
	private UIButton NewMapButton;
	
	[SerializeField]
	private UIButton SaveMapButton;
	
	[SerializeField]
	private UIButton ExitButton;
	
	[SerializeField]
	private UIButton Grid_10x10Button;
	
	[SerializeField]
	private UIButton Grid_20x20Button;
	
	[SerializeField]
	private UILabel Grid_20x20PriceLabel;
	
	[SerializeField]
	private UIButton Grid_30x30Button;
	
	[SerializeField]
	private UILabel Grid_30x30PriceLabel;
	
	/// <summary>
	/// Filled by UpdateGridPrices from MapEditorManager prices and kept out of Unity serialization,
	/// so the values never come from the scene.
	/// </summary>
	[NonSerialized]
	public float Grid_20x20Price;
	
	[NonSerialized]
	public float Grid_30x30Price;
	
    private bool isOpen;
	
	// Use this for initialization
	void Awake()
	{
		// Set true first so that Close's guard lets it hide the panel at load.
		isOpen = true;
		Close();
	}
	
	public void UpdateGridPrices()
	{
		Grid_20x20Price = Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20);
		Grid_30x30Price = Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30);
		
		Grid_20x20PriceLabel.text = Grid_20x20Price.ToString();
		Grid_30x30PriceLabel.text = Grid_30x30Price.ToString();
	}
	
    public void Open()
    {
		// Calling Open on a panel that is already open does not refresh the prices or the visible
		// group.
		if (isOpen) return;
		
		UpdateGridPrices();
		// Each opening starts on the main button group, even if it was last closed showing the
		// new-map group.
		ShowMainMenu();
		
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
	/// Exactly one of the two groups is active after either Show call.
	/// </summary>
	public void ShowMainMenu()
	{
		EditorMenuButtons.SetActive(true);
		NewMapButtons.SetActive(false);	
	}
	
	public void ShowNewMapMenu()
	{
		EditorMenuButtons.SetActive(false);
		NewMapButtons.SetActive(true);	
	}
	
}
