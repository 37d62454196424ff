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
        /// OrderList, Line, CureList, Time and Date are read from the file but get no control.
        /// </summary>
        OrderList = 6,

        Line = 7,

        CureList = 8,

        Time = 9,

        Date = 11,

        /// <summary>
        /// Group
        /// </summary>
        Group = 10
    }
}
