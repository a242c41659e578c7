/// <summary>
/// The scenes by build index; scene 0 is the splash, which loads MENU.
/// </summary>
public enum SceneRegistered {
	MENU = 1,
	SCAN,
	FRAME,
	PHOTO
}
