using UnityEngine;

/// <summary>
/// Holds data by photo scriptable object.
/// This class is expected to only utilize getter.
/// </summary>
[CreateAssetMenu(fileName = "FrameData", menuName = "Add frame data", order = 1)]
public class FrameData : ScriptableObject {
	/// <summary>
	/// Index 0 here matches "no frame": FrameListController turns on framesObj[i-1] only for i
	/// above 0.
	/// </summary>
	[SerializeField] private Sprite[] _frameThumbnails;

	#region Getter
	/// <summary>
	/// Gets all frame thumbnails.
	/// </summary>
	/// <value>Frame sprite.</value>
	public Sprite[] FrameThumbnails { get { return _frameThumbnails; } }
	#endregion
}
