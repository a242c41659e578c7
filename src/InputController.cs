/*
 * Two TouchScript gestures drive a pivot-and-camera rig. The manipulation gesture spins the pivot
 * about Y with horizontal drags and scales the companion holder with pinches. The two-finger
 * gesture pans the pivot. Both handlers ignore input unless isActionEnabled is set. Start records
 * the rig's pose, and Reset restores it with unit scale.
 */
using UnityEngine;
using TouchScript.Gestures;

public class InputController : MonoBehaviour {

	private GameManager gameManager;

	[SerializeField] private ScreenTransformGesture TwoFingerMoveGesture;
	[SerializeField] private ScreenTransformGesture ManipulationGesture;
	[SerializeField] private float PanSpeed = 50f;
	[SerializeField] private float RotationSpeed = 200f;
	[SerializeField] private float ZoomSpeed = 10f;
	[SerializeField,Range(0.01F,1F)] private float minZoomDistance = 0.01F;

	[SerializeField] private Transform pivot;
	[SerializeField] private Transform cam;
	private float defZoomScale;
	private Vector3 defPivotLoc;
	private Quaternion defPivotRot;
	private Vector3 defCamLoc;
	private Quaternion defCamRot;

	void Awake(){
		gameManager = GameManager.Instance;
		gameManager.inputController = this;
	}

	// Use this for initialization
	void Start () {
		// Distance of the camera from (0,1,0) at start. It is the baseline that makes the pan
		// factor 1 at the starting zoom.
		defZoomScale = (cam.transform.localPosition - new Vector3(0,1,0)).magnitude;

		defPivotLoc = pivot.localPosition;
		defPivotRot = pivot.localRotation;
		defCamLoc = cam.localPosition;
		defCamRot = cam.localRotation;
	}

	void OnEnable()
	{
		// Subscribed in OnEnable and removed in OnDisable so a disabled controller gets no gesture
		// events.
		TwoFingerMoveGesture.Transformed += TwoFingerTransformHandler;
		ManipulationGesture.Transformed += ManipulationTransformedHandler;
	}

	void OnDisable()
	{
		TwoFingerMoveGesture.Transformed -= TwoFingerTransformHandler;
		ManipulationGesture.Transformed -= ManipulationTransformedHandler;
	}

	private void ManipulationTransformedHandler(object sender, System.EventArgs e)
	{
		if(!gameManager.isActionEnabled) return;

		// A drag across the full screen width turns the pivot by RotationSpeed degrees; half the
		// width turns it -100 degrees at the default 200.
		Quaternion rot = Quaternion.Euler(0f, (-ManipulationGesture.DeltaPosition.x / Screen.width) * RotationSpeed, 0f);
		pivot.localRotation *= rot;

		Vector3 currentScale = gameManager.photoController.transCompanionHolder.localScale;
		// A DeltaScale of 1 means no pinch. 1.05 with ZoomSpeed 10 adds 0.5 to each axis.
		currentScale += Vector3.one * (ManipulationGesture.DeltaScale - 1f) * ZoomSpeed;

		// Only x is checked, and all axes are reset to the minimum together.
		if (currentScale.x < minZoomDistance) {
			currentScale = Vector3.one * minZoomDistance;
		}

		gameManager.photoController.transCompanionHolder.localScale = currentScale;
	}

	private void TwoFingerTransformHandler(object sender, System.EventArgs e)
	{
		if(!gameManager.isActionEnabled) return;

		// The pan is in pivot space and multiplied by the camera's current distance over the
		// starting distance.
		pivot.localPosition -= (pivot.rotation * TwoFingerMoveGesture.DeltaPosition) * PanSpeed * ((cam.transform.localPosition - new Vector3(0,1,0)).magnitude/defZoomScale);

	}

	public void Reset(){
		// reset pivot
		pivot.localPosition = defPivotLoc;
		pivot.localRotation = defPivotRot;
		cam.localPosition = defCamLoc;
		cam.localRotation = defCamRot;

		// reset scale
		gameManager.photoController.transCompanionHolder.localScale = Vector3.one;
	}
}
