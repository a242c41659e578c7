/*
 * Connects a Vuforia trackable to the scan flow. The component registers itself for the target's
 * tracking events. A detected, tracked or extended-tracked status shows a hidden object and asks
 * the scan controller to unlock the stored photo content. Any other status hides the object and
 * resets the scan status. The object's active state serves as the found/lost flag, so repeated
 * statuses of the same kind do nothing, and the game manager's unregister event lets it detach
 * this handler.
 */
using UnityEngine;
using Vuforia;

public class MarkerTrackingManager : MonoBehaviour, ITrackableEventHandler
{
    GameManager gameManager;
    [SerializeField] TrackableBehaviour trackableBehaviour;
    [SerializeField] GameObject markerHiddenObj;
    [SerializeField][ReadOnly] string _contentName;
    public string ContentName => _contentName;
    PhotoListData.PhotoListContent photoContent;

    void Awake()
    {
        gameManager = GameManager.Instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a TrackableBehaviour on the same object when none is assigned in the
        // inspector.
        if (trackableBehaviour == null)
        {
            trackableBehaviour = GetComponent<TrackableBehaviour>();
        }

        // Starts hidden so that the first found status triggers an unlock.
        markerHiddenObj.SetActive(false);

        trackableBehaviour.RegisterTrackableEventHandler(this);

        gameManager.unregisterTrackableEventHandler += UnregisterTrackableEventHandler;
    }

    /// <summary>
    /// Must run before tracking is found; otherwise UnlockMarkerFound receives a null content.
    /// </summary>
    public void Initialize(PhotoListData.PhotoListContent photoListContent)
    {
        photoContent = photoListContent;
    }

    public void UnregisterTrackableEventHandler()
    {
        trackableBehaviour.UnregisterTrackableEventHandler(this);
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        if (!markerHiddenObj.activeInHierarchy)
        {
            markerHiddenObj.SetActive(true);
            gameManager.scanController.UnlockMarkerFound(photoContent);
        }

    }

    private void OnTrackingLost()
    {
        if (markerHiddenObj.activeInHierarchy)
        {
            markerHiddenObj.SetActive(false);
            gameManager.scanController.ResetStatusInfo();
        }
    }
}
