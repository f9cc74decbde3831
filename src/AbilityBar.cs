/*
 * Shows one of three looks on an upgrade bar and remembers the state so GetState can report it;
 * SetState picks one sprite name and applies it to the bar sprite and to all four button sprites.
 */
using UnityEngine;

public class AbilityBar : MonoBehaviour
{
	public UIButton Button;

	public enum eAbilityBarState
	{
		ON = 0,
		OFF,
		DISABLED
	}

	[SerializeField]
	private UISprite m_Sprite;
	private eAbilityBarState m_state;

	void Awake()
	{
		// Only the field is set here; the sprites keep their scene values until SetState is first
		// called.
		m_state = eAbilityBarState.DISABLED;
	}

	public eAbilityBarState GetState()
	{
		return m_state;
	}

	public void SetState(eAbilityBarState state)
	{
		m_state = state;
		switch(state)
		{
			case AbilityBar.eAbilityBarState.ON:
				Button.isEnabled = true;
				m_Sprite.spriteName = "upgrade_bar_green";
				// The same name goes to the normal, hover, pressed and disabled sprites, so the
				// bar keeps its look under the pointer.
				Button.normalSprite = "upgrade_bar_green";
				Button.hoverSprite = "upgrade_bar_green";
				Button.pressedSprite = "upgrade_bar_green";
				Button.disabledSprite = "upgrade_bar_green";
			break;
			case AbilityBar.eAbilityBarState.OFF:
				Button.isEnabled = true;
				m_Sprite.spriteName = "upgrade_bar_black";
				Button.normalSprite = "upgrade_bar_black";
				Button.hoverSprite = "upgrade_bar_black";
				Button.pressedSprite = "upgrade_bar_black";
				Button.disabledSprite = "upgrade_bar_black";
			break;
			case AbilityBar.eAbilityBarState.DISABLED:
				Button.isEnabled = true;
				m_Sprite.spriteName = "upgrade_bar_disabled";
				Button.normalSprite = "upgrade_bar_disabled";
				Button.hoverSprite = "upgrade_bar_disabled";
				Button.pressedSprite = "upgrade_bar_disabled";
				Button.disabledSprite = "upgrade_bar_disabled";
				break;
		}
	}
}
