using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Animations will enable the game objects, while having the initial values of the animation right at frame 0
	/// Because of this, any Activate and Deactivate calls should be modified by what the EnableCondition is set to.
	/// </summary>

	public enum EnableCondition
	{
        /// <summary>
        /// Do nothing
        /// </summary>
		DoNothing,
        /// <summary>
        /// Enable object then play
        /// </summary>
        EnableThenPlay,
        /// <summary>
        /// Ignores disabled state
        /// </summary>
        IgnoreDisabledState,
	}
}
