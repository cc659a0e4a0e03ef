using UnityEngine;
using System.Collections.Generic;
using System;

public static class Utilities {
	//takes an angle, returns a number between 0 and 360
	public static float ConstrainAngle(float angle) {
		if(angle < 0) {
			return angle + 360;
		} else if(angle > 360) {
			return angle-360;
		} else {
			return angle;
		}
	}

	//overload for ints, takes an angle, returns a number between 0 and 360
	public static int ConstrainAngle(int angle) {
		if(angle < 0) {
			return angle + 360;
		} else if(angle > 360) {
			return angle-360;
		} else {
			return angle;
		}
	}
	
	//takes a list of GameObjects and removes null and duplicates
	public static void CleanList(List<GameObject> list) {
		//increment through looking for null pointers
		for(int i = 0; i < list.Count; i++) {
			if(list[i] == null) {
				list.RemoveAt(i);
				// Step back so the element shifted into index i gets checked.
				i--;
			} else {
				int identical = list.FindAll(o => o == list[i]).Count;
				if(identical > 1) {
					list.RemoveAt(i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Moves each RGB channel toward white by fade and keeps alpha; r 0.2 with fade 0.5 gives 0.6.
	/// The 255 scaling cancels out.
	/// </summary>
	public static Color FadeColor(Color color, float fade = 0.5f) {
		Vector3 colorVec = new Vector3(color.r*255, color.g*255, color.b*255);
		colorVec.x += (255-colorVec.x)*fade;
		colorVec.y += (255-colorVec.y)*fade;
		colorVec.z += (255-colorVec.z)*fade;
		colorVec /= 255;
		color.r = colorVec.x;
		color.g = colorVec.y;
		color.b = colorVec.z;
		return color;
	}

	/// <summary>
	/// Bearing in degrees clockwise from +y: (0,1) is 0, (1,0) is 90, (0,-1) is 180, (-1,0) is 270;
	/// equal points give 0.
	/// </summary>
	public static float FindAngle(Vector2 from, Vector2 to) {
		float dx = to.x - from.x;
		float dy = to.y - from.y;
		float deg = 0;

		if(dy != 0 && dx !=0) {
			// Both scale by the same factor, so the ratio dx/dy is unchanged.
			dx *= Mathf.Deg2Rad;
			dy *= Mathf.Deg2Rad;
			deg = Mathf.Atan(dx/dy)*Mathf.Rad2Deg;
			if(dx < 0 && dy > 0) deg = ConstrainAngle(deg);
			else if(dx > 0 && dy < 0) deg = 180+deg;
			else if(dx < 0 && dy < 0) deg += 180;
		} else if(dx == 0 && dy != 0) {
			if(dy < 0) deg = 180;
		} else if(dy == 0 && dx != 0) {
			if(dx > 0) deg = 90;
			else deg = 270;
		}
		return deg;
	}

}
