/*
 * Base component for an object placed on a map tile. It holds the item's type, price key,
 * coexistence list and editor flags, and caches an Animator on Awake through the overridable Init.
 * Subclasses extend Init and PreDestroy, and the price is looked up in the editor's price table on
 * each read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapItem : MonoBehaviour
{
    #region Private vars

    [SerializeField]
    protected List<MapEnums.eItemType> m_CanCoexistWith = new List<MapEnums.eItemType>();

    #endregion

    #region Public vars

    [System.NonSerialized]
    public Vector2 MapTileRef;
    [System.NonSerialized]
    public bool isRotatableOrEdged = false;
    [System.NonSerialized]
    public MapItem DependentParentMapItem;
    [System.NonSerialized]
    public MapItem DependentChildMapItem;

    [System.NonSerialized]
    public bool hasAnimation = false;
    private Animator animator;

    public string Name;
    public MapEnums.eItemType Type;
    public MapEnums.ePriceType PriceType;
    public bool isPermanent = false;
    public bool removeFloor = false;
    public bool dontIncludeInInventory = false;
    public bool useFloorCollider = false;
    public bool anchoredToEdgeOfMap = false;
    public string Description;
    public string SpriteName;
    public MapItem3D Object3D;
    public MapItem3D SecondaryObject3D;
    public GameObject ToRemoveIfOverlapExists;
    public Highlighter highlighter;

    #endregion

    #region Properties

    public float Price
    {
        get
        {
            // Not cached, so a change to the price table shows on the next read.
            return Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(PriceType);
        }
    }

    #endregion

    private void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
            hasAnimation = true;
        }
    }

    /// <summary>
    /// Called before this element is destroyed. Destroy any non Unity objects that need to be manually destroyed, and any immediate children of interest
    /// </summary>
    public virtual void PreDestroy()
    {

    }

    public bool CanCoexistWith(MapEnums.eItemType itemType)
	{
        return m_CanCoexistWith.Contains(itemType);
	}

    public void UpdateColourOfSecondaryObject(Color colour)
    {
        if (SecondaryObject3D == null)
        {
            return;
        }

        // Reading material gives this renderer its own material instance, so only this item's
        // secondary object changes colour.
        SecondaryObject3D.GetComponent<Renderer>().material.color = colour;
        highlighter.ResetColours();
    }

    public void Reset()
    {
        if (!hasAnimation)
        {
            return;
        }
        // Restarts the state named "Animation" from normalized time 0; items without an Animator
        // return early above.
        animator.Play("Animation", -1, 0);
    }
}
