/*
 * Recolors this object from UI slider callbacks, or to a random color when it is clicked. The
 * target is the Renderer's material if there is one, and otherwise a Light. Each slider method
 * changes one channel of the current color and keeps the other channels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeColor : MonoBehaviour, IPointerClickHandler {
	void OnEnable () {
	}
	public void SetRed (float value) {
		OnValueChanged(value, 0);
	}

	public void SetGreen (float value) {
		OnValueChanged(value, 1);
	}

	public void SetBlue (float value) {
		OnValueChanged(value, 2);
	}

	/// <summary>
	/// channel uses Color's indexer: 0 red, 1 green, 2 blue. If there is neither component, the
	/// change goes to a local white copy and is dropped.
	/// </summary>
	public void OnValueChanged (float value, int channel) {
		var color = Color.white;

		if (GetComponent<Renderer>() != null) {
			// Reading Renderer.material gives this renderer its own material instance, so objects
			// that share the material keep their color.
			color = GetComponent<Renderer>().material.color;
		} else if (GetComponent<Light>() != null) {
			color = GetComponent<Light>().color;
		}	
		
		color[channel] = value;

		if (GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().material.color = color;
		} else if (GetComponent<Light>() != null) {
			GetComponent<Light>().color = color;
		}
	}

	public void OnPointerClick (PointerEventData data) {
		if (GetComponent<Renderer>() != null) {
			// The alpha is fixed at 1, so a random color is always opaque.
			GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1);
		} else if (GetComponent<Light>() != null) {
			GetComponent<Light>().color = new Color(Random.value, Random.value, Random.value, 1);
		}
	}
}
