/*
 * In Awake, builds a lookup from item type to the serialized list of per-theme prefabs. GetItemFor
 * then indexes that list by theme number, and throws for an unknown type or a theme past the
 * list's end.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentItemsList : MonoBehaviour {
		
	public EnvironmentItemEntry[] environmentItemsList;
	[System.NonSerialized] public Dictionary<EnvironmentEnums.eItemType, List<EnvironmentItem>> environmentItemsDictionary;

	public void Awake() {
		
		environmentItemsDictionary = new Dictionary<EnvironmentEnums.eItemType, List<EnvironmentItem>>();
		
		for (int i = 0; i < environmentItemsList.Length; i++) {
			// Dictionary.Add throws on a repeated type, so each type may appear only once in the
			// serialized array.
			environmentItemsDictionary.Add(environmentItemsList[i].type, environmentItemsList[i].environmentItem);
		}
	}

	public EnvironmentItem GetItemFor(EnvironmentEnums.eItemType type, int theme) {
	
		return environmentItemsDictionary[type][theme];
	}

	[System.Serializable]
	public struct EnvironmentItemEntry {
	
		public EnvironmentEnums.eItemType type;
		public List<EnvironmentItem> environmentItem;
	}
}
