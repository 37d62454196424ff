/*
 * Click modes for a widget: none, single or double; None is the zero default.
 */
using System;

namespace Valtano.Frameworks.CentralConfigurationManager.DefineKeys
{
    public enum CentralClickEventType
    {
        None,
        Single,
        Double
    }
}
