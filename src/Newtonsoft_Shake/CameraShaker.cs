using UnityEngine;
using System.Xml.Serialization;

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
