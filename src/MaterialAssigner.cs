/*
 * Picks one environment material for the configured type and selected theme in Awake, collects
 * renderers on this object and its direct children, and assigns the material as their shared
 * material only when m_useSharedMaterial is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialAssigner : MonoBehaviour {

	Material materialNormal;
	[SerializeField]
	private bool m_RandomMaterial = true;
	[SerializeField]
	private EnvironmentEnums.eMaterialType m_materialType;
	[SerializeField]
	private bool m_useSharedMaterial = true;
	[SerializeField]
	private int m_MaterialIndex;
	List<GameObject> m_objects;
	int numOfObjects;
	void Awake () {
		// When m_RandomMaterial is set, m_MaterialIndex is ignored; otherwise it selects the
		// material.
		materialNormal = m_RandomMaterial ? GameManager.Instance.EnvironmentMaterials.GetRandomMaterialFor(m_materialType, GameManager.Instance.SelectedTheme) : GameManager.Instance.EnvironmentMaterials.GetMaterialFor(m_materialType, GameManager.Instance.SelectedTheme, m_MaterialIndex);
		m_objects = new List<GameObject>();
		// Iterating a Transform visits only direct children, so renderers on grandchildren are not
		// collected.
		foreach (Transform  item in transform) {
			if(item.GetComponent<Renderer>() != null){
				m_objects.Add(item.gameObject);
			}
		}
		if(GetComponent<Renderer>() != null){
			m_objects.Add(this.gameObject);
		}
		numOfObjects = m_objects.Count;
		if(m_useSharedMaterial){
			for (int i = 0; i < numOfObjects; i++)
			{
				m_objects[i].GetComponent<Renderer>().sharedMaterial = materialNormal;
			}
		}
	}
}
