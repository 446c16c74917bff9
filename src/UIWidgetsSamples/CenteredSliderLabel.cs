/*
 * Keeps a Text label showing the integer value of the CenteredSlider on the same GameObject,
 * listening to OnValuesChange while this component lives.
 */
namespace UIWidgetsSamples {
	using UIWidgets;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Display label for the CenteredSlider.
	/// </summary>
	[RequireComponent(typeof(CenteredSlider))]
	public class CenteredSliderLabel : MonoBehaviour {
		/// <summary>
		/// Slider label.
		/// </summary>
		[SerializeField]
		Text label;

		/// <summary>
		/// Slider.
		/// </summary>
		CenteredSlider slider;

		void Start()
		{
			slider = GetComponent<CenteredSlider>();
			if (slider!=null) {
				slider.OnValuesChange.AddListener(ValueChanged);
				// Called directly once so the label shows the starting value before any change.
				ValueChanged(slider.Value);
			}
		}

		void ValueChanged(int value)
		{
			label.text = value.ToString();
		}

		void OnDestroy()
		{
			if (slider != null) {
				// Unhooking keeps the slider from calling into a destroyed component.
				slider.OnValuesChange.RemoveListener(ValueChanged);
			}
		}
	}
}
