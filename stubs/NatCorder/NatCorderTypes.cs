// Stand-in for NatCorder's types that the first commit names but does not hold: just enough for
// INatCorder.cs and Container.cs to compile. Nothing records.
using System;

namespace NatCorderU.Docs
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DocAttribute : Attribute
    {
        public DocAttribute(string descriptionKey) { }
        public DocAttribute(string descriptionKey, string discussionKey) { }
    }
}

namespace NatCorderU.Core
{
    public struct VideoFormat { }
    public struct AudioFormat { }
}
