/*
 * Defines what a widget must offer: setting its position and size from integer values, and reading
 * or replacing its settings as one CentralWidgetInfo object.
 */
using Valtano.Frameworks.CentralConfigurationManager.Models;

namespace Valtano.Frameworks.CentralConfigurationManager.UserControls
{
    public interface IWidget
    {
        void SetPosition(int positionX, int positionY);

        void SetSize(int width, int height);

        /// <summary>
        /// GetProperty
        /// </summary>
        CentralWidgetInfo GetProperty();

        /// <summary>
        /// SetProperty
        /// </summary>
        void SetProperty(CentralWidgetInfo propertyInfo);
    }
}
