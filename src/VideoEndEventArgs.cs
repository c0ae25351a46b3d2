/*
 * Carries the VideoResult reported when a video ends.
 */
using System;

public class VideoEndEventArgs : EventArgs
{
	public VideoResult Result { get; private set; }

	public VideoEndEventArgs(VideoResult result)
	{
		Result = result;
	}
}
