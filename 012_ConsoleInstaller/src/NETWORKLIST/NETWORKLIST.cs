/*
 * COM interop declarations for the Windows Network List Manager, holding only the members the
 * installer calls. GetNetworks takes a filter flag and returns an IEnumNetworks. Enumerating it
 * yields INetwork objects, each giving its name and an IEnumNetworkConnections. Enumerating that
 * yields INetworkConnection objects, each reporting the Guid of its network adapter.
 * TypeIdentifier marks each type for type equivalence with the matching embedded interop type.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST {
    /// <summary>
    /// The values are flags: CONNECTED is 1, DISCONNECTED follows as 2, and ALL is 3, the bitwise
    /// union of both.
    /// </summary>
    [TypeIdentifier("dcb00d01-570f-4a9b-8d69-199fdba5723b", "NETWORKLIST.NLM_ENUM_NETWORK")]
    public enum NLM_ENUM_NETWORK {
        NLM_ENUM_NETWORK_CONNECTED = 1,
        NLM_ENUM_NETWORK_DISCONNECTED,
        NLM_ENUM_NETWORK_ALL = 3
    }


    /// <summary>
    /// The Guid must equal the COM interface ID, or the cast from the COM object fails.
    /// </summary>
    /// <summary>
    /// The Network List Manager object (CLSID DCB00C01-570F-4A9B-8D69-199FDBA5723B) as the installer
    /// casts it: the Guid is that of INetworkListManager, so the cast is a QueryInterface for it.
    /// GetNetworks is its first method after IDispatch.
    /// </summary>
    [Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    [ComImport]
    public interface NetworkListManager {
        /// <summary>
        /// Flags selects which networks the returned collection holds; passing
        /// NLM_ENUM_NETWORK_CONNECTED limits it to connected networks.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        IEnumNetworks GetNetworks([In] NLM_ENUM_NETWORK Flags);
    }
    [Guid("DCB00002-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    [ComImport]
    public interface INetwork {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetName();
        /// <summary>
        /// Each connection in the returned collection can be tied to an adapter through
        /// INetworkConnection.GetAdapterId.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        IEnumNetworkConnections GetNetworkConnections();
    }
    [Guid("DCB00003-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    [ComImport]
    public interface IEnumNetworks : IEnumerable {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the returned COM enumerator as
        /// an IEnumerator, so foreach can walk the networks directly.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler,
            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        new IEnumerator GetEnumerator();
    }
    [Guid("DCB00005-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    [ComImport]
    public interface INetworkConnection {
        /// <summary>
        /// The returned Guid identifies the network adapter that carries this connection.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        Guid GetAdapterId();
    }
    [Guid("DCB00006-570F-4A9B-8D69-199FDBA5723B"), TypeIdentifier]
    [ComImport]
    public interface IEnumNetworkConnections : IEnumerable {
        /// <summary>
        /// Marshaled as in IEnumNetworks. Items come back as object and are cast to
        /// INetworkConnection by the caller.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, 
            MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        new IEnumerator GetEnumerator();
    }
}
