/*
 * Hands out colours from a serialized list in a loop, using a cursor that starts before the first
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColourPool : MonoBehaviour
{

	[SerializeField]
	private List<Color> m_Colours;

	private int m_currentColourIndex;
	
	public void Awake()
	{
		//default colour index
		m_currentColourIndex = -1;
	}
	
	public Color GetNextColour()
	{
		m_currentColourIndex += 1;
		if(m_currentColourIndex > m_Colours.Count-1)
		{
			m_currentColourIndex = 0;
		}
		
		return m_Colours[m_currentColourIndex];
	}
	
	public Color GetCurrentColour()
	{
		if(m_currentColourIndex<0)
		{
			m_currentColourIndex = 0;
		}
		return m_Colours[m_currentColourIndex];
	}
	
	/// <summary>
	/// Steps back so GetNextColour repeats the last colour; at index 0 of 3 it wraps to 2, and the
	/// next call gives index 0 again.
	/// </summary>
	public void RepoolLastColour()
	{
		m_currentColourIndex -= 1;
		if(m_currentColourIndex < 0)
		{
			m_currentColourIndex = m_Colours.Count-1;
		}
	}
	
	public void Reset()
	{
		m_currentColourIndex = -1;
	}
}
