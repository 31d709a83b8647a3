/*
 * Cloneable, XML-serializable event carrying type, receiver and sender strings.
 */
using System;

namespace Solrovan.Events
{
    public interface IEvent : IValueContainerXmlSerialize, ICloneable
    {
        string Type { get; set; }
        string Receiver { get; set; }
        string Sender { get; set; }
    }
}
