/*
 * Gives each observable domain object an Id, set to a fresh GUID string on normal construction and
 * serialized as an XML attribute.
 */
using System;
using SyroLio.Core;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SyroLio.Domain
{
    public abstract class DomainObject : Observable
    {
        [XmlAttribute] public string Id;

        public DomainObject()
        {
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The serialization constructor does not generate a new GUID and passes the serialized
        /// data to the base class.
        /// </summary>
        public DomainObject(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        
        }
    }
}
