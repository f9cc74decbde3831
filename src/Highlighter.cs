/*
 * Highlights every renderer on this GameObject and its direct children. In shared mode it swaps in
 * a highlight material; otherwise it tints each renderer's own material colour. It can also pulse
 * between the highlight and starting colours. Awake collects the renderers and the starting
 * colours; Highlight starts or stops the effect; Update eases the colours toward the current
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Highlighter : MonoBehaviour 
{
	
	[SerializeField]
	private MapEnums.eMaterialType m_materialType;
	private Material m_materialNormal;
	private Material m_materialHighlight;
	[SerializeField] 
	private Color m_HighlightColour = Color.yellow;
	
	[SerializeField]
	private bool m_useSharedMaterial = true; 
	[SerializeField]
	private bool m_Animated;
	[SerializeField]
	private float m_AnimationSpeed = 2;
	[SerializeField]
	private float m_AnimationInterval = 0.4f;
	
	private List<GameObject> m_objects;
	/// <summary>
	/// Each entry lines up by index with m_objects. The first holds the colour to return to, the
	/// second the colour Update is currently easing toward.
	/// </summary>
	private Color[] m_initColours, m_targetColour;
	private int numOfObjects;
	
	/// <summary>
	/// True while the animated highlight runs. It gates Update and stops Highlight(true) from
	/// restarting a pulse that is already running.
	/// </summary>
	private bool doAnimate;
	
	void Awake()
	{
		m_materialNormal = Singleton<GameManager>.Instance.MapMaterials.GetMaterialsFor(m_materialType).normal;
		m_materialHighlight = Singleton<GameManager>.Instance.MapMaterials.GetMaterialsFor(m_materialType).highlight;
		
		m_objects = new List<GameObject>();		
		// Only direct children are checked; deeper descendants are not highlighted.
		foreach (Transform child in transform)
		{
			if (child.GetComponent<Renderer>() != null)
			{
				m_objects.Add(child.gameObject);
			}
		}
		
		if (GetComponent<Renderer>() != null)
		{
			m_objects.Add(gameObject);	
		}
		
		numOfObjects = m_objects.Count;
		m_initColours = new Color[numOfObjects];
		m_targetColour = new Color[numOfObjects];
		
		ResetColours();
	}
	
	public void ResetColours()
	{
		Color alphaModifier = Color.white;
		
		for (int i = 0; i < numOfObjects; i++)
		{
			alphaModifier.a = m_materialHighlight.color.a;
			// In shared mode the starting colour is white with the highlight material's alpha.
			// Otherwise it is the renderer's current material colour, and reading .material gives
			// that renderer its own material instance.
			m_initColours[i] = m_targetColour[i] = (m_useSharedMaterial ? alphaModifier : m_objects[i].GetComponent<Renderer>().material.color);
		}
	}
	
	public void Highlight(bool highlight)
	{
		if (highlight)
		{
			if (doAnimate) return;
			if (m_Animated)
			{
				doAnimate = true;
				for (int i = 0; i < numOfObjects;i++)
				{
					if (m_useSharedMaterial)
					{
					
						m_objects[i].GetComponent<Renderer>().sharedMaterial = m_materialHighlight;
					}
					m_targetColour[i] = m_HighlightColour;
				}
				CancelInvoke("inv_SwitchTargetColour");
				// The target flips every interval while Update moves toward it. Cancelling first
				// keeps only one repeating flip running.
				InvokeRepeating("inv_SwitchTargetColour", m_AnimationInterval, m_AnimationInterval);
			}
			else 
            {
                for (int i = 0; i < numOfObjects; i++)
                {
                    if (m_useSharedMaterial)
                    {
                        m_objects[i].GetComponent<Renderer>().sharedMaterial = m_materialHighlight;
						// This sets the colour on the shared highlight material itself, so every
						// renderer using that material shows the change.
						m_objects[i].GetComponent<Renderer>().sharedMaterial.color = m_HighlightColour;
                    }
                    else
                    {
                        m_objects[i].GetComponent<Renderer>().material.color = m_HighlightColour;
                    }
                }
			}
		}
		else
		{
			// Stopping the flip and clearing doAnimate before restoring keeps Update from tinting
			// again after the reset.
			CancelInvoke("inv_SwitchTargetColour");
			doAnimate = false;
			for (int i = 0; i < numOfObjects;i++)
			{
				if (m_useSharedMaterial)
				{
					m_objects[i].GetComponent<Renderer>().sharedMaterial = m_materialNormal;
				}
				else
				{
					m_objects[i].GetComponent<Renderer>().material.color = m_initColours[i];
				}
			}
		}
	}
	
	void Update()
	{
		if (!doAnimate) return;
		
		if (m_useSharedMaterial)
		{
			for (int i = 0; i < numOfObjects; i++)
			{	
				 // Lerp moves a fraction speed * deltaTime of the remaining distance each frame.
				 // Example: speed 2 at 0.02 s per frame moves 4%, so the colour eases and may not
				 // reach the target before the next flip at 0.4 s.
				 m_objects[i].GetComponent<Renderer>().sharedMaterial.color = Color.Lerp(m_objects[i].GetComponent<Renderer>().sharedMaterial.color, m_targetColour[i], Time.deltaTime*m_AnimationSpeed);
			}
		}
		else
		{
			for (int i = 0; i < numOfObjects; i++)
			{
				m_objects[i].GetComponent<Renderer>().material.color = Color.Lerp(m_objects[i].GetComponent<Renderer>().material.color, m_targetColour[i], Time.deltaTime*m_AnimationSpeed);
			}
		}
	}
	
	void inv_SwitchTargetColour()
	{
		for (int i = 0; i < numOfObjects; i++)
		{
			// Toggles each target between its starting colour and the highlight colour, which
			// produces the pulse.
			m_targetColour[i] = m_targetColour[i]==m_HighlightColour?m_initColours[i]:m_HighlightColour;
		}
	}
}
