using UnityEngine;

/// <summary>
/// The store/build this copy of the game is, worked out from the engine's platform as a build
/// would have it. Web builds are the Facebook canvas, or Kongregate once KongregateHelper has heard
/// from the Kongregate page (that may happen after start-up, so it is read every time). A desktop
/// build is neither Facebook nor Kongregate and has no store: that is Amorgame, the portal build
/// (no free CP cells, "play on mobile" prompt, no purchase path in ItemGrid).
/// </summary>
public static class PlatformInfo
{
	public enum Platform
	{
		android,
		ios,
		canvas,
		kongregate,
		Amorgame
	}

	public static Platform currentPlatform
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return Platform.android;
				case RuntimePlatform.IPhonePlayer:
					return Platform.ios;
				case RuntimePlatform.WindowsWebPlayer:
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WebGLPlayer:
					return KongregateHelper.isKongregate ? Platform.kongregate : Platform.canvas;
				default:
					return Platform.Amorgame;
			}
		}
	}

	public static bool isMobile
	{
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	/// <summary>
	/// Whether the Facebook features can be used: always on the Facebook canvas; elsewhere only with
	/// the Facebook app on the device, which this machine does not have.
	/// </summary>
	public static bool isFacebookInstalled
	{
		get { return currentPlatform == Platform.canvas; }
	}
}
