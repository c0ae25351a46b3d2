namespace Crystal
{
	/// <summary>
	/// A screen capture that can be started, stopped and cleared (CaptureAnim, CaptureImg).
	/// </summary>
	public interface ICapture
	{
		void Activate();
		void Deactivate();
		void Clear();
	}
}
