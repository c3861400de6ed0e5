using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// Internal interface for the MediaPlayer component
	/// This interface should be used to implement a OpenGL ES based media player for your own native library or plugin
	/// </summary>
	public interface IMediaPlayer
	{
		/// <summary>
		/// Update the player.  Called once per frame by the MediaPlayer component
		/// This should update your native library/plugin with the time etc
		/// </summary>
		void Update();

		/// <summary>
		/// Required to implement but not really used as all rendering of the media is carried out by the IMediaProducer passed into the InitialisePlayer method
		/// </summary>
		void Render();
	}

	/// <summary>
	/// Internal interface for the MediaPlayer component
	/// Used for passing textures and information about the stream that your own native player plugin provides into the main MediaPlayer component
	/// </summary>
	public interface IMediaProducer
	{
		/// <summary>
		/// Required to implement so the MediaPlayer can render your videos!
		/// This should return a Texture2D that contains the current frame to be rendered
		/// </summary>
		/// <returns>A Texture2D or null</returns>
		Texture GetTexture();

		/// <summary>
		/// A simple count that can represent the current position within the video.
		/// </summary>
		/// <returns>Integer value representing current frame</returns>
		int GetTextureFrameCount();

		/// <summary>
		/// Return true or false if your video requires a flip in the Y axis
		/// </summary>
		/// <returns>True or false</returns>
		bool RequiresVerticalFlip();
	}

	/// <summary>
	/// A representation of all the supported Platforms
	/// This should be used with all mod() calculations on the public Platform properties
	/// </summary>
	public enum Platform
	{
		/// <summary>
		/// Any Windows 
		/// </summary>
		Windows			= 0,
		/// <summary>
		/// Any OS X
		/// </summary>
		MacOSX			= 1,
		/// <summary>
		/// Any iOS
		/// </summary>
		iOS				= 2,
		/// <summary>
		/// Any tvOS
		/// </summary>
		tvOS			= 3,
		/// <summary>
		/// Any Android
		/// </summary>
		Android			= 4,

		/// <summary>
		/// Internal count
		/// </summary>
		Count			= 5,

		/// <summary>
		/// Considered Unknown / unsupported Platform
		/// </summary>
		Unknown = 100
	}

	/// <summary>
	/// Packing types for media supporting stero rendering
	/// </summary>
	public enum StereoPacking
	{
		/// <summary>
		/// Mono, no stereo packing
		/// </summary>
		None,
		/// <summary>
		/// Top/Bottom - Left/Right packing where the horizontal is cut exactly in half
		/// </summary>
		TopBottom,
		/// <summary>
		/// Left/Right - Left/Right packing where the vertical is cut exactly in half
		/// </summary>
		LeftRight,
	}
}
