using System.Collections.Generic;
using UnityEngine;

namespace Z.Tools.ZTween {
    /// <summary>
    /// Keeps the playing tweens and updates each of them every frame until it is disposed, from one
    /// object kept across scene loads.
    /// </summary>
    public class ZTweenManager : MonoBehaviour {
        private static ZTweenManager instance;

        private List<ZTween> tweens;

        /// <summary>
        /// Creates the manager object, with room for that many tweens. Later calls keep the first.
        /// </summary>
        public static void Initialize(int capacity) {
            if( instance != null ) {
                return;
            }

            GameObject go = new GameObject("ZTweenManager");
            DontDestroyOnLoad(go);

            instance = go.AddComponent<ZTweenManager>();
            instance.tweens = new List<ZTween>(capacity);
        }

        /// <summary>
        /// Playing tween of a float from a value to another, read through SetOnUpdateFloat.
        /// </summary>
        public static ZTween ValueFromTo(float from, float to, float time, bool isIgnoreTimeScale) {
            ZTween tween = new ZTween().Initialize(new Vector3(from, 0.0f, 0.0f), new Vector3(to, 0.0f, 0.0f), time, false, false)
                                       .SetIgnoreTimeScale(isIgnoreTimeScale);

            instance.tweens.Add(tween);

            return tween;
        }

        private void Update() {
            // A copy, since a finish callback may start new tweens. A kept tween stays after it
            // finishes, so Restart plays it again.
            foreach( ZTween tween in tweens.ToArray() ) {
                if( tween.isZTweenActive ) {
                    tween.Update(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }

            tweens.RemoveAll(tween => !tween.isZTweenActive);
        }
    }
}
