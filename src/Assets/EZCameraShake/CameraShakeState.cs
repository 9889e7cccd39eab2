/*
 * Names four camera shake phases, stored as integers zero through three.
 */
using UnityEngine;

namespace EZCameraShake
{
	public enum CameraShakeState
	{
		FadingIn = 0,
		FadingOut = 1,
		Sustained = 2,
		Inactive = 3,
	}
}
