/*
 * Runs in the editor too, recomputing each frame the sorted, de-duplicated font sizes needed to
 * scale every original size to every supported screen width.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class FontSizeCheck : MonoBehaviour {
	
	public float[] supportedScreenWidths;
	public int[] originalFontSizes;
	public float[] newFontSizes;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		List<float> sWidths = new List<float>(supportedScreenWidths);
		List<int> fSizes = new List<int>(originalFontSizes);
		
		List<float> newFSizes = FontManager.Instance.CalculateNecessaryFontSizes(sWidths, fSizes);
		
		this.newFontSizes = newFSizes.ToArray();
	}
}
