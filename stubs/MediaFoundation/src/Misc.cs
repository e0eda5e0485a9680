// Stand-in for the Media Foundation .NET wrapper's PROPVARIANT helpers and MFInt (namespace
// MediaFoundation.Misc). Here they hold no value: only an empty start position is ever passed.
using System;

namespace MediaFoundation.Misc
{
    public class ConstPropVariant : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class PropVariant : ConstPropVariant
    {
    }

    /// <summary>Names the custom marshaler of a PROPVARIANT argument in COM declarations.</summary>
    public class PVMarshaler
    {
    }

    public class MFInt
    {
    }
}
