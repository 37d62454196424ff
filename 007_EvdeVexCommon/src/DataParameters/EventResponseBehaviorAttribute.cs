using System;

namespace EvdeVex.Common.DataParameters
{
    /// <summary>
    /// Names the reply that a response handler processes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EventResponseBehaviorAttribute : Attribute
    {
        public EventResponseBehaviorAttribute(string name)
        {
        }
    }
}
