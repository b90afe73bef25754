/*
 * Names five camera shake kinds, followed by a trailing count member.
 */
using UnityEngine;

namespace Ralvelia{
	public enum CameraShakeType{
		STANDARD_DROP,
		GRAY_EXPLOSION,
		BOMB_EXPLOSION,
		WIPER_EXPLOSION,
		QUICK_EXPLOSION,
		NUM_CAMERA_SHAKE_TYPES
	}
	
}
