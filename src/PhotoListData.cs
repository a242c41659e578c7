/*
 * A ScriptableObject asset that holds an editor-filled array of photo contents, each with a name,
 * a companion prefab and a marker target prefab. The contents are exposed by index, by count, as
 * the whole array and by name lookup.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ContentData", menuName = "Add content data")]
public class PhotoListData : ScriptableObject
{
    [System.Serializable]
    public class PhotoListContent
    {
        [SerializeField] string name;
        [SerializeField] GameObject companionPrefab;
        [SerializeField] MarkerTrackingManager markerTargetPrefab;

        /// <summary>
        /// NonSerialized, so it is never stored in the asset and starts false until loaded from
        /// saved preferences.
        /// </summary>
        [System.NonSerialized] public bool isUnlocked;

        public string Name => name;
        public GameObject CompanionPrefab => companionPrefab;
        public MarkerTrackingManager MarkerTargetPrefab => markerTargetPrefab;
    }

    [SerializeField] PhotoListContent[] photoListContents;
    public PhotoListContent this[int idx] => photoListContents[idx];
    public int Length => photoListContents.Length;

    public PhotoListContent[] AllContent => photoListContents;

    /// <summary>
    /// A linear search that returns the first content whose name matches exactly, or null when none
    /// does; with duplicate names, later entries are never found.
    /// </summary>
    public PhotoListContent FindContentByName(string name)
    {
        foreach (PhotoListContent content in photoListContents)
        {
            if (content.Name == name)
            {
                return content;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the asset's object name, not a content name.
    /// </summary>
    public string getName()
    {
        return name;
    }
}
