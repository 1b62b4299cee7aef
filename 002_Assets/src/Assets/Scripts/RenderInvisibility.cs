/*
 * Switches the MeshRenderer material's alpha between the public alpha value and fully opaque,
 * keeping its RGB unchanged.
 */
using UnityEngine;

public class RenderInvisibility : MonoBehaviour {
public float alpha = 0.25f;
	void GoInvisible() {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		Color myColor = mr.material.color;
		myColor.a = alpha;
		mr.material.color = myColor;
	}
 
	void GoVisible() {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		Color myColor = mr.material.color;
		myColor.a = 1.0f;
		mr.material.color = myColor;
	}
}
