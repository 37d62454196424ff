/*
 * Lowercase direction strings that place a picture-in-picture window relative to another.
 */
namespace EvdeVex.Common.DefineKeys
{
    public struct AthenaII_DirectionKeys
    {
        /* PIP方向说明 */
        public const string TO_TOP = "top"; // 叠置
        /// <summary>
        /// "bottom" and "down" are different strings, even though both carry the same note.
        /// </summary>
        public const string TO_BOTTOM = "bottom"; // 下面
        public const string TO_UP = "up"; // 上面
        public const string TO_DOWN = "down"; // 下面
        public const string TO_LEFT = "left"; // 左面
        public const string TO_RIGHT = "right"; // 右面
    }
}
