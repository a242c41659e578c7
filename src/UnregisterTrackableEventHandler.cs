/// <summary>
/// Each marker adds its own unregister call, so the scan scene can detach them all at once.
/// </summary>
public delegate void UnregisterTrackableEventHandler ();
