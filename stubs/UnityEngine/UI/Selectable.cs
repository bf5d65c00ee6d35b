// Stand-in for Unity's UI Selectable, Button, Slider and InputField (engine not available here)
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Selectable
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		float m_Value;

		// Unity keeps the value inside [minValue, maxValue].
		public float value {
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}
