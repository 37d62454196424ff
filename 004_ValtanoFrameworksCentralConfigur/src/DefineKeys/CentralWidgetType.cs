namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    /// <summary>
    /// CentralWidgetType
    /// </summary>
    public enum CentralWidgetType : int
    {
        /// <summary>
        /// Text
        /// </summary>
        Text = 0,

        /// <summary>
        /// ImageClick
        /// </summary>
        ImageClick = 1,

        /// <summary>
        /// ImageState
        /// </summary>
        ImageState = 2,

        /// <summary>
        /// Border
        /// </summary>
        Border = 3,

        /// <summary>
        /// Slider
        /// </summary>
        Slider = 4,

        /// <summary>
        /// Marix
        /// </summary>
        Marix = 5,

        /// <summary>
        /// Group
        /// </summary>
        Group = 10
    }
}
