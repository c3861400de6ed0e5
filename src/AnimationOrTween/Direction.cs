/*
 * Names a playback direction as a signed value, with Toggle as zero.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
