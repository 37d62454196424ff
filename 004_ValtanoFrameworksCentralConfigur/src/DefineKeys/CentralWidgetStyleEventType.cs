namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    /// <summary>
    /// Matrix styles (StyleID): Style0 numbers the ports from 0, Style1 from 1.
    /// </summary>
    public enum CentralWidgetStyleEventType
    {
        MatriXStyle0 = 0,
        MatriXStyle1 = 1
    }
}
