/*
 * Names the property that ZTween.Update writes each frame; NONE writes nothing and leaves the
 * value to the update callbacks.
 */
namespace Z.Tools.ZTween {
    public enum ZTweenActionType {
        NONE,

        AUDIO_VOLUME,
        
        TRANSFORM_POSITION,
        TRANSFORM_POSITION_LOCAL,
        TRANSFORM_ROTATION,
        TRANSFORM_ROTATION_LOCAL,
        TRANSFORM_SCALE_LOCAL,
        
        COLOR_SPRITE,
        ALPHA_SPRITE,

        TRANSFORM_ANCHORED_POSITION,
        TRANSFORM_ANCHORED_POSITION_3D,
        COLOR_UI,
        ALPHA_UI,
    }
}
