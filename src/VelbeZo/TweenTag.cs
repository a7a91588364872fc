/*
 * Two tween tags, Show and Hide, numbered 0 and 1 by enum default.
 */
namespace VelbeZo {
    public enum TweenTag {
        Show,
        Hide
    }
}
