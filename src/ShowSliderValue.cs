/*
 * Shows a slider's 0–1 value as a percentage on this object's Text.
 */
using UnityEngine;
using UnityEngine.UI; 

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {
	public void UpdateLabel (float value) {
		Text lbl = GetComponent<Text>();

		if (lbl != null) {
			// Example: 0.456 becomes 46%.
			lbl.text = Mathf.RoundToInt(value * 100f) + "%";
		}
	}
}
