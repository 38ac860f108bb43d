/*
 * Reaches the debug layer's message queue over COM. A message added by the runtime or by
 * AddMessage and AddApplicationMessage must pass the storage filter to be kept, and the retrieval
 * filter then limits which kept messages GetMessage can index. Each filter is the top entry of its
 * own stack, so every Push needs a matching Pop to bring back the earlier filter. Break and mute
 * settings only change what happens when a message arrives. Members without PreserveSig turn a
 * failing HRESULT into an exception.
 */
namespace Windows.Win32.Graphics.Direct3D12;

/// <summary>
/// Debug-layer message store. A device exposes it only while the debug layer is enabled, so a
/// cast from a device without it throws InvalidCastException.
/// </summary>
[global::System.Runtime.InteropServices.ComImport]
[global::System.Runtime.InteropServices.Guid("0742A90B-C387-483F-B946-30A7E4E61458")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface ID3D12InfoQueue
{
    /// <summary>
    /// Messages beyond this limit are not kept. GetNumMessagesDiscardedByMessageCountLimit reports
    /// how many were dropped.
    /// </summary>
    void SetMessageCountLimit(ulong MessageCountLimit);

    /// <summary>
    /// PreserveSig with a void return: nothing comes back, so a failure here is not reported.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ClearStoredMessages();

    /// <summary>
    /// Two-call pattern: with pMessage null the size in bytes of the message (struct plus its text)
    /// is written to pMessageByteLength; then call again with a buffer of that size.
    /// </summary>
    unsafe void GetMessage(ulong MessageIndex, [global::System.Runtime.InteropServices.Optional] D3D12_MESSAGE* pMessage, ref nuint pMessageByteLength);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetNumMessagesAllowedByStorageFilter();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetNumMessagesDeniedByStorageFilter();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetNumStoredMessages();

    /// <summary>
    /// PreserveSig: the count is the native return value. Indexes 0 to count - 1 are valid for GetMessage.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetNumStoredMessagesAllowedByRetrievalFilter();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetNumMessagesDiscardedByMessageCountLimit();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    ulong GetMessageCountLimit();

    /// <summary>
    /// Merges the given allow and deny lists into the filter on top of the storage stack rather
    /// than replacing it.
    /// </summary>
    unsafe void AddStorageFilterEntries(D3D12_INFO_QUEUE_FILTER* pFilter);

    /// <summary>
    /// Same two-call pattern as GetMessage: pass null for pFilter to learn the byte size, then pass
    /// a buffer that large.
    /// </summary>
    unsafe void GetStorageFilter([global::System.Runtime.InteropServices.Optional] D3D12_INFO_QUEUE_FILTER* pFilter, ref nuint pFilterByteLength);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ClearStorageFilter();

    /// <summary>
    /// The three Push calls each add a new top entry, which is empty, a copy of the current top, or
    /// the given filter. The earlier filter returns on the matching Pop.
    /// </summary>
    void PushEmptyStorageFilter();

    void PushCopyOfStorageFilter();

    unsafe void PushStorageFilter(D3D12_INFO_QUEUE_FILTER* pFilter);

    /// <summary>
    /// PreserveSig with a void return, so a Pop gives no failure back to the caller.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void PopStorageFilter();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    uint GetStorageFilterStackSize();

    /// <summary>
    /// Works like the storage calls above, but on the retrieval stack. That stack only narrows what
    /// GetMessage and the retrieval count see, and stored messages stay.
    /// </summary>
    unsafe void AddRetrievalFilterEntries(D3D12_INFO_QUEUE_FILTER* pFilter);

    unsafe void GetRetrievalFilter([global::System.Runtime.InteropServices.Optional] D3D12_INFO_QUEUE_FILTER* pFilter, ref nuint pFilterByteLength);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void ClearRetrievalFilter();

    void PushEmptyRetrievalFilter();

    void PushCopyOfRetrievalFilter();

    unsafe void PushRetrievalFilter(D3D12_INFO_QUEUE_FILTER* pFilter);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void PopRetrievalFilter();

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    uint GetRetrievalFilterStackSize();

    /// <summary>
    /// Raises a message with a full category and ID as if it came from the runtime.
    /// AddApplicationMessage instead tags it as the application's own. pDescription is a
    /// null-terminated ANSI string.
    /// </summary>
    void AddMessage(D3D12_MESSAGE_CATEGORY Category, D3D12_MESSAGE_SEVERITY Severity, D3D12_MESSAGE_ID ID, Windows.Win32.Foundation.PCSTR pDescription);

    void AddApplicationMessage(D3D12_MESSAGE_SEVERITY Severity, Windows.Win32.Foundation.PCSTR pDescription);

    /// <summary>
    /// With bEnable set, adding a message of this category breaks into the debugger. The Get
    /// variants below read each setting back.
    /// </summary>
    void SetBreakOnCategory(D3D12_MESSAGE_CATEGORY Category, Windows.Win32.Foundation.BOOL bEnable);

    void SetBreakOnSeverity(D3D12_MESSAGE_SEVERITY Severity, Windows.Win32.Foundation.BOOL bEnable);

    void SetBreakOnID(D3D12_MESSAGE_ID ID, Windows.Win32.Foundation.BOOL bEnable);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    Windows.Win32.Foundation.BOOL GetBreakOnCategory(D3D12_MESSAGE_CATEGORY Category);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    Windows.Win32.Foundation.BOOL GetBreakOnSeverity(D3D12_MESSAGE_SEVERITY Severity);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    Windows.Win32.Foundation.BOOL GetBreakOnID(D3D12_MESSAGE_ID ID);

    /// <summary>
    /// Muting stops messages from also going to the debugger output. Stored messages are not
    /// affected.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void SetMuteDebugOutput(Windows.Win32.Foundation.BOOL bMute);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    Windows.Win32.Foundation.BOOL GetMuteDebugOutput();
}
