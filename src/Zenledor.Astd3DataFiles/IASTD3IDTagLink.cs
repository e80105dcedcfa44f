/*
 * COM-visible, IUnknown-only interface tying a Guid to a begin tag and an end tag; only the ID has
 * a setter here.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using System.Runtime.InteropServices;
    using Zenledor.DomainObjects;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C2F329D7-8B26-40a8-BB81-7B7BC3C21B88")]
    public interface IASTD3IDTagLink
    {
        Guid ID
        {
            get;
            set;
        }

        Tag BeginTag
        {
            get;
        }

        Tag EndTag
        {
            get;
        }
    }
}
