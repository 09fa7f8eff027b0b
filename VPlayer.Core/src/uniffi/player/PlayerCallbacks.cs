#nullable enable

using System;
using System.Runtime.InteropServices;

namespace uniffi.player;

/// <summary>
/// Every Lower adds a new handle-map entry, which stays until the native side calls uniffiFree.
/// </summary>
internal class FfiConverterTypePlayerListener : FfiConverter<PlayerListener, IntPtr>
{
    public ConcurrentHandleMap<PlayerListener> handleMap = new ConcurrentHandleMap<PlayerListener>();

    public static FfiConverterTypePlayerListener INSTANCE = new FfiConverterTypePlayerListener();

    public override IntPtr Lower(PlayerListener value) => (IntPtr)handleMap.Insert(value);
    public override PlayerListener Lift(IntPtr value) => handleMap.Get((ulong)value);
    public override PlayerListener Read(BigEndianStream stream) => Lift(new IntPtr(stream.ReadLong()));
    public override int AllocationSize(PlayerListener value) => 8;
    public override void Write(PlayerListener value, BigEndianStream stream) => stream.WriteLong(Lower(value).ToInt64());
}

/// <summary>
/// No exception leaves a callback: a failure goes back as UNEXPECTED_ERROR with its message.
/// </summary>
internal static class UniffiCallbackStatus
{
    public static void Run(ref UniffiRustCallStatus status, Action call)
    {
        try
        {
            call();
            status.code = UniffiCallbackResponseStatus.SUCCESS;
        }
        catch (Exception e)
        {
            status.code = UniffiCallbackResponseStatus.UNEXPECTED_ERROR;
            try
            {
                status.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
            catch
            {
                // Swallow everything
            }
        }
    }

    /// <summary>
    /// The native side keeps the vtable pointer after registration, so the vtable is copied to
    /// memory that never moves and is never freed.
    /// </summary>
    public static unsafe ref T Pinned<T>(T vtable) where T : unmanaged
    {
        var memory = (T*)NativeMemory.Alloc((nuint)sizeof(T));
        *memory = vtable;
        return ref *memory;
    }
}

internal class UniffiCallbackInterfacePlayerListener
{
    private static void OnEvent(ulong uniffiHandle, RustBuffer @event, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err)
    {
        UniffiCallbackStatus.Run(ref _uniffi_out_err, () =>
        {
            // The event buffer is lifted, and so freed, even when the handle is unknown.
            var value = FfiConverterTypePlayerEvent.INSTANCE.Lift(@event);
            FfiConverterTypePlayerListener.INSTANCE.handleMap.Get(uniffiHandle).OnEvent(value);
        });
    }

    private static void OnPosition(ulong uniffiHandle, long positionMs, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err)
    {
        UniffiCallbackStatus.Run(ref _uniffi_out_err, () =>
            FfiConverterTypePlayerListener.INSTANCE.handleMap.Get(uniffiHandle).OnPosition(positionMs));
    }

    private static void UniffiFree(ulong handle)
    {
        FfiConverterTypePlayerListener.INSTANCE.handleMap.Remove(handle);
    }

    // The delegates stay reachable for as long as native code holds their function pointers.
    private static _UniFFILib.UniffiCallbackInterfacePlayerListenerMethod0 _m0 = new _UniFFILib.UniffiCallbackInterfacePlayerListenerMethod0(OnEvent);
    private static _UniFFILib.UniffiCallbackInterfacePlayerListenerMethod1 _m1 = new _UniFFILib.UniffiCallbackInterfacePlayerListenerMethod1(OnPosition);
    private static _UniFFILib.UniffiCallbackInterfaceFree _callback_interface_free = new _UniFFILib.UniffiCallbackInterfaceFree(UniffiFree);

    public static void Register()
    {
        _UniFFILib.uniffi_player_fn_init_callback_vtable_playerlistener(ref UniffiCallbackStatus.Pinned(new _UniFFILib.UniffiVTableCallbackInterfacePlayerListener {
            onEvent = Marshal.GetFunctionPointerForDelegate(_m0),
            onPosition = Marshal.GetFunctionPointerForDelegate(_m1),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_callback_interface_free)
        }));
    }
}

internal class UniffiCallbackInterfaceUrlRefreshProvider
{
    /// <summary>
    /// The three strings are lifted, and so freed, before the provider runs. The result goes back
    /// as an optional MediaSource, absent when the provider has none.
    /// </summary>
    private static void RefreshUrl(ulong uniffiHandle, RustBuffer cacheKey, RustBuffer expiredUri, RustBuffer reason, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err)
    {
        var result = new RustBuffer();
        UniffiCallbackStatus.Run(ref _uniffi_out_err, () =>
        {
            var key = FfiConverterString.INSTANCE.Lift(cacheKey);
            var uri = FfiConverterString.INSTANCE.Lift(expiredUri);
            var why = FfiConverterString.INSTANCE.Lift(reason);
            var source = FfiConverterTypeUrlRefreshProvider.INSTANCE.handleMap.Get(uniffiHandle).RefreshUrl(key, uri, why);
            result = FfiConverterOptionalTypeMediaSource.INSTANCE.Lower(source);
        });
        uniffiOutReturn = result;
    }

    private static void UniffiFree(ulong handle)
    {
        FfiConverterTypeUrlRefreshProvider.INSTANCE.handleMap.Remove(handle);
    }

    private static _UniFFILib.UniffiCallbackInterfaceUrlRefreshProviderMethod0 _m0 = new _UniFFILib.UniffiCallbackInterfaceUrlRefreshProviderMethod0(RefreshUrl);
    private static _UniFFILib.UniffiCallbackInterfaceFree _callback_interface_free = new _UniFFILib.UniffiCallbackInterfaceFree(UniffiFree);

    public static void Register()
    {
        _UniFFILib.uniffi_player_fn_init_callback_vtable_urlrefreshprovider(ref UniffiCallbackStatus.Pinned(new _UniFFILib.UniffiVTableCallbackInterfaceUrlRefreshProvider {
            refreshUrl = Marshal.GetFunctionPointerForDelegate(_m0),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_callback_interface_free)
        }));
    }
}
