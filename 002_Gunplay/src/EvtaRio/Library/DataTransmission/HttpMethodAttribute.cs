/*
 * Three class-only attributes tag a request type with its HTTP method, its route template and its
 * target server. Each one stores its constructor value in a read-only property.
 */
using System;

namespace EvtaRio.Library.DataTransmission
{
    /// <summary>
    /// AllowMultiple defaults to false, so a class can carry at most one of each of these
    /// attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HTTPMethodAttribute : Attribute
    {
        public HTTPMethodAttribute(HTTPMethodType pMethod)
        {
            Method = pMethod;
        }

        public HTTPMethodType Method { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string pTemplate)
        {
            Template = pTemplate;
        }

        public string Template { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServerAttribute : Attribute
    {
        public ServerAttribute(ServerType pType)
        {
            Type = pType;
        }

        public ServerType Type { get; private set; }
    }
}
