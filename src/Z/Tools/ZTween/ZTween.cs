/*
 * Animates a Vector3, either between two values or along a Catmull-Rom curve through an array of
 * points, and writes each frame's result to a transform, rect transform, sprite renderer, UI
 * graphic or audio source, or hands it to update callbacks. An internal Initialize overload picks
 * the target, resets the settings and prepares the values, and chained setter calls adjust delay,
 * loops, ping-pong, easing and callbacks. Update, given scaled and unscaled frame time, runs the
 * delay, advances the clock, eases, applies the value and handles leg ends, loops and finish.
 * Dispose clears targets and callbacks and marks the tween inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Z.Tools.ZTween {
    /// <summary>
    /// ZTween class, responsible for animate objects using a "sugar syntax" easy to use. 
    /// </summary>
    public class ZTween {
        #region References

        /// <summary>
        /// Update reads only the target reference that matches actionType. Each Initialize overload
        /// with a target sets one of these five, and Dispose sets all five back to null.
        /// </summary>
        private Transform transform;
        private AudioSource audioSource;
        private SpriteRenderer spriteRenderer;
        private RectTransform rectTransform;
        private Graphic graphic;

        /// <summary>
        /// Start of the eased range. For a path tween it is 0, so the eased x runs from 0 to 1 and
        /// becomes the position along the path.
        /// </summary>
        private Vector3 valueZTweenFrom;
        /// <summary>
        /// End of the eased range. For a rotation it holds the target after GetClosestRotation, and
        /// for SHAKE and PUNCH it is used as the swing amplitude rather than as an end point.
        /// </summary>
        private Vector3 valueZTweenTo;
        /// <summary>
        /// Path points copied in at indices 1 to n, with one extra control point before and one
        /// after, so every Catmull-Rom segment has the four points it needs.
        /// </summary>
        private Vector3[] valuesZTweenFromTo;
        /// <summary>
        /// Running share of the sampled path length at each of the 20 samples, so the last entry
        /// adds up to about 1.
        /// </summary>
        private float[] lengthsRatioValues;
        /// <summary>
        /// Straight-line distance from the previous sample to this one; entry 0 has no previous
        /// sample and stays 0.
        /// </summary>
        private float[] lengthsValues;
        /// <summary>
        /// Sum of lengthsValues, used as the divisor that turns lengths into ratios.
        /// </summary>
        private float totalLengthValue;
        /// <summary>
        /// Number of curve segments, one fewer than the number of path points.
        /// </summary>
        private int numSectionsValue;
        /// <summary>
        /// Segment index chosen by the most recent Interpolate call; working state only.
        /// </summary>
        private int idxValue;

        #endregion

        #region Variables

        /// <summary>
        /// Seconds for one leg. A ping-pong round trip is two legs and takes twice this.
        /// </summary>
        private float timeLength = 1.0f;
        /// <summary>
        /// +1 while running forward and -1 on a ping-pong return leg. It multiplies the frame time
        /// added to tick, so tick counts down on the way back.
        /// </summary>
        private int direction = 1;

        /// <summary>
        /// When isAutoDisposeUseMonitoredGO is set, Update disposes the tween on the first frame
        /// this object compares equal to null. Unity's overloaded equality makes a destroyed object
        /// compare equal to null.
        /// </summary>
        private GameObject goAutoDispose;
        private bool isAutoDisposeUseMonitoredGO;
        /// <summary>
        /// Dispose on final completion. The isAutoDispose property also reports true while an
        /// object is monitored.
        /// </summary>
        private bool _isAutoDispose = true;
        
        /// <summary>
        /// True from Initialize until Dispose.
        /// </summary>
        private bool _isZTweenActive;
        /// <summary>
        /// Set on the frame a leg reaches its end and cleared again when another leg or pass
        /// follows. It stays true only after the last pass, or after Stop.
        /// </summary>
        private bool _isZTweenFinished = true;

        private ZTweenEaseType easeType;
        private ZTweenActionType actionType;
        /// <summary>
        /// Total passes, reloaded into loopCount by Play, Stop and Restart. 0 repeats without end,
        /// and with ping-pong a pass is a full round trip.
        /// </summary>
        private uint loopTotal;

        private bool _isPingPong;
        /// <summary>
        /// When set, the start delay runs again before each new pass.
        /// </summary>
        private bool isUseDelayOnLoop;
        /// <summary>
        /// When set, the start delay runs again before each ping-pong return leg.
        /// </summary>
        private bool isUseDelayOnPingPong;

        /// <summary>
        /// On a path tween, turns the target toward a point slightly ahead on the path every frame.
        /// </summary>
        private bool isOrientToPath;
        private bool isIgnoreTimeScale;

        /// <summary>
        /// Configured delay in seconds. SetDelay, Play, Stop and Restart reload tickDelay from it.
        /// </summary>
        private float timeDelayLength;

        /// <summary>
        /// Checked near the top of Update. While it is set, neither the delay nor the clock
        /// advances and nothing is written.
        /// </summary>
        private bool _isPause;
        /// <summary>
        /// Passes left, counting the current one. 1 means this is the last pass, and 0 is never
        /// counted down.
        /// </summary>
        private uint loopCount;

        /// <summary>
        /// Gate for the update callbacks. Any SetOnUpdate call sets it, and
        /// InitializeZTweenProperties clears it.
        /// </summary>
        private bool isHasCallbackUpdate;
        /// <summary>
        /// Axis selection for every ease except LINEAR and the default case. x is always eased, y
        /// when either flag is set, and z only with isUseVector3; skipped axes come out as 0.
        /// Rotation retargeting uses the same rule.
        /// </summary>
        private bool isUseVector2;
        private bool isUseVector3;

        /// <summary>
        /// Set by the array Initialize overloads. It makes Update read the eased x as a position
        /// along the path.
        /// </summary>
        private bool isUseArrayValues;

        #endregion

        /// <summary>
        /// Change from start to end, used by LINEAR, the QUAD eases and the default case. SHAKE and
        /// PUNCH overwrite it with valueZTweenTo every frame.
        /// </summary>
        private Vector3 valueDiff;
        /// <summary>
        /// Value computed for the current frame; it is written to the target and passed to the
        /// update callbacks.
        /// </summary>
        private Vector3 valueZTweenCurrent;

        /// <summary>
        /// Time into the current leg. Once a leg end has been handled it lies between 0 and
        /// timeLength.
        /// </summary>
        private float tick;
        /// <summary>
        /// Delay time left. The clock advances only once this reaches 0 or less.
        /// </summary>
        private float tickDelay;
        /// <summary>
        /// Progress from 0 to 1 that the eases read. On a path tween it is replaced by the eased x.
        /// </summary>
        private float ratioZTween;
        /// <summary>
        /// Frame time chosen for this frame, either the scaled or the unscaled value.
        /// </summary>
        private float usedDeltaTime;

        /// <summary>
        /// Time subtracted from the next pass's delay when a delayed pass starts.
        /// </summary>
        private float tickOnFinishLeft;

        #region Social Callbacks

        /// <summary>
        /// When one of these flags is set, the matching object below is checked before its callback
        /// runs. If that object is null or destroyed, the tween is disposed instead of calling
        /// back.
        /// </summary>
        private bool isCheckOnFinish;
        private bool isCheckOnStartPingPong;
        private bool isCheckOnStartLoop;
        private bool isCheckOnUpdateFloat;
        private bool isCheckOnUpdateVector2;
        private bool isCheckOnUpdateVector3;

        #endregion

        #region Auto verification

        /// <summary>
        /// Objects checked by the flags above; the two-argument callback setters fill them in.
        /// </summary>
        private GameObject goOnFinish;
        private GameObject goOnStartPingPong;
        private GameObject goOnStartLoop;
        private GameObject goOnUpdateFloat;
        private GameObject goOnUpdateVector2;
        private GameObject goOnUpdateVector3;

        #endregion

        #region Delegates

        /// <summary>
        /// Every callback here is cleared by InitializeZTweenProperties and by Dispose.
        /// </summary>
        private System.Action onFinish;
        /// <summary>
        /// Receives the new direction: -1 when a return leg starts and 1 when a new round trip
        /// starts.
        /// </summary>
        private System.Action<int> onStartPingPong;
        /// <summary>
        /// Receives loopCount after it has been counted down, which is the number of passes left
        /// including the one starting. On an endless tween it receives 0.
        /// </summary>
        private System.Action<uint> onStartLoop;
        private System.Action<float> onUpdateFloat;
        private System.Action<Vector2> onUpdateVector2;
        private System.Action<Vector3> onUpdateVector3;

        #endregion

        #region Debug

        /// <summary>
        /// Is ZTween auto disposed?
        /// </summary>
        public bool isAutoDispose { get { return _isAutoDispose || isAutoDisposeUseMonitoredGO; } }

        /// <summary>
        /// Is ZTween active and playing?
        /// </summary>
        public bool isZTweenActive { get { return _isZTweenActive; } }

        /// <summary>
        /// Is ZTween Finished?
        /// </summary>
        public bool isZTweenFinished { get { return _isZTweenFinished; } }

        /// <summary>
        /// Is ping pong?
        /// </summary>
        public bool isPingPong { get { return _isPingPong; } }

        /// <summary>
        /// Is ZTween is paused?
        /// </summary>
        private bool isPause { get { return _isPause; } }

        #endregion

        /// <summary>
        /// ZTween class instance.
        /// </summary>
        public ZTween() { }

        #region Setup Initializer

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // The value-only overloads have no target, so no object is watched for destruction.
            goAutoDispose = null;
            isAutoDisposeUseMonitoredGO = false;

            // Properties must be set first, because InitializeZTweenValues reads the actionType
            // and axis flags set there.
            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            goAutoDispose = null;
            isAutoDisposeUseMonitoredGO = false;

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(AudioSource audioSource, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // This target is used only by AUDIO_VOLUME.
            if( audioSource != null ) {
                this.audioSource = audioSource;

                // Watching the target's GameObject means that destroying it disposes the tween on
                // the next Update.
                goAutoDispose = audioSource.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(AudioSource audioSource, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            if( audioSource != null ) {
                this.audioSource = audioSource;

                goAutoDispose = audioSource.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Transform transform, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // This target is used by the position, local position, rotation, local rotation and
            // local scale actions.
            if( transform != null ) {
                this.transform = transform;

                goAutoDispose = transform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Transform transform, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            if( transform != null ) {
                this.transform = transform;

                goAutoDispose = transform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(SpriteRenderer spriteRenderer, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // This target is used by COLOR_SPRITE and ALPHA_SPRITE.
            if( spriteRenderer != null ) {
                this.spriteRenderer = spriteRenderer;

                goAutoDispose = spriteRenderer.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(SpriteRenderer spriteRenderer, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            if( spriteRenderer != null ) {
                this.spriteRenderer = spriteRenderer;

                goAutoDispose = spriteRenderer.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(RectTransform rectTransform, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // This target is used by the two anchored position actions.
            if( rectTransform != null ) {
                this.rectTransform = rectTransform;

                goAutoDispose = rectTransform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(RectTransform rectTransform, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            if( rectTransform != null ) {
                this.rectTransform = rectTransform;

                goAutoDispose = rectTransform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with a start and end position, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Graphic graphic, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // This target is used by COLOR_UI and ALPHA_UI.
            if( graphic != null ) {
                this.graphic = graphic;

                goAutoDispose = graphic.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Initialize ZTween with an array of values, length of animation and if is to use Vector3 for animate.
        /// </summary>
        internal ZTween Initialize(Graphic graphic, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            if( graphic != null ) {
                this.graphic = graphic;

                goAutoDispose = graphic.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// Initialize ZTween values.
        /// </summary>
        private void InitializeZTweenValues(Vector3 valueFrom, Vector3 valueTo) {
            // Turns path mode off, since an earlier array Initialize on the same instance may have
            // turned it on.
            isUseArrayValues = false;

            // Rotations are retargeted per axis with GetClosestRotation so the tween turns the
            // short way. For example, from 350 to 10 the target becomes 370, a 20 degree turn
            // instead of 340. Axes not enabled by the Vector2 and Vector3 flags are set to 0.
            if( actionType == ZTweenActionType.TRANSFORM_ROTATION || actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL ) {
                valueZTweenFrom = valueFrom;
                valueZTweenTo = new Vector3(GetClosestRotation(valueFrom.x, valueTo.x),
                                            !isUseVector2 && !isUseVector3 ? 0.0f : GetClosestRotation(valueFrom.y, valueTo.y),
                                            !isUseVector3 ? 0.0f : GetClosestRotation(valueFrom.z, valueTo.z));

                // valueDiff is taken from the adjusted target. The linear and quad eases use
                // valueDiff, while the other eases use valueZTweenTo.
                valueDiff = valueZTweenTo - valueFrom;
            }
            else {
                // Other actions keep the values exactly as given, on all three axes.
                valueZTweenFrom = valueFrom;
                valueZTweenTo = valueTo;

                valueDiff = valueTo - valueFrom;
            }
        }

        /// <summary>
        /// Initialize ZTween values.
        /// </summary>
        private void InitializeZTweenValues(Vector3[] values) {
            // Path mode: the eased value runs from 0 to (1,0,0), and Update later turns its x into
            // a point with GetPoint.
            isUseArrayValues = true;

            valueZTweenFrom = Vector3.zero;
            valueZTweenTo = new Vector3(1.0f, 0.0f, 0.0f);
            valueDiff = valueZTweenTo - valueZTweenFrom;
            
            // Each rotation point is retargeted against the point before it, which has already
            // been adjusted, so the path turns the short way step by step. The adjusted angles are
            // written back into the caller's array.
            if( actionType == ZTweenActionType.TRANSFORM_ROTATION || actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL ) {
                for( int i = 1; i < values.Length; i++ ) {
                    values[i] = new Vector3(GetClosestRotation(values[i - 1].x, values[i].x),
                                            !isUseVector2 && !isUseVector3 ? 0.0f : GetClosestRotation(values[i - 1].y, values[i].y),
                                            !isUseVector3 ? 0.0f : GetClosestRotation(values[i - 1].z, values[i].z));
                }
            }

            // Two slots more than the input: the points sit at indices 1 to n, and the two ends
            // get extra control points. The path needs at least two points.
            valuesZTweenFromTo = new Vector3[values.Length + 2];
            System.Array.Copy(values, 0, valuesZTweenFromTo, 1, values.Length);

            // A path whose first and last points are equal is treated as closed. Each outer
            // control point is the neighbour across the join, so the curve meets itself smoothly.
            if( valuesZTweenFromTo[1] == valuesZTweenFromTo[valuesZTweenFromTo.Length - 2] ) {
                valuesZTweenFromTo[0] = valuesZTweenFromTo[valuesZTweenFromTo.Length - 3];
                valuesZTweenFromTo[valuesZTweenFromTo.Length - 1] = valuesZTweenFromTo[2];
            }
            else {
                // An open path mirrors the second point through the first, and the second-to-last
                // point through the last. For example, points (0,0), (1,0), (2,0) become (-1,0),
                // (0,0), (1,0), (2,0), (3,0).
                valuesZTweenFromTo[0] = valuesZTweenFromTo[1] + (valuesZTweenFromTo[1] - valuesZTweenFromTo[2]);
                valuesZTweenFromTo[valuesZTweenFromTo.Length - 1] = valuesZTweenFromTo[valuesZTweenFromTo.Length - 2] + (valuesZTweenFromTo[valuesZTweenFromTo.Length - 2] - valuesZTweenFromTo[valuesZTweenFromTo.Length - 3]);
            }

            // Number of samples used to measure the path length.
            const int detail = 20;

            // n points give n-1 segments, and Interpolate spreads fractions from 0 to 1 across
            // them evenly.
            numSectionsValue = valuesZTweenFromTo.Length - 3;
            lengthsRatioValues = new float[detail];
            lengthsValues = new float[detail];

            Vector3 prevValue = default(Vector3);
            totalLengthValue = 0;

            // Samples the curve at fractions 0, 0.05 and so on up to 0.95. It records the
            // straight-line distance from each sample to the one before and adds them up as the
            // approximate path length.
            for( int i = 0; i < detail; i++ ) {
                var fract = (float)i * 1.0F / detail;
                var value = Interpolate(fract);

                if( i >= 1 ) {
                    lengthsValues[i] = (value - prevValue).magnitude;
                }

                totalLengthValue += lengthsValues[i];
                prevValue = value;
            }

            float rat = 0.0F;

            // Turns the lengths into running fractions of the total. For example, lengths 0, 2, 2
            // would give entries 0, 0.5, 1.
            for( int j = 0; j < lengthsValues.Length; j++ ) {
                idxValue = 0;

                float ratio = lengthsValues[j] / totalLengthValue;
                rat += ratio;
                lengthsRatioValues[j] = rat;
            }
        }

        /// <summary>
        /// Initialize ZTween properties.
        /// </summary>
        private void InitializeZTweenProperties(float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE) {
            // Marks the tween running and not finished. An Initialize call also serves as a reset,
            // so the settings below go back to their defaults.
            _isZTweenActive = true;
            _isZTweenFinished = false;

            this.timeLength = timeLength;
            isIgnoreTimeScale = false;

            this.isUseVector2 = isUseVector2;
            this.isUseVector3 = isUseVector3;
            this.actionType = actionType;

            // Start with no delay, one pass, forward direction and linear easing. _isPause,
            // isUseDelayOnLoop, isUseDelayOnPingPong and isOrientToPath are not touched here, so a
            // tween that was paused when it finished stays paused until Play, Resume or Restart.
            timeDelayLength = 0;
            tick = 0.0f;
            tickDelay = 0.0f;
            direction = 1;
            ratioZTween = 0.0f;
            loopTotal = 1;
            loopCount = 1;
            isHasCallbackUpdate = false;
            // Auto dispose is turned back on even after an earlier SetAutoDispose(false). The
            // object watch is set by the Initialize overload itself.
            _isAutoDispose = true;
            _isPingPong = false;

            easeType = ZTweenEaseType.LINEAR;

            // Watch flags, watched objects and callbacks are all cleared, so a reused instance
            // keeps none of its earlier listeners.
            isCheckOnFinish = false;
            isCheckOnStartPingPong = false;
            isCheckOnStartLoop = false;
            isCheckOnUpdateFloat = false;
            isCheckOnUpdateVector2 = false;
            isCheckOnUpdateVector3 = false;

            if( goOnFinish != null ) { goOnFinish = null; }
            if( goOnStartPingPong != null ) { goOnStartPingPong = null; }
            if( goOnStartLoop != null ) { goOnStartLoop = null; }
            if( goOnUpdateFloat != null ) { goOnUpdateFloat = null; }
            if( goOnUpdateVector2 != null ) { goOnUpdateVector2 = null; }
            if( goOnUpdateVector3 != null ) { goOnUpdateVector3 = null; }

            if( onFinish != null ) { onFinish = null; }
            if( onStartPingPong != null ) { onStartPingPong = null; }
            if( onStartLoop != null ) { onStartLoop = null; }
            if( onUpdateFloat != null ) { onUpdateFloat = null; }
            if( onUpdateVector2 != null ) { onUpdateVector2 = null; }
            if( onUpdateVector3 != null ) { onUpdateVector3 = null; }
        }

        #endregion

        #region Start, Update and Reset

        /// <summary>
        /// Dispose ZTween class.
        /// </summary>
        public void Dispose() {
            // Marks the tween inactive and unfinished, and drops the targets and callbacks. Update
            // writes through these references, so a tween with a target action needs a new
            // Initialize before it runs again.
            if( _isZTweenActive ) { _isZTweenActive = false; }
            _isZTweenFinished = false;

            if( transform != null ) { transform = null; }
            if( audioSource != null ) { audioSource = null; }
            if( spriteRenderer != null ) { spriteRenderer = null; }
            if( rectTransform != null ) { rectTransform = null; }
            if( graphic != null ) { graphic = null; }

            if( onFinish != null ) { onFinish = null; }
            if( onStartPingPong != null ) { onStartPingPong = null; }
            if( onStartLoop != null ) { onStartLoop = null; }
            if( onUpdateFloat != null ) { onUpdateFloat = null; }
            if( onUpdateVector2 != null ) { onUpdateVector2 = null; }
            if( onUpdateVector3 != null ) { onUpdateVector3 = null; }
        }

        #endregion

        #region User Interaction

        /// <summary>
        /// Set if is to auto destroy ZTween instance when the animation to complete.
        /// </summary>
        public ZTween SetAutoDispose(GameObject monitoredGameObject) {
            // Ties the tween's lifetime to the given object instead of to completion. On finish
            // the tween is only paused, and the first Update after the object is destroyed
            // disposes it. That check runs before the pause check, so a paused tween is disposed
            // too.
            goAutoDispose = monitoredGameObject;
            isAutoDisposeUseMonitoredGO = true;

            _isAutoDispose = false;

            return this;
        }

        /// <summary>
        /// Set if is to auto destroy ZTween instance when the animation to complete.
        /// </summary>
        public ZTween SetAutoDispose(bool isAutoDispose) {
            // Changes only the completion flag. An object watched since Initialize still disposes
            // the tween when it is destroyed.
            _isAutoDispose = isAutoDispose;
            return this;
        }
        
        /// <summary>
        /// Set loop count of ZTween animation.
        /// </summary>
        public ZTween SetLoopCount(uint loopTimes) {
            // Sets both the remaining count and the total; 0 loops forever. For example, 3 runs
            // passes at counts 3, 2 and 1, then finishes.
            loopCount = loopTimes;
            loopTotal = loopTimes;
            return this;
        }

        /// <summary>
        /// Set delay of ZTween animation.
        /// </summary>
        public ZTween SetDelay(float delay) {
            // Loads tickDelay directly, so a call during a run halts the clock until the new delay
            // has elapsed.
            timeDelayLength = delay;
            tickDelay = delay;
            return this;
        }

        /// <summary>
        /// Set use delay on loop ZTween animation.
        /// </summary>
        public ZTween SetUseDelayOnLoop(bool isUseDelayOnLoop) {
            this.isUseDelayOnLoop = isUseDelayOnLoop;
            return this;
        }

        /// <summary>
        /// Set use delay on pingpong ZTween animation.
        /// </summary>
        public ZTween SetUseDelayOnPingPong(bool isUseDelayOnPingPong) {
            this.isUseDelayOnPingPong = isUseDelayOnPingPong;
            return this;
        }
        
        /// <summary>
        /// Set orient to path.
        /// </summary>
        public ZTween SetOrientToPath(bool isOrientToPath) {
            this.isOrientToPath = isOrientToPath;
            return this;
        }

        /// <summary>
        /// Set ignore time scale ZTween animation.
        /// </summary>
        public ZTween SetIgnoreTimeScale(bool isIgnoreTimeScale) {
            // Update then uses its unscaledDeltaTime argument instead of deltaTime.
            this.isIgnoreTimeScale = isIgnoreTimeScale;
            return this;
        }

        /// <summary>
        /// Set ping pong ZTween animation.
        /// </summary>
        public ZTween SetPingPong(bool isPingPong) {
            // Each pass becomes a forward leg and a return leg, each lasting timeLength.
            _isPingPong = isPingPong;
            return this;
        }

        /// <summary>
        /// Set ZTween ease type.
        /// </summary>
        public ZTween SetEaseType(ZTweenEaseType easeType) {
            this.easeType = easeType;
            return this;
        }

        /// <summary>
        /// Set on finish ZTween animation.
        /// </summary>
        public ZTween SetOnFinish(System.Action onFinish) {
            // Called once, when the last pass ends, before the tween is paused and, with auto
            // dispose on, disposed.
            this.onFinish = onFinish;
            return this;
        }

        /// <summary>
        /// Set on finish ZTween animation and use monitored GameObject.
        /// </summary>
        public ZTween SetOnFinish(System.Action onFinish, GameObject checkedGameObject) {
            // If checkedGameObject is gone when the finish comes, the tween is disposed and
            // onFinish is not called.
            this.onFinish = onFinish;
            this.goOnFinish = checkedGameObject;
            isCheckOnFinish = true;

            return this;
        }

        /// <summary>
        /// Called at start of ping pong ZTween animation.
        /// </summary>
        public ZTween OnStartPingPong(System.Action<int> onStartPingPong) {
            this.onStartPingPong = onStartPingPong;
            return this;
        }

        /// <summary>
        /// Called at start of ping pong ZTween animation and use monitored GameObject.
        /// </summary>
        public ZTween OnStartPingPong(System.Action<int> onStartPingPong, GameObject checkedGameObject) {
            this.onStartPingPong = onStartPingPong;
            this.goOnStartPingPong = checkedGameObject;
            isCheckOnStartPingPong = true;

            return this;
        }

        /// <summary>
        /// Called at start of loop ZTween animation.
        /// </summary>
        public ZTween OnStartLoop(System.Action<uint> onStartLoop) {
            this.onStartLoop = onStartLoop;
            return this;
        }

        /// <summary>
        /// Called at start of loop ZTween animation and use monitored GameObject.
        /// </summary>
        public ZTween OnStartLoop(System.Action<uint> onStartLoop, GameObject checkedGameObject) {
            this.onStartLoop = onStartLoop;
            this.goOnStartLoop = checkedGameObject;
            isCheckOnStartLoop = true;

            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a float value.
        /// </summary>
        public ZTween SetOnUpdateFloat(System.Action<float> onUpdateFloat) {
            // Update runs only one update callback per frame, checking float first, then Vector2,
            // then Vector3. Setting more than one leaves the later ones silent.
            isHasCallbackUpdate = true;
            
            this.onUpdateFloat = onUpdateFloat;
            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a float value and use monitored GameObject.
        /// </summary>
        public ZTween SetOnUpdateFloat(System.Action<float> onUpdateFloat, GameObject checkedGameObject) {
            isHasCallbackUpdate = true;

            this.onUpdateFloat = onUpdateFloat;
            this.goOnUpdateFloat = checkedGameObject;

            isCheckOnUpdateFloat = true;

            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a Vector2 value.
        /// </summary>
        public ZTween SetOnUpdateVector2(System.Action<Vector2> onUpdateVector2) {
            isHasCallbackUpdate = true;
            
            this.onUpdateVector2 = onUpdateVector2;
            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a Vector2 value and use monitored GameObject.
        /// </summary>
        public ZTween SetOnUpdateVector2(System.Action<Vector2> onUpdateVector2, GameObject checkedGameObject) {
            isHasCallbackUpdate = true;

            this.onUpdateVector2 = onUpdateVector2;
            this.goOnUpdateVector2 = checkedGameObject;

            isCheckOnUpdateVector2 = true;

            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a Vector3 value.
        /// </summary>
        public ZTween SetOnUpdateVector3(System.Action<Vector3> onUpdateVector3) {
            isHasCallbackUpdate = true;
            
            this.onUpdateVector3 = onUpdateVector3;
            return this;
        }

        /// <summary>
        /// Called on each update on ZTween animation with a Vector3 value and use monitored GameObject.
        /// </summary>
        public ZTween SetOnUpdateVector3(System.Action<Vector3> onUpdateVector3, GameObject checkedGameObject) {
            isHasCallbackUpdate = true;

            this.onUpdateVector3 = onUpdateVector3;
            this.goOnUpdateVector3 = checkedGameObject;

            isCheckOnUpdateVector3 = true;

            return this;
        }

        /// <summary>
        /// Pause ZTween animation.
        /// </summary>
        public ZTween Pause() {
            // Update returns early while paused, so the delay and clock stay frozen. The
            // destroyed-object check still runs first.
            _isPause = true;
            return this;
        }

        /// <summary>
        /// Resume ZTween animation.
        /// </summary>
        public ZTween Resume() {
            // Continues from the frozen tick and delay.
            _isPause = false;
            return this;
        }

        /// <summary>
        /// Stop ZTween animation, ZTween can be restarted.
        /// </summary>
        public ZTween Stop() {
            // Rewinds to the first pass at tick 0, reloads the delay and pauses. Nothing is
            // written here, so the target keeps its last value until Play or Restart runs the
            // tween again.
            loopCount = loopTotal;
            tick = 0.0f;
            direction = 1;
            tickDelay = timeDelayLength;
            _isPause = true;
            _isZTweenFinished = true;

            return this;
        }

        /// <summary>
        /// Play ZTween animation.
        /// </summary>
        public ZTween Play() {
            // Performs the same rewind as Stop but leaves the tween running; Play and
            // Restart(true) set identical state.
            loopCount = loopTotal;
            tick = 0.0f;
            direction = 1;
            tickDelay = timeDelayLength;
            _isPause = false;
            _isZTweenFinished = false;

            return this;
        }

        /// <summary>
        /// Restart ZTween animation.
        /// </summary>
        /// <param name="isDelayIncluded">Is to include the delay when playing animation or not.</param>
        public ZTween Restart(bool isDelayIncluded = true) {
            loopCount = loopTotal;
            tick = 0.0f;
            direction = 1;

            // With isDelayIncluded false, tickDelay keeps whatever is left. Once the delay has
            // run, that is 0 or less, so the clock starts on the next frame.
            if( isDelayIncluded ) {
                tickDelay = timeDelayLength;
            }
            
            _isPause = false;
            _isZTweenFinished = false;

            return this;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Update ZTween class.
        /// </summary>
        internal void Update(float deltaTime, float unscaledDeltaTime) {
            // This check runs before the pause check, so destroying the watched object disposes
            // even a paused tween.
            if( isAutoDisposeUseMonitoredGO && goAutoDispose == null ) {
                Dispose();
                return;
            }

            if( isPause ) {
                return;
            }

            if( isIgnoreTimeScale ) {
                usedDeltaTime = unscaledDeltaTime;
            }
            else {
                usedDeltaTime = deltaTime;
            }
            
            // Clock phase. The else branch at the end counts down the delay instead.
            if( tickDelay <= 0.0f ) {
                // Moves forward, or backward on a ping-pong return leg.
                tick += usedDeltaTime * direction;

                // End of a forward leg. Overshoot past timeLength is handled differently for each
                // mode, so frame time is not lost where the tween goes on.
                if( tick >= timeLength && direction > 0 ) {
                    _isZTweenFinished = true;

                    // Ping-pong without a delay reflects the overshoot: with length 1, tick 1.1
                    // becomes 0.9. With a delay, the leg holds at its end.
                    if( isPingPong ) {
                        if( isUseDelayOnPingPong ) {
                            tick = timeLength;
                            tickOnFinishLeft = timeLength - (tick - timeLength);
                        }
                        else {
                            tick = timeLength - (tick - timeLength);
                        }
                    }
                    else if( loopCount > 1 || loopCount == 0 ) {
                        if( isUseDelayOnLoop ) {
                            tick = timeLength;
                            tickOnFinishLeft = tick - timeLength;
                        }
                        else {
                            tick -= timeLength;
                        }
                    }
                    else {
                        // Last pass: clamp so the final value is exactly the end value.
                        tick = timeLength;
                    }
                }
                else if( tick <= 0.0f && direction < 0 ) {
                    _isZTweenFinished = true;

                    if( isPingPong ) {
                        // Another round trip follows. Without a delay the undershoot is reflected,
                        // so -0.1 becomes 0.1; with either delay, tick holds at 0.
                        if( loopCount > 1 || loopCount == 0 ) {
                            if( isUseDelayOnPingPong || isUseDelayOnLoop ) {
                                tick = 0.0f;
                                tickOnFinishLeft = -tick;
                            }
                            else {
                                tick = -tick;
                            }
                        }
                        else {
                            // The last return leg is clamped so the final value written is
                            // exactly the start value.
                            tick = 0.0f;
                        }
                    }
                    else {
                        // A backward leg without ping-pong just clamps at the start.
                        tick = 0.0f;
                    }
                }

                // The normalised progress from 0 to 1 that every ease reads. A zero length with no
                // delay jumps to the end of its leg: the end value forward, the start value on a
                // ping-pong return.
                ratioZTween = timeLength > 0.0f ? tick / timeLength : (direction > 0 ? 1.0f : 0.0f);

                #region AnimationCurve Method

                // LINEAR, the QUAD eases and the default take start plus difference. The other
                // named eases take start and end and work out the difference themselves. LINEAR
                // and the default ease all three axes regardless of the Vector2 and Vector3 flags.
                switch( easeType ) {
                    case ZTweenEaseType.LINEAR:
                        valueZTweenCurrent = valueZTweenFrom + valueDiff * ratioZTween;
                        break;

                    case ZTweenEaseType.EASE_IN_QUAD:
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_QUAD:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_QUAD:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseInExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseInBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_OUT_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseOutElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseOutElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_IN_OUT_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseInOutElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseInOutElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.EASE_SPRING:
                        valueZTweenCurrent = new Vector3(CalculateEaseSpring(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateEaseSpring(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween),
                                                         !isUseVector3 ? 0.0f : CalculateEaseSpring(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween));
                        break;

                    case ZTweenEaseType.SHAKE:
                        // The end value is the offset the shake swings to and back around the
                        // start value, so it is the curve's amplitude on every frame.
                        valueDiff = valueZTweenTo;

                        valueZTweenCurrent = new Vector3(CalculateTweenOnAnimationCurve(valueZTweenFrom.x, valueDiff.x, ratioZTween, shakeAnimationCurve),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateTweenOnAnimationCurve(valueZTweenFrom.y, valueDiff.y, ratioZTween, shakeAnimationCurve),
                                                         !isUseVector3 ? 0.0f : CalculateTweenOnAnimationCurve(valueZTweenFrom.z, valueDiff.z, ratioZTween, shakeAnimationCurve));
                        break;

                    case ZTweenEaseType.PUNCH:
                        // Same pattern as SHAKE, using the punch curve.
                        valueDiff = valueZTweenTo;

                        valueZTweenCurrent = new Vector3(CalculateTweenOnAnimationCurve(valueZTweenFrom.x, valueDiff.x, ratioZTween, punchAnimationCurve),
                                                         !isUseVector2 && !isUseVector3 ? 0.0f : CalculateTweenOnAnimationCurve(valueZTweenFrom.y, valueDiff.y, ratioZTween, punchAnimationCurve),
                                                         !isUseVector3 ? 0.0f : CalculateTweenOnAnimationCurve(valueZTweenFrom.z, valueDiff.z, ratioZTween, punchAnimationCurve));
                        break;

                    default:
                        valueZTweenCurrent = valueZTweenFrom + valueDiff * ratioZTween;
                        break;
                }

                #endregion

                // Path mode: the eased x is a position from 0 to 1 along the path, so the ease
                // shapes the speed along the curve. GetPoint turns it into a point, and
                // ratioZTween keeps the position for the look-ahead below.
                if( isUseArrayValues ) {
                    ratioZTween = valueZTweenCurrent.x;
                    valueZTweenCurrent = GetPoint(ratioZTween);
                }

                // Writes the value into the property chosen by actionType. NONE writes nothing and
                // leaves the value to the update callbacks.
                if( actionType == ZTweenActionType.AUDIO_VOLUME ) {
                    // Volume uses x only.
                    audioSource.volume = valueZTweenCurrent.x;
                }
                else if( actionType == ZTweenActionType.TRANSFORM_POSITION ) {
                    transform.position = valueZTweenCurrent;
                    // Look-ahead of 0.001 along the path, for a tween through an array of points.
                    // It is skipped near the end, so looking ahead never runs past a ratio of 1.
                    if( isOrientToPath && isUseArrayValues && ratioZTween < 0.999f ) {
                        transform.LookAt(GetPoint(ratioZTween + 0.001f), Vector3.up);
                    }
                }
                else if( actionType == ZTweenActionType.TRANSFORM_POSITION_LOCAL ) {
                    transform.localPosition = valueZTweenCurrent;
                    if( isOrientToPath && isUseArrayValues && ratioZTween < 0.999f ) {
                        if( transform.parent != null ) {
                            // LookAt takes a world point, so the local path point is moved into
                            // the parent's space first.
                            transform.LookAt(transform.parent.TransformPoint(GetPoint(ratioZTween + 0.001f)), Vector3.up);
                        }
                        else {
                            transform.LookAt(GetPoint(ratioZTween + 0.001f), Vector3.up);
                        }
                    }
                }
                else if( actionType == ZTweenActionType.TRANSFORM_ROTATION ) {
                    // Angles outside 0 to 360 after GetClosestRotation are accepted by the
                    // eulerAngles setter.
                    transform.eulerAngles = valueZTweenCurrent;
                }
                else if( actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL ) {
                    transform.localEulerAngles = valueZTweenCurrent;
                }
                else if( actionType == ZTweenActionType.TRANSFORM_SCALE_LOCAL ) {
                    transform.localScale = valueZTweenCurrent;
                }
                else if( actionType == ZTweenActionType.COLOR_SPRITE ) {
                    // r, g and b come from x, y and z, and the current alpha is kept.
                    spriteRenderer.color = new Color(valueZTweenCurrent.x, valueZTweenCurrent.y, valueZTweenCurrent.z, spriteRenderer.color.a);
                }
                else if( actionType == ZTweenActionType.ALPHA_SPRITE ) {
                    // Alpha comes from x, and the current r, g and b are kept.
                    spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, valueZTweenCurrent.x);
                }
                else if( actionType == ZTweenActionType.TRANSFORM_ANCHORED_POSITION ) {
                    rectTransform.anchoredPosition = new Vector2(valueZTweenCurrent.x, valueZTweenCurrent.y);
                    if( isOrientToPath && isUseArrayValues && ratioZTween < 0.999f ) {
                        // direction here is a local vector that hides the field of the same name.
                        // Only the XY heading is used: the angle of the step toward the look-ahead
                        // point becomes the z rotation, so a step straight up gives 90 degrees.
                        Vector3 direction = GetPoint(ratioZTween + 0.001f) - new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0.0f);
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

                        rectTransform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                    }
                }
                else if( actionType == ZTweenActionType.TRANSFORM_ANCHORED_POSITION_3D ) {
                    rectTransform.anchoredPosition3D = valueZTweenCurrent;
                    if( isOrientToPath && isUseArrayValues && ratioZTween < 0.999f ) {
                        Vector3 direction = GetPoint(ratioZTween + 0.001f) - rectTransform.anchoredPosition3D;
                        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

                        rectTransform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                    }
                }
                else if( actionType == ZTweenActionType.COLOR_UI ) {
                    graphic.color = new Color(valueZTweenCurrent.x, valueZTweenCurrent.y, valueZTweenCurrent.z, graphic.color.a);
                }
                else if( actionType == ZTweenActionType.ALPHA_UI ) {
                    graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, valueZTweenCurrent.x);
                }

                // A destroyed watched object disposes the tween and ends the frame before any
                // leg-end handling.
                if( isHasCallbackUpdate ) {
                    if( onUpdateFloat != null ) {
                        if( isCheckOnUpdateFloat && goOnUpdateFloat == null ) {
                            Dispose();
                            return;
                        }

                        // The float callback gets x, the Vector2 callback gets x and y, and the
                        // Vector3 callback gets the whole value.
                        onUpdateFloat(valueZTweenCurrent.x);
                    }
                    else if( onUpdateVector2 != null ) {
                        if( isCheckOnUpdateVector2 && goOnUpdateVector2 == null ) {
                            Dispose();
                            return;
                        }

                        onUpdateVector2(new Vector2(valueZTweenCurrent.x, valueZTweenCurrent.y));
                    }
                    else if( onUpdateVector3 != null ) {
                        if( isCheckOnUpdateVector3 && goOnUpdateVector3 == null ) {
                            Dispose();
                            return;
                        }

                        onUpdateVector3(valueZTweenCurrent);
                    }
                }

                // Leg-end handling, which runs after the leg's final value has been written and
                // passed on.
                if( _isZTweenFinished ) {
                    if( isPingPong ) {
                        // A leg ended, so the tween turns around. If direction is now 1, a return
                        // leg has just finished, completing one round trip.
                        direction *= -1;

                        if( direction == 1 ) {
                            // Last round trip: finish, pause so later Updates do nothing, and
                            // dispose when auto dispose is on.
                            if( loopCount == 1 ) {
                                if( onFinish != null ) {
                                    if( isCheckOnFinish && goOnFinish == null ) {
                                        Dispose();
                                        return;
                                    }

                                    onFinish();
                                }

                                Pause();

                                if( _isAutoDispose ) {
                                    Dispose();
                                }
                            }
                            else if( loopCount > 1 ) {
                                _isZTweenFinished = false;
                                loopCount--;

                                if( isUseDelayOnLoop ) {
                                    tickDelay = timeDelayLength - tickOnFinishLeft;
                                }

                                if( onStartPingPong != null ) {
                                    if( isCheckOnStartPingPong && goOnStartPingPong == null ) {
                                        // This Dispose does not return. It clears the callbacks,
                                        // so the onStartLoop check below finds nothing to call.
                                        Dispose();
                                    }
                                    else {
                                        onStartPingPong(direction);
                                    }
                                }

                                if( onStartLoop != null ) {
                                    if( isCheckOnStartLoop && goOnStartLoop == null ) {
                                        Dispose();
                                    }
                                    else {
                                        onStartLoop(loopCount);
                                    }
                                }
                            }
                            else {
                                _isZTweenFinished = false;

                                if( isUseDelayOnLoop ) {
                                    tickDelay = timeDelayLength - tickOnFinishLeft;
                                }

                                if( onStartPingPong != null ) {
                                    if( isCheckOnStartPingPong && goOnStartPingPong == null ) {
                                        Dispose();
                                    }
                                    else {
                                        onStartPingPong(direction);
                                    }
                                }

                                if( onStartLoop != null ) {
                                    if( isCheckOnStartLoop && goOnStartLoop == null ) {
                                        Dispose();
                                    }
                                    else {
                                        onStartLoop(loopCount);
                                    }
                                }
                            }
                        }
                        else {
                            _isZTweenFinished = false;

                            if( isUseDelayOnPingPong ) {
                                tickDelay = timeDelayLength;
                            }
                            
                            if( onStartPingPong != null ) {
                                if( isCheckOnStartPingPong && goOnStartPingPong == null ) {
                                    Dispose();
                                }
                                else {
                                    onStartPingPong(direction);
                                }
                            }
                        }
                    }
                    else if( loopCount == 1 ) {
                        // A destroyed watched object disposes the tween and skips onFinish.
                        if( onFinish != null ) {
                            if( isCheckOnFinish && goOnFinish == null ) {
                                Dispose();
                                return;
                            }

                            onFinish();
                        }
                        
                        Pause();

                        if( _isAutoDispose ) {
                            Dispose();
                        }
                    }
                    else if( loopCount > 1 ) {
                        _isZTweenFinished = false;
                        loopCount--;

                        if( isUseDelayOnLoop ) {
                            tickDelay = timeDelayLength - tickOnFinishLeft;
                        }

                        if( onStartLoop != null ) {
                            if( isCheckOnStartLoop && goOnStartLoop == null ) {
                                Dispose();
                            }
                            else {
                                onStartLoop(loopCount);
                            }
                        }
                    }
                    else {
                        _isZTweenFinished = false;

                        if( isUseDelayOnLoop ) {
                            tickDelay = timeDelayLength - tickOnFinishLeft;
                        }

                        if( onStartLoop != null ) {
                            if( isCheckOnStartLoop && goOnStartLoop == null ) {
                                Dispose();
                            }
                            else {
                                onStartLoop(loopCount);
                            }
                        }
                    }
                }
            }
            else {
                // Delay phase: count down. The frame that ends the delay computes no value.
                tickDelay -= usedDeltaTime;

                if( tickDelay <= 0.0f ) {
                    // A zero length is replaced by 1 with tick already at 1, so the next frame
                    // lands on the end of the leg. timeLength keeps the value 1 afterwards.
                    if( timeLength == 0.0f ) {
                        timeLength = 1.0f;
                        tick = 1.0f;
                    }
                    else {
                        // Carries the part of the frame beyond the delay into the clock. For
                        // example, 0.05 left and a 0.15 second frame give tick 0.1.
                        tick = -tickDelay;
                    }
                }
            }
        }

        #endregion

        #region Rotation Helper

        /// <summary>
        /// Gets the closest rotation compared to a start rotation.
        /// </summary>
        public static float GetClosestRotation(float from, float to) {
            // Compares three candidates for the target angle: to itself, to - 360 and to + 360. It
            // returns the one nearest to from, and a tie goes to one of the shifted candidates.
            // For example, from 10 to 350 gives -10, and from 350 to 10 gives 370; both are 20
            // degree turns.
            var closestAngle = 0.0f - (360 - to);
            var simpleAngle = 360 + to;
            var directAngleDiff = Mathf.Abs(to - from);
            var closestAngleDiff = Mathf.Abs(closestAngle - from);
            var simpleAngleDiff = Mathf.Abs(simpleAngle - from);

            if( directAngleDiff < closestAngleDiff && directAngleDiff < simpleAngleDiff ) {
                return to;
            }
            else if( closestAngleDiff < simpleAngleDiff ) {
                return closestAngle;
            }

            return simpleAngle;
        }
        
        #endregion

        #region Extra

        /// <summary>
        /// Gets the map.
        /// </summary>
        private float GetMap(float ratioZTween) {
            // Scans the running length ratios for the first entry at or above the requested ratio.
            // The value returned there works out to the requested ratio itself, because the entry
            // is added and subtracted again. A ratio above every entry gives 1.
            for( int i = 0; i < lengthsRatioValues.Length; i++ ) {
                if( lengthsRatioValues[i] >= ratioZTween ) {
                    return lengthsRatioValues[i] + (ratioZTween - lengthsRatioValues[i]);
                }
            }

            return 1.0f;
        }

        /// <summary>
        /// Gets the point.
        /// </summary>
        public Vector3 GetPoint(float ratioZTween) {
            // Path point for a position from 0 to 1: the ratio goes through GetMap, then the curve
            // is evaluated.
            var ratioZTweenNew = GetMap(ratioZTween);
            return Interpolate(ratioZTweenNew);
        }

        /// <summary>
        /// Interpolates between the given point.
        /// </summary>
        private Vector3 Interpolate(float fract) {
            // Picks the segment as floor(fract × sections), capped at the last segment so fract 1
            // ends at diff 1 in that segment. With 3 points (2 sections), fract 0.75 gives segment
            // 1 and diff 0.5.
            idxValue = Mathf.Abs(Mathf.Min(Mathf.FloorToInt(fract * numSectionsValue), numSectionsValue - 1));

            if( idxValue >= valuesZTweenFromTo.Length - 3 ) {
                idxValue -= valuesZTweenFromTo.Length - 3;
            }

            // Position inside the chosen segment, from 0 to 1.
            float diff = fract * numSectionsValue - idxValue;
            // The four points around the segment; the curve runs from P1 to P2.
            Vector3 P0 = valuesZTweenFromTo[idxValue], P1 = valuesZTweenFromTo[idxValue + 1], P2 = valuesZTweenFromTo[idxValue + 2], P3 = valuesZTweenFromTo[idxValue + 3];

            // Uniform Catmull-Rom: diff 0 gives P1 and diff 1 gives P2, so the curve passes
            // through every path point, while P0 and P3 shape the tangents.
            return 0.5f * (
                    (-P0 + 3f * P1 - 3f * P2 + P3) * (diff * diff * diff) +
                    (2f * P0 - 5f * P1 + 4f * P2 - P3) * (diff * diff) + 
                    (-P0 + P2) * diff + 2f * P1
            );
        }

        #endregion
        
        #region Ease Methods

        /// <summary>
        /// Punch curve: a sharp rise to almost 1 near 0.11, then smaller swings of alternating sign
        /// that settle to 0 at 1. The value jumps to about start plus the end value and comes back
        /// to start.
        /// </summary>
        private static AnimationCurve punchAnimationCurve = new AnimationCurve(
            new Keyframe(0f, 0f), 
            new Keyframe(0.112586f, 0.9976035f), 
            new Keyframe(0.3120486f, -0.1720615f), 
            new Keyframe(0.4316337f, 0.07030682f), 
            new Keyframe(0.5524869f, -0.03141804f), 
            new Keyframe(0.6549395f, 0.003909959f), 
            new Keyframe(0.770987f, -0.009817753f), 
            new Keyframe(0.8838775f, 0.001939224f), 
            new Keyframe(1f, 0f)
        );

        /// <summary>
        /// Shake curve: 0, up to 1 at a quarter, down to -1 at three quarters and back to 0, one
        /// full swing around the start value.
        /// </summary>
        private static AnimationCurve shakeAnimationCurve = new AnimationCurve(
            new Keyframe(0f, 0f), 
            new Keyframe(0.25f, 1f), 
            new Keyframe(0.75f, -1f), 
            new Keyframe(1f, 0f)
        );

        /// <summary>
        /// The quad eases take the difference, not the end value. For example, start 0, diff 10 and
        /// ratio 0.5 give 2.5.
        /// </summary>
        private static float CalculateEaseInQuad(float start, float diff, float ratioZTween) {
            return diff * ratioZTween * ratioZTween + start;
        }

        /// <summary>
        /// The same numbers give 7.5: -10 × 0.5 × (0.5 - 2).
        /// </summary>
        private static float CalculateEaseOutQuad(float start, float diff, float ratioZTween) {
            return -diff * ratioZTween * (ratioZTween - 2f) + start;
        }

        /// <summary>
        /// The ratio is doubled. The first half eases in to half the change and the second half
        /// eases out the rest. For example, ratio 0.75 with diff 10 becomes 1.5, then 0.5, and the
        /// result is 8.75.
        /// </summary>
        private static float CalculateEaseInOutQuad(float start, float diff, float ratioZTween) {
            ratioZTween /= 0.5f;

            if( ratioZTween < 1f ) {
                return diff / 2f * ratioZTween * ratioZTween + start;
            }

            ratioZTween--;

            return -diff / 2f * (ratioZTween * (ratioZTween - 2f) - 1f) + start;
        }

        /// <summary>
        /// From the cubic eases on, end is the end value, and subtracting start turns it into the
        /// change.
        /// </summary>
        private static float CalculateEaseInCubic(float start, float end, float ratioZTween) {
            end -= start;
            return end * ratioZTween * ratioZTween * ratioZTween + start;
        }

        /// <summary>
        /// For example, ratio 0.5 with change 10 gives (-0.5)³ + 1 = 0.875, so 8.75.
        /// </summary>
        private static float CalculateEaseOutCubic(float start, float end, float ratioZTween) {
            ratioZTween -= 1f;
            end -= start;
            return end * (ratioZTween * ratioZTween * ratioZTween + 1f) + start;
        }

        /// <summary>
        /// Like the in-out quad, this splits at halfway; the second half shifts the ratio by 2 so
        /// it runs from -1 up to 0.
        /// </summary>
        private static float CalculateEaseInOutCubic(float start, float end, float ratioZTween) {
            ratioZTween /= 0.5f;
            end -= start;

            if( ratioZTween < 1f ) {
                return end / 2f * ratioZTween * ratioZTween * ratioZTween + start;
            }
            ratioZTween -= 2f;

            return end / 2f * (ratioZTween * ratioZTween * ratioZTween + 2f) + start;
        }

        /// <summary>
        /// Fourth-power ramp; ratio 0.5 reaches a sixteenth of the change.
        /// </summary>
        private static float CalculateEaseInQuart(float start, float end, float ratioZTween) {
            end -= start;
            return end * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
        }

        private static float CalculateEaseOutQuart(float start, float end, float ratioZTween) {
            ratioZTween -= 1f;
            end -= start;

            return -end * (ratioZTween * ratioZTween * ratioZTween * ratioZTween - 1f) + start;
        }

        private static float CalculateEaseInOutQuart(float start, float end, float ratioZTween) {
            ratioZTween /= 0.5f;
            end -= start;

            if( ratioZTween < 1f ) {
                return end / 2f * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
            }

            ratioZTween -= 2f;

            return -end / 2f * (ratioZTween * ratioZTween * ratioZTween * ratioZTween - 2f) + start;
        }

        /// <summary>
        /// Fifth-power ramp; ratio 0.5 reaches a thirty-second of the change.
        /// </summary>
        private static float CalculateEaseInQuint(float start, float end, float ratioZTween) {
            end -= start;
            return end * ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
        }

        private static float CalculateEaseOutQuint(float start, float end, float ratioZTween) {
            ratioZTween -= 1f;
            end -= start;
            return end * (ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + 1f) + start;
        }

        private static float CalculateEaseInOutQuint(float start, float end, float ratioZTween) {
            ratioZTween /= 0.5f;
            end -= start;

            if( ratioZTween < 1f ) {
                return end / 2f * ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
            }

            ratioZTween -= 2f;

            return end / 2f * (ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + 2f) + start;
        }

        /// <summary>
        /// At ratio 0 the cosine is 1, giving start; at ratio 1 it is 0, giving start plus the
        /// change.
        /// </summary>
        private static float CalculateEaseInSine(float start, float end, float ratioZTween) {
            end -= start;
            return -end * Mathf.Cos(ratioZTween / 1f * (Mathf.PI / 2f)) + end + start;
        }

        /// <summary>
        /// Quarter sine wave, so it is fastest at the start and reaches the end at ratio 1.
        /// </summary>
        private static float CalculateEaseOutSine(float start, float end, float ratioZTween) {
            end -= start;
            return end * Mathf.Sin(ratioZTween / 1f * (Mathf.PI / 2f)) + start;
        }

        /// <summary>
        /// Half cosine wave from start to end, slowest at both ends.
        /// </summary>
        private static float CalculateEaseInOutSine(float start, float end, float ratioZTween) {
            end -= start;
            return -end / 2f * (Mathf.Cos(Mathf.PI * ratioZTween / 1f) - 1f) + start;
        }

        /// <summary>
        /// Exponential ramp of 2 to the power 10 × (ratio - 1); ratio 1 gives the end value
        /// exactly.
        /// </summary>
        private static float CalculateEaseInExpo(float start, float end, float ratioZTween) {
            end -= start;
            return end * Mathf.Pow(2f, 10f * (ratioZTween / 1f - 1f)) + start;
        }

        private static float CalculateEaseOutExpo(float start, float end, float ratioZTween) {
            end -= start;
            return end * (-Mathf.Pow(2f, -10f * ratioZTween / 1f) + 1f) + start;
        }

        /// <summary>
        /// Splits at halfway like the in-out quad; each half covers half the change.
        /// </summary>
        private static float CalculateEaseInOutExpo(float start, float end, float ratioZTween) {
            ratioZTween /= 0.5f;
            end -= start;
            if( ratioZTween < 1f )
                return end / 2f * Mathf.Pow(2f, 10f * (ratioZTween - 1f)) + start;
            ratioZTween -= 1f;
            return end / 2f * (-Mathf.Pow(2f, -10f * ratioZTween) + 2f) + start;
        }

        /// <summary>
        /// Quarter-circle curve; the square root needs the ratio to stay within 0 to 1.
        /// </summary>
        private static float CalculateEaseInCirc(float start, float end, float ratioZTween) {
            end -= start;
            return -end * (Mathf.Sqrt(1f - ratioZTween * ratioZTween) - 1f) + start;
        }

        private static float CalculateEaseOutCirc(float start, float end, float ratioZTween) {
            ratioZTween -= 1f;
            end -= start;

            return end * Mathf.Sqrt(1f - ratioZTween * ratioZTween) + start;
        }

        private static float CalculateEaseInOutCirc(float start, float end, float ratioZTween) {
            ratioZTween /= 0.5f;
            end -= start;

            if( ratioZTween < 1f ) {
                return -end / 2f * (Mathf.Sqrt(1f - ratioZTween * ratioZTween) - 1f) + start;
            }

            ratioZTween -= 2f;

            return end / 2f * (Mathf.Sqrt(1f - ratioZTween * ratioZTween) + 1f) + start;
        }

        /// <summary>
        /// Mirror of the out-bounce: it runs that ease backwards in time and flips it, so the
        /// bounces come at the start.
        /// </summary>
        private static float CalculateEaseInBounce(float start, float end, float ratioZTween) {
            end -= start;

            const float uptime = 1.0f;
            return end - CalculateEaseOutBounce(0f, end, uptime - ratioZTween) + start;
        }

        /// <summary>
        /// Four parabola pieces split at 1/2.75, 2/2.75 and 2.5/2.75. 7.5625 is 2.75 squared, so
        /// the first piece reaches the full change exactly at 1/2.75. Each later piece dips and
        /// comes back; the last ends at 0.984375 + 7.5625 × (0.125/2.75)² = 1.
        /// </summary>
        private static float CalculateEaseOutBounce(float start, float end, float ratioZTween) {
            ratioZTween /= 1f;
            end -= start;

            if( ratioZTween < (1 / 2.75f) ) {
                return end * (7.5625f * ratioZTween * ratioZTween) + start;
            }
            else if( ratioZTween < (2 / 2.75f) ) {
                ratioZTween -= (1.5f / 2.75f);

                return end * (7.5625f * ratioZTween * ratioZTween + 0.75f) + start;
            }
            else if( ratioZTween < (2.5f / 2.75f) ) {
                ratioZTween -= (2.25f / 2.75f);

                return end * (7.5625f * ratioZTween * ratioZTween + 0.9375f) + start;
            }
            else {
                ratioZTween -= (2.625f / 2.75f);
                return end * (7.5625f * ratioZTween * ratioZTween + 0.984375f) + start;
            }
        }

        /// <summary>
        /// The first half is the in-bounce squeezed into 0 to 0.5 and scaled by half. The second
        /// half is the out-bounce on the rest, shifted up by half the change.
        /// </summary>
        private static float CalculateEaseInOutBounce(float start, float end, float ratioZTween) {
            end -= start;

            const float uptime = 1.0f;

            if( ratioZTween < uptime / 2f ) {
                return CalculateEaseInBounce(0f, end, ratioZTween * 2f) * 0.5f + start;
            }

            return CalculateEaseOutBounce(0f, end, ratioZTween * 2f - uptime) * 0.5f + end * 0.5f + start;
        }

        /// <summary>
        /// s sets the overshoot. The value first dips below start: ratio 0.5 gives about -8.8% of
        /// the change.
        /// </summary>
        private static float CalculateEaseInBack(float start, float end, float ratioZTween) {
            end -= start;
            ratioZTween /= 1f;

            const float s = 1.70158f;
            return end * ratioZTween * ratioZTween * ((s + 1) * ratioZTween - s) + start;
        }

        /// <summary>
        /// Mirror of the in version: it overshoots past the end before settling at ratio 1.
        /// </summary>
        private static float CalculateEaseOutBack(float start, float end, float ratioZTween) {
            const float s = 1.70158f;
            end -= start;
            ratioZTween = (ratioZTween / 1f) - 1f;

            return end * (ratioZTween * ratioZTween * ((s + 1f) * ratioZTween + s) + 1f) + start;
        }

        /// <summary>
        /// s is scaled by 1.525 for the in-out version, in both halves.
        /// </summary>
        private static float CalculateEaseInOutBack(float start, float end, float ratioZTween) {
            float s = 1.70158f;
            end -= start;
            ratioZTween /= .5f;

            if( (ratioZTween) < 1 ) {
                s *= 1.525f;
                return end / 2f * (ratioZTween * ratioZTween * (((s) + 1f) * ratioZTween - s)) + start;
            }

            ratioZTween -= 2f;
            s *= 1.525f;

            return end / 2f * (ratioZTween * ratioZTween * (((s) + 1f) * ratioZTween + s) + 2f) + start;
        }

        /// <summary>
        /// Endpoints are returned exactly. The amplitude a becomes the change and s a quarter of
        /// the 0.3 period p, so the oscillation grows toward the end.
        /// </summary>
        private static float CalculateEaseInElastic(float start, float end, float ratioZTween) {
            end -= start;

            const float d = 1f;
            float p = d * .3f;

            float s = 0f;
            float a = 0f;

            if( ratioZTween == 0f ) {
                return start;
            }

            if( (ratioZTween /= d) == 1f ) {
                return start + end;
            }

            if( a == 0f || a < Mathf.Abs(end) ) {
                a = end;

                s = p / 4f;
            }
            else {
                s = p / (2f * Mathf.PI) * Mathf.Asin(end / a);
            }

            ratioZTween -= 1f;
            return -(a * Mathf.Pow(2f, 10f * ratioZTween) * Mathf.Sin((ratioZTween * d - s) * (2f * Mathf.PI) / p)) + start;
        }

        /// <summary>
        /// Decaying oscillation around the end value, reached exactly at ratio 1.
        /// </summary>
        private static float CalculateEaseOutElastic(float start, float end, float ratioZTween) {
            end -= start;

            const float d = 1f;
            float p = d * .3f;

            float s = 0f;
            float a = 0f;

            if( ratioZTween == 0f ) {
                return start;
            }

            if( (ratioZTween /= d) == 1f ) {
                return start + end;
            }

            if( a == 0f || a < Mathf.Abs(end) ) {
                a = end;

                s = p / 4f;
            }
            else {
                s = p / (2f * Mathf.PI) * Mathf.Asin(end / a);
            }

            return a * Mathf.Pow(2f, -10f * ratioZTween) * Mathf.Sin((ratioZTween * d - s) * (2f * Mathf.PI) / p) + end + start;
        }

        /// <summary>
        /// The ratio is doubled, so 2 marks the end. The first half is the in version at half scale
        /// and the second half the out version.
        /// </summary>
        private static float CalculateEaseInOutElastic(float start, float end, float ratioZTween) {
            end -= start;

            const float d = 1f;
            float p = d * .3f;

            float s = 0f;
            float a = 0f;

            if( ratioZTween == 0f ) {
                return start;
            }

            if( (ratioZTween /= d / 2f) == 2f ) {
                return start + end;
            }

            if( a == 0f || a < Mathf.Abs(end) ) {
                a = end;

                s = p / 4f;
            }
            else {
                s = p / (2f * Mathf.PI) * Mathf.Asin(end / a);
            }

            if( ratioZTween < 1f ) {
                ratioZTween -= 1f;
                return -.5f * (a * Mathf.Pow(2f, 10f * ratioZTween) * Mathf.Sin((ratioZTween * d - s) * (2 * Mathf.PI) / p)) + start;
            }
            else {
                ratioZTween -= 1f;
                return a * Mathf.Pow(2f, -10f * ratioZTween) * Mathf.Sin((ratioZTween * d - s) * (2f * Mathf.PI) / p) * .5f + end + start;
            }
        }

        /// <summary>
        /// The ratio is clamped, then a damped sine is added on top of a linear ramp and scaled up
        /// while far from the end. It overshoots: ratio 0.5 gives about 1.05 of the change, and
        /// ratio 1 gives the end exactly.
        /// </summary>
        private static float CalculateEaseSpring(float start, float end, float ratioZTween) {
            ratioZTween = Mathf.Clamp01(ratioZTween);
            ratioZTween = (Mathf.Sin(ratioZTween * Mathf.PI * (0.2f + 2.5f * ratioZTween * ratioZTween * ratioZTween)) * Mathf.Pow(1f - ratioZTween, 2.2f) + ratioZTween) * (1f + (1.2f * (1f - ratioZTween)));
            
            return start + (end - start) * ratioZTween;
        }

        /// <summary>
        /// Returns start + diff × curve(ratio). SHAKE and PUNCH pass the end value as diff.
        /// </summary>
        private static float CalculateTweenOnAnimationCurve(float start, float diff, float ratioZTween, AnimationCurve animationCurve) {
            return start + diff * animationCurve.Evaluate(ratioZTween);
        }
        #endregion
    }
}
