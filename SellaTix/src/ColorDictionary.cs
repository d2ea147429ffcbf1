/*
 * Maps string names to Unity colors, can copy entries from another dictionary, and looks names up
 * without throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorDictionary : Dictionary<string, Color> {
	public ColorDictionary() {

	}

	public ColorDictionary(Dictionary<string, Color> source) {
		foreach (var item in source)
		{
			this.Add(item.Key, item.Value);	
		}
	}

	/// <summary>
	/// Gets the color.
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="name">Name.</param>
	public Color GetColor(string name) {
		if(ContainsKey(name)) {
			return this[name];
		}
		// A missing name yields new Color(), with all components zero, which is transparent black.
		return new Color();
	}
}
