/*
 * Parses a map string into map properties, boss properties and a list of item records. The string
 * splits on '|'. Part 0 holds size, completed and shared; part 1 holds stamina, observation and
 * noise; part 2 holds '#'-separated items of seven comma-separated numbers. GetEnvironmentItems
 * returns the list filled by the most recent parse.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentSerialisation : MapSerialisation {
	
	public struct EnvironmentItemInformation {
		
		public EnvironmentEnums.eItemType type;
		
		public Vector2 position;
		public float rotation;
		
		public EnvironmentEnums.eItemType dependancyType;
		public Vector2 dependancyPosition;
		
		/// <summary>
		/// Sets both types to NONE and zeroes the positions and rotation, so a record starts with
		/// no dependency.
		/// </summary>
		public EnvironmentItemInformation(bool initialise) {
			
			type = EnvironmentEnums.eItemType.NONE;
			
			position = Vector2.zero;
			rotation = 0;
			
			dependancyType = EnvironmentEnums.eItemType.NONE;
			dependancyPosition = Vector2.zero;
		}
	}
	
	private List<EnvironmentItemInformation> m_EnvironmentItemsData;


	#region Initialization & Deinitialization
	
	protected override void Init () {
		
		base.Init();
		m_EnvironmentItemsData = new List<EnvironmentItemInformation>();
	}
	
	#endregion


	#region Vital Abstract overrides
	
	override public void DeserialiseFromString(string dataString) {
		
		GameManager.Instance.hasJustWon = false;
		
		m_mapDataString = dataString;
		
		string[] mainArray = m_mapDataString.Split('|');
		
		string[] propertiesArray = mainArray[0].Split(',');
		
		// Items are cleared before the header is read, so a header that fails to parse leaves the
		// list empty.
		m_EnvironmentItemsData.Clear();
		
		try {
			
			m_MapProperties.size = (MapEnums.eGridSize)(int.Parse(propertiesArray[0]));
			m_MapProperties.Completed = int.Parse(propertiesArray[1]);
			m_MapProperties.Shared = int.Parse(propertiesArray[2]);
			
			string[] bossArray = mainArray[1].Split(',');
			
			m_BossProperties.stamina = int.Parse(bossArray[0]);
			m_BossProperties.observation = int.Parse(bossArray[1]);
			m_BossProperties.noise = int.Parse(bossArray[2]);
			
		}
		
		catch (System.IndexOutOfRangeException) {
			// Too few parts or fields ends the parse with no items, while header values already
			// read stay set. A non-numeric field is not caught here, and its FormatException
			// leaves the method.
			return;
		}
		
		
		string[] environmentItemsArray = mainArray[2].Split('#');
		for (int i = 0; i < environmentItemsArray.Length; i++) {
			
			// Empty pieces, such as the one after a trailing '#', are skipped.
			if (environmentItemsArray[i].CompareTo(string.Empty) == 0)
				continue;
			
			// The fields are, in order, type, x, y, rotation, dependency type, dependency x and
			// dependency y. For example, "3,2,5,90,4,1,1" is type 3 at (2,5) turned 90, depending
			// on a type 4 item at (1,1).
			string[] itemInformation = environmentItemsArray[i].Split(',');
			
			EnvironmentItemInformation item = new EnvironmentItemInformation(true);
			
			item.type = (EnvironmentEnums.eItemType)(int.Parse(itemInformation[0]));
			item.position.x = float.Parse(itemInformation[1]);
			item.position.y = float.Parse(itemInformation[2]);
			item.rotation = float.Parse(itemInformation[3]);
			item.dependancyType = (EnvironmentEnums.eItemType)(int.Parse(itemInformation[4]));
			item.dependancyPosition.x = float.Parse(itemInformation[5]);
			item.dependancyPosition.y = float.Parse(itemInformation[6]);
			
			m_EnvironmentItemsData.Add(item);
		}
	}

	#endregion


	#region Public Interface
	
	public List<EnvironmentItemInformation> GetEnvironmentItems() {

		return m_EnvironmentItemsData;
	}
	
	#endregion
}
