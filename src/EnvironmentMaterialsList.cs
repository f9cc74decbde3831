/*
 * Holds materials grouped by material type and then by theme. In Awake it copies every serialized
 * material with Instantiate into a lookup keyed by type. The getters index that lookup by type and
 * theme and return the whole list, one random entry, or one entry by index. Changes made through
 * them affect the copies, not the source assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentMaterialsList : MonoBehaviour {
	
	[System.Serializable]
	public struct EnvironmentMaterialEntry {
		
		public List<Material> materials;
	}

	[System.Serializable]
	public struct EnvironmentMaterialThemeEntry {
		
		public EnvironmentEnums.eMaterialType type;
		public List<EnvironmentMaterialEntry> themes;
	}
	
	public EnvironmentMaterialThemeEntry[] environmentMaterialsList;
	[System.NonSerialized] public Dictionary<EnvironmentEnums.eMaterialType, List < List<Material> > > environmentMaterialsDictionary;
	
	public void Awake() {
		
		environmentMaterialsDictionary = new Dictionary<EnvironmentEnums.eMaterialType, List < List<Material> > >();
		
		for (int i = 0; i < environmentMaterialsList.Length; i++) {
			
			List < List < Material > > themeMaterials = new List < List < Material > >();
			
			for (int j = 0; j < environmentMaterialsList[i].themes.Count; j++) {
			
				List < Material > useMaterials = new List<Material>();
				
				for (int k = 0; k < environmentMaterialsList[i].themes[j].materials.Count; k++) {
					
					useMaterials.Add(Instantiate(environmentMaterialsList[i].themes[j].materials[k]));
				}
				
				themeMaterials.Add(useMaterials);
			}
			
			// A type listed twice makes Add throw. The order of themes in the inspector sets each
			// theme's index.
			environmentMaterialsDictionary.Add(environmentMaterialsList[i].type, themeMaterials);
		}
	}

	public List<Material> GetMaterialsFor(EnvironmentEnums.eMaterialType type, int theme) {
	
		return environmentMaterialsDictionary[type][theme];
	}
	
	public Material GetRandomMaterialFor(EnvironmentEnums.eMaterialType type, int theme) {
		
		// Integer Random.Range excludes its upper bound, so with 3 materials the index is 0, 1 or
		// 2. An empty theme list makes index 0 out of range.
		return environmentMaterialsDictionary[type][theme][Random.Range(0,environmentMaterialsDictionary[type][theme].Count)];
	}
	
	public Material GetMaterialFor(EnvironmentEnums.eMaterialType type, int theme, int materialIndex) {
		
		return environmentMaterialsDictionary[type][theme][materialIndex];
	}
}
