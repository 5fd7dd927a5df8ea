/*
 * Bridges native C++ wrapper objects to managed library objects, and supplies the module's load,
 * unload and exit-list support. Each wrapper's first 4 bytes hold the address of a 4-byte private
 * block, and that block stores a GCHandle value as an int. Each thunk reads that handle, gets its
 * managed target, turns ANSI char pointers into strings with new string(sbyte*), calls the managed
 * method, and returns text as a new HGlobal ANSI copy that the native caller must free. The Root
 * and Handle helpers create, retarget and free those handles, and the Reset helpers dispose the
 * old target before swapping in a new one. LanguageSupportInitialize, DomainUnload, the
 * ref-counted lock and _atexit_helper share static counters and encoded pointer lists, and
 * registration fails until InitializeLock has created the lock object.
 */
using b;
using c;
using System;
using d;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType gives each of these static value-type fields one fixed address, so
    /// native code may keep pointers to them. ResetFirstProgress sets this one back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress firstProgress;
   
    /// <summary>
    /// The first DomainUnload that passes the Interlocked.Exchange sets this to 1, so later unload
    /// events skip the teardown. ResetUninitializing clears it again.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitializing;
    
    /// <summary>
    /// ResetSecondProgress sets this back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress secondProgress;
    
    /// <summary>
    /// DomainUnload runs its teardown only while this is nonzero. ResetInitializedFlag sets it to
    /// 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int initializedFlag;
    
    /// <summary>
    /// ResetThirdProgress sets this back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress thirdProgress;
    
    /// <summary>
    /// ResetDomainFlag sets this to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool domainFlag;
    
    /// <summary>
    /// ResetFourthProgress sets this back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress fourthProgress;


    /// <summary>
    /// Encoded end pointer of the app-domain exit list, one 4-byte slot past the last registered
    /// function. _initatexit_app_domain makes it equal to the begin pointer, which marks the list
    /// as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    
    /// <summary>
    /// Raw GCHandle value for the lock object, or null. GetLockHandle turns it back into a boxed
    /// GCHandle, and SetLockObject clears it before handing the new object to zd.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;
    
    /// <summary>
    /// Number of outstanding InitializeLock calls. AddLockRef raises it, and RemoveLockRef lowers
    /// it and calls zf when it reaches 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockCount;
    
    /// <summary>
    /// Capacity of the app-domain exit list in 4-byte slots. It starts at 32 for the 128-byte block
    /// that _initatexit_app_domain allocates, and _atexit_helper raises it when the block grows.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    
    /// <summary>
    /// Encoded start of the app-domain exit list. _atexit_helper decodes it, may move the block
    /// while growing it, and stores the re-encoded start.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Win32 pointer decoding. The exit-list pointers are stored encoded, so _atexit_helper calls
    /// this before doing any address arithmetic on them.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Counterpart of DecodePointer. Every begin or end pointer written back into an exit list
    /// passes through it first.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Declared with MethodImplOptions.Unmanaged and no DllImport, so the body is native code in
    /// this same image, called without marshaling. The other externs declared this way below work
    /// the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0);

    /// <summary>
    /// Copies the exception referred to by p1 into p0. ExceptionPtrAssign forwards here.
    /// </summary>
    [DllImport("msvcp140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    /// <summary>
    /// Releases the exception referred to by p0. ExceptionPtrDestruct forwards here.
    /// </summary>
    [DllImport("msvcp140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrDestroy(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeMemory(void* p0, uint p1);

    /// <summary>
    /// Sized native release used by the wrapper destructors. They pass 4 because each private block
    /// holds exactly one 4-byte handle value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, uint p1);

    [DllImport("vcruntime140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("vcruntime140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// ANSI Win32 call that writes the default printer name into the buffer. On entry the uint
    /// points at the buffer size, and on return it holds the size used or needed.
    /// </summary>
    [DllImport("winspool.drv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetDefaultPrinterA(sbyte* p0, uint* p1);

    /// <summary>
    /// Bounded ANSI concatenation from the C runtime. The uint is the destination capacity in
    /// bytes, and the int result is an error code that is 0 on success.
    /// </summary>
    [DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int strcat_s(sbyte* p0, uint p1, sbyte* p2);

    /// <summary>
    /// Enumerates printers into a caller-supplied byte buffer. The last two uint pointers receive
    /// the bytes needed and the number of entries returned.
    /// </summary>
    [DllImport("winspool.drv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int EnumPrintersA(uint p0, sbyte* p1, uint p2, byte* p3, uint p4, uint* p5, uint* p6);

    /// <summary>
    /// Creates a GDI device context for a driver and device name, optionally set up from a DEVMODE
    /// block.
    /// </summary>
    [DllImport("GDI32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HDC__* CreateDCA(sbyte* p0, sbyte* p1, sbyte* p2, _devicemodeA* p3);

    /// <summary>
    /// GlobalAlloc, GlobalLock, GlobalUnlock and GlobalFree manage movable global memory. A block
    /// must be locked to get a usable pointer and unlocked before it is freed.
    /// </summary>
    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GlobalUnlock(void* p0);

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalFree(void* p0);

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalLock(void* p0);

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalAlloc(uint p0, uint p1);

    /// <summary>
    /// Reads or changes a printer's DEVMODE. The last argument is a mode mask that selects which of
    /// the input and output buffers are used.
    /// </summary>
    [DllImport("winspool.drv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DocumentPropertiesA(HWND__* p0, void* p1, sbyte* p2, _devicemodeA* p3, _devicemodeA* p4, uint p5);

    /// <summary>
    /// Closes a printer handle obtained from OpenPrinterA. PrinterPropertiesRelease calls it on the
    /// handle kept at offset 0.
    /// </summary>
    [DllImport("winspool.drv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ClosePrinter(void* p0);

    /// <summary>
    /// One-argument native release that the printer holders call on the buffer pointers they keep.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeMemory(void* p0);

    /// <summary>
    /// Opens a printer by ANSI name and writes the resulting handle through the void** argument.
    /// </summary>
    [DllImport("winspool.drv", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int OpenPrinterA(sbyte* p0, void** p1, _PRINTER_DEFAULTSA* p2);

    /// <summary>
    /// Bounded ANSI copy from the C runtime. The uint is the destination capacity, and 0 means
    /// success.
    /// </summary>
    [DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

    /// <summary>
    /// Native allocator taking a byte count.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateMemory(uint p0);

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GetCurrentProcess();

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// Loads a module by ANSI name and returns null on failure. FreeLibrary releases what it
    /// returns.
    /// </summary>
    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);

    [DllImport("vcruntime140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Returns the address of the per-thread slot for the current exception context.
    /// CxxExceptionFilter writes the context pointer into it.
    /// </summary>
    [DllImport("vcruntime140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    /// <summary>
    /// Runtime terminate. CxxExceptionFilter calls it once both current-exception slots are filled.
    /// </summary>
    [DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Returns the address of the per-thread slot for the current exception record.
    /// CxxExceptionFilter fills it before calling terminate.
    /// </summary>
    [DllImport("vcruntime140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Runs C runtime exit processing without ending the process. DefaultDomainExitCallback calls
    /// it only while hp is set.
    /// </summary>
    [DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Releases what t refers to through the native runtime. The memory of t itself stays with the
    /// caller.
    /// </summary>
    internal static unsafe void ExceptionPtrDestruct(std.exception_ptr* t)
    {
        __ExceptionPtrDestroy(t);
    }

    /// <summary>
    /// Copies _Rhs into t in place and returns t, so calls can be chained the way a C++ assignment
    /// operator allows.
    /// </summary>
    [SpecialName]
    internal static unsafe std.exception_ptr* ExceptionPtrAssign(std.exception_ptr* t, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(t, _Rhs);
        return t;
    }

    /// <summary>
    /// Copy constructor for a two-int iterator base. It copies only the first int from _Right, so
    /// the new object starts with its second int at 0 instead of the source's value.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Iterator_base12* IteratorBaseCopyCtor(std._Iterator_base12* t, std._Iterator_base12* _Right)
    {
        *(int*)((nint)t + 4) = 0;
        *(int*)t = *(int*)_Right;
        return t;
    }

    /// <summary>
    /// Assignment copies the first int only. Unlike IteratorBaseCopyCtor, it leaves the second int
    /// of t unchanged.
    /// </summary>
    internal static unsafe std._Iterator_base12* IteratorBaseAssign(std._Iterator_base12* t, std._Iterator_base12* _Right)
    {
        *(int*)t = *(int*)_Right;
        return t;
    }

    /// <summary>
    /// Fills the 4-byte private block with a new GCHandle whose target is null. A managed ApiClient
    /// is attached later through the Root Set, Assign or Reset helpers, which retarget this same
    /// handle.
    /// </summary>
    internal static unsafe CApiClientWrapperPrivate* ApiClientPrivateCtor(CApiClientWrapperPrivate* t)
    {
        // GCHandle.Alloc with no handle type makes a Normal handle, which keeps any later target
        // reachable until the handle is freed.
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// Reads the private block's address from the wrapper's first 4 bytes. When that address is
    /// non-null, the block is passed to ka and then its 4 bytes are freed. A null address means
    /// nothing was created, so nothing is done.
    /// </summary>
    internal static unsafe void ApiClientWrapperDtor(CApiClientWrapper* t)
    {
        var ptr = (CApiClientWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            ka((msclr.aw*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// Scalar deleting destructor: the ka step always runs, and bit 0 of A_0 decides whether the
    /// block's memory is also freed. With A_0 = 1 the block is freed, and with A_0 = 0 only ka
    /// runs. In both cases it returns t, even after the memory is gone.
    /// </summary>
    internal static unsafe void* ApiClientPrivateDeletingDtor(CApiClientWrapperPrivate* t, uint A_0)
    {
        ka((msclr.aw*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    /// <summary>
    /// Runs only the ka step and leaves the block's storage to whoever owns it.
    /// </summary>
    internal static unsafe void ApiClientPrivateDtor(CApiClientWrapperPrivate* t)
    {
        ka((msclr.aw*)t);
    }

    /// <summary>
    /// Every ApiClient thunk takes the int at the wrapper's offset 0 as the private block address,
    /// reads the GCHandle stored there and calls the managed ApiClient. A null char pointer becomes
    /// an empty string through new string(sbyte*), and other bytes are decoded with the system ANSI
    /// code page.
    /// </summary>
    internal static unsafe void ApiClientSetHost(CApiClientWrapper* t, sbyte* hostname)
    {
        ApiClientHandleGet((ax*)(*(int*)t)).SetHost(new string(hostname));
    }

    /// <summary>
    /// Same path as ApiClientSetHost. Only the managed setter differs.
    /// </summary>
    internal static unsafe void ApiClientSetToken(CApiClientWrapper* t, sbyte* token)
    {
        ApiClientHandleGet((ax*)(*(int*)t)).SetToken(new string(token));
    }

    /// <summary>
    /// The secret is converted into a managed string and handed over as is. This thunk keeps no
    /// copy of its own.
    /// </summary>
    internal static unsafe void ApiClientSetSecret(CApiClientWrapper* t, sbyte* secret)
    {
        ApiClientHandleGet((ax*)(*(int*)t)).SetSecret(new string(secret));
    }

    /// <summary>
    /// The managed reply is copied into a new ANSI block from Marshal.StringToHGlobalAnsi, and the
    /// native caller owns it and must release it with the matching HGlobal free. A null reply gives
    /// a null pointer, and characters the ANSI code page cannot hold are replaced.
    /// </summary>
    internal static unsafe sbyte* ApiClientGetJson(CApiClientWrapper* t, sbyte* resource, sbyte* json)
    {
        // The managed call finishes before any allocation, so an exception from GetJson leaves
        // nothing behind for the caller to free.
        var ptr = Marshal.StringToHGlobalAnsi(ApiClientHandleGet((ax*)(*(int*)t)).GetJson(new string(resource), new string(json)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Same conversion as ApiClientGetJson, so each call returns a fresh allocation that the caller
    /// must free.
    /// </summary>
    internal static unsafe sbyte* ApiClientPostJson(CApiClientWrapper* t, sbyte* resource, sbyte* json)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ApiClientHandleGet((ax*)(*(int*)t)).PostJson(new string(resource), new string(json)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Same path as ApiClientPostJson. Only the managed method differs.
    /// </summary>
    internal static unsafe sbyte* ApiClientPutJson(CApiClientWrapper* t, sbyte* resource, sbyte* json)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ApiClientHandleGet((ax*)(*(int*)t)).PutJson(new string(resource), new string(json)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Sends both the resource and the JSON text along with the request, the same way the other
    /// JSON thunks do.
    /// </summary>
    internal static unsafe sbyte* ApiClientDeleteJson(CApiClientWrapper* t, sbyte* resource, sbyte* json)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ApiClientHandleGet((ax*)(*(int*)t)).DeleteJson(new string(resource), new string(json)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Passes the managed client's int status straight through, with no mapping.
    /// </summary>
    internal static unsafe int ApiClientGetLastHttpStatus(CApiClientWrapper* t)
    {
        return ApiClientHandleGet((ax*)(*(int*)t)).GetLastHttpStatus();
    }

    /// <summary>
    /// Reinterprets the root's storage as the same int slot and returns the handle's current
    /// target, which may be null.
    /// </summary>
    internal static unsafe ManagedLib.ApiClient ApiClientRootGet(msclr.aw* t)
    {
        return ApiClientHandleGet((ax*)t);
    }

    /// <summary>
    /// Set and Assign both delegate to ApiClientRootReset and return t, so the two behave the same.
    /// </summary>
    internal static unsafe msclr.aw* ApiClientRootSet(msclr.aw* t, ManagedLib.ApiClient _right)
    {
        ApiClientRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Unlike ApiClientPrivateCtor, the new handle targets _ptr from the start, and _ptr may be
    /// null.
    /// </summary>
    internal static unsafe msclr.aw* ApiClientRootCtor(msclr.aw* t, ManagedLib.ApiClient _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// Rebuilds a GCHandle from the int in the slot and casts its target. The cast throws
    /// InvalidCastException for a target of another type. A slot holding 0, as ApiClientHandleDtor
    /// leaves it, makes the GCHandle conversion throw InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ManagedLib.ApiClient ApiClientHandleGet(ax* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.ApiClient)gCHandle.Target;
    }

    /// <summary>
    /// Frees the handle, so it no longer keeps the managed object reachable, and then zeroes the
    /// slot. A later Get on this slot then throws instead of reaching a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ApiClientHandleDtor(ax* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    /// <summary>
    /// Allocates a Normal handle for t and stores its value in the first 4 bytes of x. The previous
    /// slot content is overwritten without being read.
    /// </summary>
    internal static unsafe ax* ApiClientHandleCtor(ax* x, ManagedLib.ApiClient t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    /// <summary>
    /// True when the slot's handle currently has a non-null target. A slot that ApiClientHandleDtor
    /// has zeroed makes this call throw instead of returning false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ApiClientRootIsValid(msclr.aw* t)
    {
        return ApiClientHandleGet((ax*)t) != null;
    }

    internal static unsafe msclr.aw* ApiClientRootAssign(msclr.aw* t, ManagedLib.ApiClient _right)
    {
        ApiClientRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Swaps the target only when _new_ptr is a different object by reference. If the old target is
    /// non-null and IDisposable, it is disposed first, and then the same handle is retargeted, so
    /// the handle value kept in native memory never changes. Assigning the object already held does
    /// nothing, so that object is not disposed. Assigning null disposes the old object and leaves
    /// the handle empty.
    /// </summary>
    internal static unsafe void ApiClientRootReset(msclr.aw* t, ManagedLib.ApiClient _new_ptr)
    {
        var ptr = ApiClientHandleGet((ax*)t);
        // The cast to object makes this a reference comparison, so any equality operator on
        // ApiClient plays no part.
        if ((object)ptr != _new_ptr)
        {
            if (ApiClientHandleGet((ax*)t) != null)
            {
                (ApiClientHandleGet((ax*)t) as IDisposable)?.Dispose();
            }

            ApiClientHandleSet((ax*)t, _new_ptr);
        }
    }

    /// <summary>
    /// Changes only the handle's Target. The handle value and its allocation stay as they are.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ax* ApiClientHandleSet(ax* x, ManagedLib.ApiClient t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Placement new returns _Where untouched, so construction happens in memory the caller already
    /// owns. The size is ignored, and the third argument only selects this overload.
    /// </summary>
    internal static unsafe void* @new(uint _, void* _Where, i.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Same scheme as ApiClientPrivateCtor, for the CashRegister private block: a Normal handle
    /// with a null target.
    /// </summary>
    internal static unsafe CCashRegisterWrapperPrivate* CashRegisterPrivateCtor(CCashRegisterWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through lc and is then freed as 4 bytes. A null pointer does
    /// nothing.
    /// </summary>
    internal static unsafe void CashRegisterWrapperDtor(CCashRegisterWrapper* t)
    {
        var ptr = (CCashRegisterWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            lc((msclr.bm*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// lc always runs. The block is freed only when bit 0 of A_0 is set, for example A_0 = 1, and t
    /// is returned either way.
    /// </summary>
    internal static unsafe void* CashRegisterPrivateDeletingDtor(CCashRegisterWrapperPrivate* t, uint A_0)
    {
        lc((msclr.bm*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void CashRegisterPrivateDtor(CCashRegisterWrapperPrivate* t)
    {
        lc((msclr.bm*)t);
    }

    /// <summary>
    /// Copies the LastError text into a new HGlobal ANSI block that the caller must free. A null
    /// text gives a null pointer.
    /// </summary>
    internal static unsafe sbyte* CashRegisterLastError(CCashRegisterWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(CashRegisterHandleGet((bn*)(*(int*)t)).LastError());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The four identification strings are converted in argument order. The managed bool comes back
    /// as one byte, 1 for true and 0 for false, because of the U1 return marshaling.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterSeeRegistrieren(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* ZertifikatSeriennummer)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).SEE_Registrieren(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(ZertifikatSeriennummer));
    }

    /// <summary>
    /// Returns the managed int result unchanged, so any status coding is up to CashRegister.
    /// </summary>
    internal static unsafe int CashRegisterSeeStatusAbfrage(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* ZertifikatSeriennummer)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).SEE_StatusAbfrag(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(ZertifikatSeriennummer));
    }

    /// <summary>
    /// BeginnAusfall is passed on as text with no parsing here, and AusfallGrund goes through as a
    /// plain int.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterSeeAusfall(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* ZertifikatSeriennummer, sbyte* BeginnAusfall, int AusfallGrund)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).SEE_Ausfall(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(ZertifikatSeriennummer), new string(BeginnAusfall), AusfallGrund);
    }

    /// <summary>
    /// AusserbetriebnahmeGrund is not checked here. Any int reaches the managed method.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterSeeAusserbetriebnahme(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* ZertifikatSeriennummer, int AusserbetriebnahmeGrund)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).SEE_Ausserbetriebnahme(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(ZertifikatSeriennummer), AusserbetriebnahmeGrund);
    }

    /// <summary>
    /// EndeAusfall is handed on as text, the same way BeginnAusfall is in CashRegisterSeeAusfall.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterSeeWiederinbetriebnahme(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* ZertifikatSeriennummer, sbyte* EndeAusfall)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).SEE_Wiederinbetriebnahme(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(ZertifikatSeriennummer), new string(EndeAusfall));
    }

    /// <summary>
    /// MaschinenLesbarerCode is only turned into a managed string here. Checking it is left to
    /// BelegPruefen.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterBelegPruefen(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, sbyte* MaschinenLesbarerCode)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).BelegPruefen(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), new string(MaschinenLesbarerCode));
    }

    /// <summary>
    /// KassenID is a 16-bit value passed straight through. base64AESKey is converted to a string
    /// but not decoded in this code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterKasseRegistrieren(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, short KassenID, sbyte* base64AESKey)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).Kasse_Registrieren(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), KassenID, new string(base64AESKey));
    }

    /// <summary>
    /// Same argument handling as CashRegisterSeeAusfall, with KassenID in place of the certificate
    /// serial number.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterKasseAusfall(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, short KassenID, sbyte* BeginnAusfall, int AusfallGrund)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).Kasse_Ausfall(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), KassenID, new string(BeginnAusfall), AusfallGrund);
    }

    /// <summary>
    /// Passes KassenID and AusserbetriebnahmeGrund through unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterKasseAusserbetriebnahme(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, short KassenID, int AusserbetriebnahmeGrund)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).Kasse_Ausserbetriebnahme(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), KassenID, AusserbetriebnahmeGrund);
    }

    /// <summary>
    /// EndeAusfall stays text. Only the pointer-to-string conversion happens here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterKasseWiederinbetriebnahme(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, short KassenID, sbyte* EndeAusfall)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).Kasse_Wiederinbetriebnahme(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), KassenID, new string(EndeAusfall));
    }

    /// <summary>
    /// Returns the managed int result unchanged, like CashRegisterSeeStatusAbfrage.
    /// </summary>
    internal static unsafe int CashRegisterKasseStatusAbfrage(CCashRegisterWrapper* t, sbyte* TeilnehmerID, sbyte* BenutzerID, sbyte* PIN, short KassenID)
    {
        return CashRegisterHandleGet((bn*)(*(int*)t)).Kasse_StatusAbfrage(new string(TeilnehmerID), new string(BenutzerID), new string(PIN), KassenID);
    }

    internal static unsafe ManagedLib.CashReg.CashRegister CashRegisterRootGet(msclr.bm* t)
    {
        return CashRegisterHandleGet((bn*)t);
    }

    internal static unsafe msclr.bm* CashRegisterRootSet(msclr.bm* t, ManagedLib.CashReg.CashRegister _right)
    {
        CashRegisterRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.bm* CashRegisterRootCtor(msclr.bm* t, ManagedLib.CashReg.CashRegister _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// Same lookup as ApiClientHandleGet, cast to CashRegister. A zeroed slot or a target of
    /// another type throws.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ManagedLib.CashReg.CashRegister CashRegisterHandleGet(bn* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.CashReg.CashRegister)gCHandle.Target;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so CashRegisterHandleGet on it throws afterwards.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void CashRegisterHandleDtor(bn* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe bn* CashRegisterHandleCtor(bn* x, ManagedLib.CashReg.CashRegister t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CashRegisterRootIsValid(msclr.bm* t)
    {
        return CashRegisterHandleGet((bn*)t) != null;
    }

    internal static unsafe msclr.bm* CashRegisterRootAssign(msclr.bm* t, ManagedLib.CashReg.CashRegister _right)
    {
        CashRegisterRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset: nothing happens for the same reference, otherwise the
    /// old target is disposed if it is IDisposable and the handle is retargeted in place.
    /// </summary>
    internal static unsafe void CashRegisterRootReset(msclr.bm* t, ManagedLib.CashReg.CashRegister _new_ptr)
    {
        var ptr = CashRegisterHandleGet((bn*)t);
        if ((object)ptr != _new_ptr)
        {
            if (CashRegisterHandleGet((bn*)t) != null)
            {
                (CashRegisterHandleGet((bn*)t) as IDisposable)?.Dispose();
            }

            CashRegisterHandleSet((bn*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe bn* CashRegisterHandleSet(bn* x, ManagedLib.CashReg.CashRegister t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, l.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Creates the Contact private block's handle with a null target. A Contact is attached later
    /// through the Root helpers.
    /// </summary>
    internal static unsafe CContactWrapperPrivate* ContactPrivateCtor(CContactWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// Passes a non-null private block to mg and frees its 4 bytes. A null block pointer does
    /// nothing.
    /// </summary>
    internal static unsafe void ContactWrapperDtor(CContactWrapper* t)
    {
        var ptr = (CContactWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            mg((msclr.bo*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// mg always runs, and freeing depends on bit 0 of A_0.
    /// </summary>
    internal static unsafe void* ContactPrivateDeletingDtor(CContactWrapperPrivate* t, uint A_0)
    {
        mg((msclr.bo*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void ContactPrivateDtor(CContactWrapperPrivate* t)
    {
        mg((msclr.bo*)t);
    }

    /// <summary>
    /// Each Contact setter converts one ANSI value, with a null pointer becoming an empty string,
    /// and passes it to the managed setter of the same field.
    /// </summary>
    internal static unsafe void ContactSetName(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetName(new string(value));
    }

    internal static unsafe void ContactSetState(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetState(new string(value));
    }

    internal static unsafe void ContactSetPostal(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetPostal(new string(value));
    }

    internal static unsafe void ContactSetCity(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetCity(new string(value));
    }

    internal static unsafe void ContactSetStreet(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetStreet(new string(value));
    }

    /// <summary>
    /// Phone1 and Phone2 go to separate managed setters, so setting one does not touch the other.
    /// </summary>
    internal static unsafe void ContactSetPhone1(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetPhone1(new string(value));
    }

    internal static unsafe void ContactSetPhone2(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetPhone2(new string(value));
    }

    internal static unsafe void ContactSetEmail(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetEmail(new string(value));
    }

    internal static unsafe void ContactSetHomepage(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetHomepage(new string(value));
    }

    internal static unsafe void ContactSetNote(CContactWrapper* t, sbyte* value)
    {
        ContactHandleGet((bp*)(*(int*)t)).SetNote(new string(value));
    }

    /// <summary>
    /// Returns the managed Init result as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContactInit(CContactWrapper* t)
    {
        return ContactHandleGet((bp*)(*(int*)t)).Init();
    }

    /// <summary>
    /// Returns only success or failure. The reason is read afterwards through ContactGetLastError.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContactAdd(CContactWrapper* t)
    {
        return ContactHandleGet((bp*)(*(int*)t)).Add();
    }

    /// <summary>
    /// fileName is converted with the ANSI code page, so path characters outside it reach Write
    /// already replaced.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContactWrite(CContactWrapper* t, sbyte* fileName)
    {
        return ContactHandleGet((bp*)(*(int*)t)).Write(new string(fileName));
    }

    /// <summary>
    /// The error text becomes a new HGlobal ANSI block owned by the caller.
    /// </summary>
    internal static unsafe sbyte* ContactGetLastError(CContactWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ContactHandleGet((bp*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.Contact ContactRootGet(msclr.bo* t)
    {
        return ContactHandleGet((bp*)t);
    }

    internal static unsafe msclr.bo* ContactRootSet(msclr.bo* t, ManagedLib.Contact _right)
    {
        ContactRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.bo* ContactRootCtor(msclr.bo* t, ManagedLib.Contact _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.Contact ContactHandleGet(bp* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.Contact)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ContactHandleDtor(bp* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe bp* ContactHandleCtor(bp* x, ManagedLib.Contact t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContactRootIsValid(msclr.bo* t)
    {
        return ContactHandleGet((bp*)t) != null;
    }

    internal static unsafe msclr.bo* ContactRootAssign(msclr.bo* t, ManagedLib.Contact _right)
    {
        ContactRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for Contact.
    /// </summary>
    internal static unsafe void ContactRootReset(msclr.bo* t, ManagedLib.Contact _new_ptr)
    {
        var ptr = ContactHandleGet((bp*)t);
        if ((object)ptr != _new_ptr)
        {
            if (ContactHandleGet((bp*)t) != null)
            {
                (ContactHandleGet((bp*)t) as IDisposable)?.Dispose();
            }

            ContactHandleSet((bp*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe bp* ContactHandleSet(bp* x, ManagedLib.Contact t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, m.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the ExcelExport private block.
    /// </summary>
    internal static unsafe CExcelExportWrapperPrivate* ExcelPrivateCtor(CExcelExportWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through of and is freed as 4 bytes.
    /// </summary>
    internal static unsafe void ExcelWrapperDtor(CExcelExportWrapper* t)
    {
        var ptr = (CExcelExportWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            of((msclr.bq*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// of always runs, and the 4-byte free happens only when A_0 has bit 0 set.
    /// </summary>
    internal static unsafe void* ExcelPrivateDeletingDtor(CExcelExportWrapperPrivate* t, uint A_0)
    {
        of((msclr.bq*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void ExcelPrivateDtor(CExcelExportWrapperPrivate* t)
    {
        of((msclr.bq*)t);
    }

    /// <summary>
    /// Returns the managed CreateWorkbook result as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelCreateWorkbook(CExcelExportWrapper* t)
    {
        return ExcelHandleGet((br*)(*(int*)t)).CreateWorkbook();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelOpenWorkbook(CExcelExportWrapper* t, sbyte* fileName)
    {
        return ExcelHandleGet((br*)(*(int*)t)).OpenWorkbook(new string(fileName));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSaveWorkbook(CExcelExportWrapper* t, sbyte* fileName)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SaveWorkbook(new string(fileName));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelCloseWorkbook(CExcelExportWrapper* t)
    {
        return ExcelHandleGet((br*)(*(int*)t)).CloseWorkbook();
    }

    /// <summary>
    /// Passes back the int from AddWorksheet unchanged, so its meaning is whatever ExcelExport
    /// returns.
    /// </summary>
    internal static unsafe int ExcelAddWorksheet(CExcelExportWrapper* t)
    {
        return ExcelHandleGet((br*)(*(int*)t)).AddWorksheet();
    }

    /// <summary>
    /// Looks up by converted name and returns the managed int result unchanged.
    /// </summary>
    internal static unsafe int ExcelGetWorksheetByName(CExcelExportWrapper* t, sbyte* name)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetWorksheetByName(new string(name));
    }

    /// <summary>
    /// index is passed through without a range check here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetWorksheetName(CExcelExportWrapper* t, int index, sbyte* name)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetWorksheetName(index, new string(name));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetActiveWorksheet(CExcelExportWrapper* t, int index)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetActiveWorksheet(index);
    }

    /// <summary>
    /// The font name comes back as a new HGlobal ANSI block that the caller frees.
    /// </summary>
    internal static unsafe sbyte* ExcelGetFontName(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetFontName(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The double passes through without conversion.
    /// </summary>
    internal static unsafe double ExcelGetFontSize(CExcelExportWrapper* t, int col, int row)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetFontSize(col, row);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelGetFontIsBold(CExcelExportWrapper* t, int col, int row)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetFontIsBold(col, row);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelGetFontIsItalic(CExcelExportWrapper* t, int col, int row)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetFontIsItalic(col, row);
    }

    /// <summary>
    /// The colour text is returned as a caller-owned HGlobal ANSI block, like the other string
    /// getters.
    /// </summary>
    internal static unsafe sbyte* ExcelGetForeColor(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetForeColor(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe sbyte* ExcelGetFormat(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetFormat(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The alignment int is returned exactly as the managed method reports it.
    /// </summary>
    internal static unsafe int ExcelGetHorzAlignment(CExcelExportWrapper* t, int col, int row)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetHorzAlignment(col, row);
    }

    internal static unsafe int ExcelGetVertAlignment(CExcelExportWrapper* t, int col, int row)
    {
        return ExcelHandleGet((br*)(*(int*)t)).GetVertAlignment(col, row);
    }

    /// <summary>
    /// Range overload: (col, row) and (toCol, toRow) are the two corners, passed straight through
    /// with no ordering or bounds check here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontName(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontName(col, row, toCol, toRow, new string(value));
    }

    /// <summary>
    /// The double font size reaches SetFontSize unchanged, for the whole range.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontSize(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, double value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontSize(col, row, toCol, toRow, value);
    }

    /// <summary>
    /// The U1 marshaling reads value as a single byte, where 0 means false and any other byte means
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontIsBold(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontIsBold(col, row, toCol, toRow, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontIsItalic(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontIsItalic(col, row, toCol, toRow, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetForeColor(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetForeColor(col, row, toCol, toRow, new string(value));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFormat(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFormat(col, row, toCol, toRow, new string(value));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetHorzAlignment(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, int value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetHorzAlignment(col, row, toCol, toRow, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetVertAlignment(CExcelExportWrapper* t, int col, int row, int toCol, int toRow, int value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetVertAlignment(col, row, toCol, toRow, value);
    }

    /// <summary>
    /// Single-cell overload that repeats col and row as both corners. For example, (3, 5) becomes
    /// the range from 3,5 to 3,5.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontName(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontName(col, row, col, row, new string(value));
    }

    /// <summary>
    /// Same single-cell trick as ExcelSetFontName, calling the range form of SetFontSize.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontSize(CExcelExportWrapper* t, int col, int row, double value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontSize(col, row, col, row, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontIsBold(CExcelExportWrapper* t, int col, int row, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontIsBold(col, row, col, row, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFontIsItalic(CExcelExportWrapper* t, int col, int row, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFontIsItalic(col, row, col, row, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetForeColor(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetForeColor(col, row, col, row, new string(value));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFormat(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFormat(col, row, col, row, new string(value));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetHorzAlignment(CExcelExportWrapper* t, int col, int row, int value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetHorzAlignment(col, row, col, row, value);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetVertAlignment(CExcelExportWrapper* t, int col, int row, int value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetVertAlignment(col, row, col, row, value);
    }

    /// <summary>
    /// The cell text comes back as a new HGlobal ANSI block. Text outside the ANSI code page is
    /// replaced during the copy.
    /// </summary>
    internal static unsafe sbyte* ExcelGetText(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetText(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Writes text to one cell. Unlike the format setters, there is no range form.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetText(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetText(col, row, new string(value));
    }

    /// <summary>
    /// Sets a cell from a double, which reaches SetNumeric as is.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetNumeric(CExcelExportWrapper* t, int col, int row, double value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetNumeric(col, row, value);
    }

    /// <summary>
    /// The date travels as text and is not parsed here, so its format rules belong to SetDate.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetDate(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetDate(col, row, new string(value));
    }

    /// <summary>
    /// The formula text is returned as a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* ExcelGetFormula(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetFormula(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetFormula(CExcelExportWrapper* t, int col, int row, sbyte* value)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetFormula(col, row, new string(value));
    }

    /// <summary>
    /// value and autoFit both reach SetRowHeight. This code does not decide which one wins.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetRowHeight(CExcelExportWrapper* t, int row, double value, [MarshalAs(UnmanagedType.U1)] bool autoFit)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetRowHeight(row, value, autoFit);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelSetColumnWidth(CExcelExportWrapper* t, int col, double value, [MarshalAs(UnmanagedType.U1)] bool autoFit)
    {
        return ExcelHandleGet((br*)(*(int*)t)).SetColumnWidth(col, value, autoFit);
    }

    /// <summary>
    /// Returns the managed cell identifier text as a new HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* ExcelGetCellId(CExcelExportWrapper* t, int col, int row)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetCellId(col, row));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Like ExcelGetCellId, but for the range between the two corners.
    /// </summary>
    internal static unsafe sbyte* ExcelGetCellRangeId(CExcelExportWrapper* t, int col, int row, int toCol, int toRow)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetCellRangeId(col, row, toCol, toRow));
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe sbyte* ExcelGetLastError(CExcelExportWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ExcelHandleGet((br*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.ExcelExport ExcelRootGet(msclr.bq* t)
    {
        return ExcelHandleGet((br*)t);
    }

    internal static unsafe msclr.bq* ExcelRootSet(msclr.bq* t, ManagedLib.ExcelExport _right)
    {
        ExcelRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.bq* ExcelRootCtor(msclr.bq* t, ManagedLib.ExcelExport _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.ExcelExport ExcelHandleGet(br* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.ExcelExport)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ExcelHandleDtor(br* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe br* ExcelHandleCtor(br* x, ManagedLib.ExcelExport t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExcelRootIsValid(msclr.bq* t)
    {
        return ExcelHandleGet((br*)t) != null;
    }

    internal static unsafe msclr.bq* ExcelRootAssign(msclr.bq* t, ManagedLib.ExcelExport _right)
    {
        ExcelRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for ExcelExport.
    /// </summary>
    internal static unsafe void ExcelRootReset(msclr.bq* t, ManagedLib.ExcelExport _new_ptr)
    {
        var ptr = ExcelHandleGet((br*)t);
        if ((object)ptr != _new_ptr)
        {
            if (ExcelHandleGet((br*)t) != null)
            {
                (ExcelHandleGet((br*)t) as IDisposable)?.Dispose();
            }

            ExcelHandleSet((br*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe br* ExcelHandleSet(br* x, ManagedLib.ExcelExport t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, o.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the ImageDrawer private block.
    /// </summary>
    internal static unsafe CImageDrawerWrapperPrivate* ImageDrawerPrivateCtor(CImageDrawerWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through pd and has its 4 bytes freed.
    /// </summary>
    internal static unsafe void ImageDrawerWrapperDtor(CImageDrawerWrapper* t)
    {
        var ptr = (CImageDrawerWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            pd((msclr.bs*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// pd always runs, and bit 0 of A_0 decides whether the block is freed.
    /// </summary>
    internal static unsafe void* ImageDrawerPrivateDeletingDtor(CImageDrawerWrapperPrivate* t, uint A_0)
    {
        pd((msclr.bs*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void ImageDrawerPrivateDtor(CImageDrawerWrapperPrivate* t)
    {
        pd((msclr.bs*)t);
    }

    /// <summary>
    /// imageFile is converted with the ANSI code page before Load sees it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImageDrawerLoad(CImageDrawerWrapper* t, sbyte* imageFile)
    {
        return ImageDrawerHandleGet((bt*)(*(int*)t)).Load(new string(imageFile));
    }

    /// <summary>
    /// Calls Clear and returns nothing, so this thunk reports no failure.
    /// </summary>
    internal static unsafe void ImageDrawerClear(CImageDrawerWrapper* t)
    {
        ImageDrawerHandleGet((bt*)(*(int*)t)).Clear();
    }

    /// <summary>
    /// hdc and refdc arrive as plain ints and are handed on unchanged, like the position and size
    /// values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImageDrawerDraw(CImageDrawerWrapper* t, int hdc, int refdc, int x, int y, int width, int height)
    {
        return ImageDrawerHandleGet((bt*)(*(int*)t)).Draw(hdc, refdc, x, y, width, height);
    }

    /// <summary>
    /// The width comes straight from the managed object. GetHeight below follows the same path.
    /// </summary>
    internal static unsafe int ImageDrawerGetWidth(CImageDrawerWrapper* t)
    {
        return ImageDrawerHandleGet((bt*)(*(int*)t)).GetWidth();
    }

    internal static unsafe int ImageDrawerGetHeight(CImageDrawerWrapper* t)
    {
        return ImageDrawerHandleGet((bt*)(*(int*)t)).GetHeight();
    }

    /// <summary>
    /// The error text becomes a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* ImageDrawerGetLastError(CImageDrawerWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(ImageDrawerHandleGet((bt*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.ImageDrawer ImageDrawerRootGet(msclr.bs* t)
    {
        return ImageDrawerHandleGet((bt*)t);
    }

    internal static unsafe msclr.bs* ImageDrawerRootSet(msclr.bs* t, ManagedLib.ImageDrawer _right)
    {
        ImageDrawerRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.bs* ImageDrawerRootCtor(msclr.bs* t, ManagedLib.ImageDrawer _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.ImageDrawer ImageDrawerHandleGet(bt* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.ImageDrawer)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ImageDrawerHandleDtor(bt* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe bt* ImageDrawerHandleCtor(bt* x, ManagedLib.ImageDrawer t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImageDrawerRootIsValid(msclr.bs* t)
    {
        return ImageDrawerHandleGet((bt*)t) != null;
    }

    internal static unsafe msclr.bs* ImageDrawerRootAssign(msclr.bs* t, ManagedLib.ImageDrawer _right)
    {
        ImageDrawerRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for ImageDrawer.
    /// </summary>
    internal static unsafe void ImageDrawerRootReset(msclr.bs* t, ManagedLib.ImageDrawer _new_ptr)
    {
        var ptr = ImageDrawerHandleGet((bt*)t);
        if ((object)ptr != _new_ptr)
        {
            if (ImageDrawerHandleGet((bt*)t) != null)
            {
                (ImageDrawerHandleGet((bt*)t) as IDisposable)?.Dispose();
            }

            ImageDrawerHandleSet((bt*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe bt* ImageDrawerHandleSet(bt* x, ManagedLib.ImageDrawer t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, s.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Zeroes both 4-byte fields, where 0 means "not held". PrinterPropertiesRelease treats offset
    /// 0 as a printer handle and offset 4 as a buffer pointer.
    /// </summary>
    internal static unsafe CPrinterProperties* PrinterPropertiesCtor(CPrinterProperties* t)
    {
        *(int*)t = 0;
        *(int*)((nint)t + 4) = 0;
        return t;
    }

    /// <summary>
    /// Destruction is just a Release, so destroying a holder that was already released makes no
    /// further calls.
    /// </summary>
    internal static unsafe void PrinterPropertiesDtor(CPrinterProperties* t)
    {
        PrinterPropertiesRelease(t);
    }

    /// <summary>
    /// Frees the buffer at offset 4 before closing the printer handle at offset 0. Each field is
    /// zeroed after its release, so a second call finds both at 0 and does nothing.
    /// </summary>
    internal static unsafe void PrinterPropertiesRelease(CPrinterProperties* t)
    {
        var y = (uint)(*(int*)((nint)t + 4));
        if (y != 0)
        {
            FreeMemory((void*)y);
            *(int*)((nint)t + 4) = 0;
        }

        uint x = (uint)(*(int*)t);
        if (x != 0)
        {
            ClosePrinter((void*)x);
            *(int*)t = 0;
        }
    }

    /// <summary>
    /// One buffer pointer at offset 0, where 0 means nothing is held.
    /// </summary>
    internal static unsafe CPrinterHelper* PrinterHelperCtor(CPrinterHelper* t)
    {
        *(int*)t = 0;
        return t;
    }

    /// <summary>
    /// Dtor and Release run the same steps: free a nonzero buffer and zero the field. Either one
    /// can follow the other without a second free.
    /// </summary>
    internal static unsafe void PrinterHelperDtor(CPrinterHelper* t)
    {
        uint x = (uint)(*(int*)t);
        if (x != 0)
        {
            FreeMemory((void*)x);
            *(int*)t = 0;
        }
    }

    internal static unsafe void PrinterHelperRelease(CPrinterHelper* t)
    {
        uint x = (uint)(*(int*)t);
        if (x != 0)
        {
            FreeMemory((void*)x);
            *(int*)t = 0;
        }
    }

    /// <summary>
    /// Handle with a null target for the RegUtils private block.
    /// </summary>
    internal static unsafe CRegUtilsWrapperPrivate* RegUtilsPrivateCtor(CRegUtilsWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through qm and is freed as 4 bytes.
    /// </summary>
    internal static unsafe void RegUtilsWrapperDtor(CRegUtilsWrapper* t)
    {
        var ptr = (CRegUtilsWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            qm((msclr.cp*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// qm always runs, and freeing depends on bit 0 of A_0.
    /// </summary>
    internal static unsafe void* RegUtilsPrivateDeletingDtor(CRegUtilsWrapperPrivate* t, uint A_0)
    {
        qm((msclr.cp*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void RegUtilsPrivateDtor(CRegUtilsWrapperPrivate* t)
    {
        qm((msclr.cp*)t);
    }

    /// <summary>
    /// Returns the managed key text as a new HGlobal ANSI block that the caller must free.
    /// </summary>
    internal static unsafe sbyte* RegUtilsGetAesKeyBase64(CRegUtilsWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(RegUtilsHandleGet((cq*)(*(int*)t)).GetAESSchluesselBase64Encoded());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The input value is converted to a managed string, and the checksum text comes back as a
    /// caller-owned block.
    /// </summary>
    internal static unsafe sbyte* RegUtilsGetAesKeyChecksum(CRegUtilsWrapper* t, sbyte* value)
    {
        var ptr = Marshal.StringToHGlobalAnsi(RegUtilsHandleGet((cq*)(*(int*)t)).GetAESSchluesselPruefsumme(new string(value)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Same return path as RegUtilsGetAesKeyBase64, for the serial number text.
    /// </summary>
    internal static unsafe sbyte* RegUtilsGetSeeCertSerial(CRegUtilsWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(RegUtilsHandleGet((cq*)(*(int*)t)).GetSEEZertifikatSeriennummer());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// hostName and port both travel as strings. The port is not parsed here.
    /// </summary>
    internal static unsafe sbyte* RegUtilsGetAllSeeCertSerials(CRegUtilsWrapper* t, sbyte* hostName, sbyte* port)
    {
        var ptr = Marshal.StringToHGlobalAnsi(RegUtilsHandleGet((cq*)(*(int*)t)).GetAllSEEZertifikatSeriennummern(new string(hostName), new string(port)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The compact data is passed as text, and the resulting code comes back as a caller-owned
    /// HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* RegUtilsGetMachineCodeFromJws(CRegUtilsWrapper* t, sbyte* jwsKompaktData)
    {
        var ptr = Marshal.StringToHGlobalAnsi(RegUtilsHandleGet((cq*)(*(int*)t)).GetMaschinenLesbarenCodeFromJWSKompakt(new string(jwsKompaktData)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Returns the managed bool as one byte, 1 for true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegUtilsGetSignatureUnitFailedFromJws(CRegUtilsWrapper* t, sbyte* jwsKompaktData)
    {
        return RegUtilsHandleGet((cq*)(*(int*)t)).GetSignatureinheitAusgefallenFromJWSKompakt(new string(jwsKompaktData));
    }

    /// <summary>
    /// Returns as a one-byte bool whatever CheckRemoteServerRunning reports for the given host and
    /// port strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegUtilsCheckRemoteServerRunning(CRegUtilsWrapper* t, sbyte* hostName, sbyte* port)
    {
        return RegUtilsHandleGet((cq*)(*(int*)t)).CheckRemoteServerRunning(new string(hostName), new string(port));
    }

    internal static unsafe ManagedLib.CashReg.RegUtils RegUtilsRootGet(msclr.cp* t)
    {
        return RegUtilsHandleGet((cq*)t);
    }

    internal static unsafe msclr.cp* RegUtilsRootSet(msclr.cp* t, ManagedLib.CashReg.RegUtils _right)
    {
        RegUtilsRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.cp* RegUtilsRootCtor(msclr.cp* t, ManagedLib.CashReg.RegUtils _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.CashReg.RegUtils RegUtilsHandleGet(cq* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.CashReg.RegUtils)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void RegUtilsHandleDtor(cq* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe cq* RegUtilsHandleCtor(cq* x, ManagedLib.CashReg.RegUtils t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegUtilsRootIsValid(msclr.cp* t)
    {
        return RegUtilsHandleGet((cq*)t) != null;
    }

    internal static unsafe msclr.cp* RegUtilsRootAssign(msclr.cp* t, ManagedLib.CashReg.RegUtils _right)
    {
        RegUtilsRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for RegUtils.
    /// </summary>
    internal static unsafe void RegUtilsRootReset(msclr.cp* t, ManagedLib.CashReg.RegUtils _new_ptr)
    {
        var ptr = RegUtilsHandleGet((cq*)t);
        if ((object)ptr != _new_ptr)
        {
            if (RegUtilsHandleGet((cq*)t) != null)
            {
                (RegUtilsHandleGet((cq*)t) as IDisposable)?.Dispose();
            }

            RegUtilsHandleSet((cq*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cq* RegUtilsHandleSet(cq* x, ManagedLib.CashReg.RegUtils t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Placement new for another tag type. It only returns _Where.
    /// </summary>
    internal static unsafe void* @new(uint _, void* _Where, w.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* @new(uint _, void* _Where, g.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the Sepa private block.
    /// </summary>
    internal static unsafe CSepaWrapperPrivate* SepaPrivateCtor(CSepaWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through sc and is then freed as 4 bytes.
    /// </summary>
    internal static unsafe void SepaWrapperDtor(CSepaWrapper* t)
    {
        var ptr = (CSepaWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            sc((msclr.cv*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// sc always runs, and the block is freed only when bit 0 of A_0 is set.
    /// </summary>
    internal static unsafe void* SepaPrivateDeletingDtor(CSepaWrapperPrivate* t, uint A_0)
    {
        sc((msclr.cv*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void SepaPrivateDtor(CSepaWrapperPrivate* t)
    {
        sc((msclr.cv*)t);
    }

    /// <summary>
    /// Calls the managed Init with no result returned, so failures can only surface as exceptions
    /// or through SepaGetLastError.
    /// </summary>
    internal static unsafe void SepaInit(CSepaWrapper* t)
    {
        SepaHandleGet((cw*)(*(int*)t)).Init();
    }

    /// <summary>
    /// Each header setter converts one ANSI value and passes it to the managed method of the same
    /// name.
    /// </summary>
    internal static unsafe void SepaHeaderCreditorId(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderCreditorId(new string(value));
    }

    internal static unsafe void SepaHeaderName(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderName(new string(value));
    }

    internal static unsafe void SepaHeaderIban(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderIBAN(new string(value));
    }

    internal static unsafe void SepaHeaderBic(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderBIC(new string(value));
    }

    /// <summary>
    /// day, month and year go through as three ints in that order, with no date check here.
    /// </summary>
    internal static unsafe void SepaHeaderExecutionDate(CSepaWrapper* t, int day, int month, int year)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderExecutionDate(day, month, year);
    }

    internal static unsafe void SepaHeaderRefNum(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderRefNum(new string(value));
    }

    /// <summary>
    /// The U1 marshaling reads value as one byte, where nonzero means true.
    /// </summary>
    internal static unsafe void SepaHeaderStuzzaNS(CSepaWrapper* t, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        SepaHandleGet((cw*)(*(int*)t)).HeaderStuzzaNS(value);
    }

    /// <summary>
    /// Calls InitItem on the managed object. Items are then filled through the Item setters and
    /// handed to AddItem.
    /// </summary>
    internal static unsafe void SepaInitItem(CSepaWrapper* t)
    {
        SepaHandleGet((cw*)(*(int*)t)).InitItem();
    }

    internal static unsafe void SepaItemIsNoneSepaPayment(CSepaWrapper* t, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemIsNoneSepaPayment(value);
    }

    internal static unsafe void SepaItemCurrency(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemCurrency(new string(value));
    }

    /// <summary>
    /// The amount goes through as a double with no rounding here.
    /// </summary>
    internal static unsafe void SepaItemAmount(CSepaWrapper* t, double value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemAmount(value);
    }

    internal static unsafe void SepaItemName(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemName(new string(value));
    }

    internal static unsafe void SepaItemIban(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemIBAN(new string(value));
    }

    internal static unsafe void SepaItemBban(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemBBAN(new string(value));
    }

    internal static unsafe void SepaItemBic(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemBIC(new string(value));
    }

    internal static unsafe void SepaItemUnstructuredText(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemUnstructuredText(new string(value));
    }

    internal static unsafe void SepaItemStructuredText(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemStructuredText(new string(value));
    }

    internal static unsafe void SepaItemMandateId(CSepaWrapper* t, sbyte* value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemMandateId(new string(value));
    }

    /// <summary>
    /// Same three-int day, month, year order as SepaHeaderExecutionDate.
    /// </summary>
    internal static unsafe void SepaItemMandateSign(CSepaWrapper* t, int day, int month, int year)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemMandateSign(day, month, year);
    }

    /// <summary>
    /// The sequence type goes through as a raw int.
    /// </summary>
    internal static unsafe void SepaItemSeqType(CSepaWrapper* t, int value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemSeqType(value);
    }

    internal static unsafe void SepaItemIsB2B(CSepaWrapper* t, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        SepaHandleGet((cw*)(*(int*)t)).ItemIsB2B(value);
    }

    /// <summary>
    /// Calls AddItem with no result, so the thunk itself reports nothing.
    /// </summary>
    internal static unsafe void SepaAddItem(CSepaWrapper* t)
    {
        SepaHandleGet((cw*)(*(int*)t)).AddItem();
    }

    /// <summary>
    /// folder is converted with the ANSI code page, and withbom is passed as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SepaSaveCT(CSepaWrapper* t, sbyte* folder, [MarshalAs(UnmanagedType.U1)] bool withbom)
    {
        return SepaHandleGet((cw*)(*(int*)t)).SaveCT(new string(folder), withbom);
    }

    /// <summary>
    /// Same arguments as SepaSaveCT, sent to SaveDD.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SepaSaveDD(CSepaWrapper* t, sbyte* folder, [MarshalAs(UnmanagedType.U1)] bool withbom)
    {
        return SepaHandleGet((cw*)(*(int*)t)).SaveDD(new string(folder), withbom);
    }

    /// <summary>
    /// The error text comes back as a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* SepaGetLastError(CSepaWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SepaHandleGet((cw*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.Sepa SepaRootGet(msclr.cv* t)
    {
        return SepaHandleGet((cw*)t);
    }

    internal static unsafe msclr.cv* SepaRootSet(msclr.cv* t, ManagedLib.Sepa _right)
    {
        SepaRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.cv* SepaRootCtor(msclr.cv* t, ManagedLib.Sepa _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.Sepa SepaHandleGet(cw* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.Sepa)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SepaHandleDtor(cw* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe cw* SepaHandleCtor(cw* x, ManagedLib.Sepa t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SepaRootIsValid(msclr.cv* t)
    {
        return SepaHandleGet((cw*)t) != null;
    }

    internal static unsafe msclr.cv* SepaRootAssign(msclr.cv* t, ManagedLib.Sepa _right)
    {
        SepaRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for Sepa.
    /// </summary>
    internal static unsafe void SepaRootReset(msclr.cv* t, ManagedLib.Sepa _new_ptr)
    {
        var ptr = SepaHandleGet((cw*)t);
        if ((object)ptr != _new_ptr)
        {
            if (SepaHandleGet((cw*)t) != null)
            {
                (SepaHandleGet((cw*)t) as IDisposable)?.Dispose();
            }

            SepaHandleSet((cw*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cw* SepaHandleSet(cw* x, ManagedLib.Sepa t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, p.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the Sign private block.
    /// </summary>
    internal static unsafe CSignWrapperPrivate* SignPrivateCtor(CSignWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through sz and has its 4 bytes freed.
    /// </summary>
    internal static unsafe void SignWrapperDtor(CSignWrapper* t)
    {
        var ptr = (CSignWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            sz((msclr.cx*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// sz always runs, and freeing follows bit 0 of A_0.
    /// </summary>
    internal static unsafe void* SignPrivateDeletingDtor(CSignWrapperPrivate* t, uint A_0)
    {
        sz((msclr.cx*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void SignPrivateDtor(CSignWrapperPrivate* t)
    {
        sz((msclr.cx*)t);
    }

    /// <summary>
    /// Returns LastError as a new HGlobal ANSI block that the caller must free.
    /// </summary>
    internal static unsafe sbyte* SignLastError(CSignWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SignHandleGet((cy*)(*(int*)t)).LastError());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The prepared data text is copied out as a caller-owned block, like the other getters.
    /// </summary>
    internal static unsafe sbyte* SignGetPreparedReceiptData(CSignWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SignHandleGet((cy*)(*(int*)t)).GetAufbereiteteBelegDaten());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Same return path for the compact signature data.
    /// </summary>
    internal static unsafe sbyte* SignGetJwsCompactData(CSignWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SignHandleGet((cy*)(*(int*)t)).GetJWSSignaturKompaktDaten());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The machine-readable code comes back as a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* SignGetMachineReadableCode(CSignWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SignHandleGet((cy*)(*(int*)t)).GetMaschinenlesbarenCode());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Passes thirteen arguments in order. The five amounts are doubles passed unchanged, and
    /// kassenID is a 16-bit value. The key, serial number, counter and previous compact data are
    /// only converted to managed strings here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SignPrepareReceiptData(CSignWrapper* t, sbyte* buchungsArt, short kassenID, sbyte* base64AESKey, sbyte* hexZertifikatSeriennummer, sbyte* belegNummer, sbyte* belegDatumUndZeit, double betragNormal, double betragErmaessigt1, double betragErmaessigt2, double betragNull, double betragBesonders, sbyte* umsatzZaehler, sbyte* kompaktVorBeleg)
    {
        return SignHandleGet((cy*)(*(int*)t)).BelegdatenAufbereiten(new string(buchungsArt), kassenID, new string(base64AESKey), new string(hexZertifikatSeriennummer), new string(belegNummer), new string(belegDatumUndZeit), betragNormal, betragErmaessigt1, betragErmaessigt2, betragNull, betragBesonders, new string(umsatzZaehler), new string(kompaktVorBeleg));
    }

    /// <summary>
    /// Returns the managed Signieren result as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SignExecute(CSignWrapper* t)
    {
        return SignHandleGet((cy*)(*(int*)t)).Signieren();
    }

    /// <summary>
    /// hostName, port and the serial number all travel as strings, with no parsing here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SignExecuteRemote(CSignWrapper* t, sbyte* hostName, sbyte* port, sbyte* hexSEEZertSNrUse)
    {
        return SignHandleGet((cy*)(*(int*)t)).SignierenRemote(new string(hostName), new string(port), new string(hexSEEZertSNrUse));
    }

    internal static unsafe ManagedLib.CashReg.Sign SignRootGet(msclr.cx* t)
    {
        return SignHandleGet((cy*)t);
    }

    internal static unsafe msclr.cx* SignRootSet(msclr.cx* t, ManagedLib.CashReg.Sign _right)
    {
        SignRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.cx* SignRootCtor(msclr.cx* t, ManagedLib.CashReg.Sign _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.CashReg.Sign SignHandleGet(cy* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.CashReg.Sign)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SignHandleDtor(cy* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe cy* SignHandleCtor(cy* x, ManagedLib.CashReg.Sign t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SignRootIsValid(msclr.cx* t)
    {
        return SignHandleGet((cy*)t) != null;
    }

    internal static unsafe msclr.cx* SignRootAssign(msclr.cx* t, ManagedLib.CashReg.Sign _right)
    {
        SignRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for Sign.
    /// </summary>
    internal static unsafe void SignRootReset(msclr.cx* t, ManagedLib.CashReg.Sign _new_ptr)
    {
        var ptr = SignHandleGet((cy*)t);
        if ((object)ptr != _new_ptr)
        {
            if (SignHandleGet((cy*)t) != null)
            {
                (SignHandleGet((cy*)t) as IDisposable)?.Dispose();
            }

            SignHandleSet((cy*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe cy* SignHandleSet(cy* x, ManagedLib.CashReg.Sign t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, r.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the Smtp private block.
    /// </summary>
    internal static unsafe CSmtpWrapperPrivate* SmtpPrivateCtor(CSmtpWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through uc and is freed as 4 bytes.
    /// </summary>
    internal static unsafe void SmtpWrapperDtor(CSmtpWrapper* t)
    {
        var ptr = (CSmtpWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            uc((msclr.cz*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// uc always runs, and bit 0 of A_0 decides whether the block's memory is freed.
    /// </summary>
    internal static unsafe void* SmtpPrivateDeletingDtor(CSmtpWrapperPrivate* t, uint A_0)
    {
        uc((msclr.cz*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void SmtpPrivateDtor(CSmtpWrapperPrivate* t)
    {
        uc((msclr.cz*)t);
    }

    /// <summary>
    /// The U1 marshaling reads useOutlook as one byte, where nonzero means true.
    /// </summary>
    internal static unsafe void SmtpSetUseOutlook(CSmtpWrapper* t, [MarshalAs(UnmanagedType.U1)] bool useOutlook)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetUseOutlook(useOutlook);
    }

    internal static unsafe void SmtpSetHost(CSmtpWrapper* t, sbyte* hostname)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetHost(new string(hostname));
    }

    /// <summary>
    /// The port int goes to SetPortNr unchanged, with no range check here.
    /// </summary>
    internal static unsafe void SmtpSetPort(CSmtpWrapper* t, int port)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetPortNr(port);
    }

    internal static unsafe void SmtpSetEnableSsl(CSmtpWrapper* t, [MarshalAs(UnmanagedType.U1)] bool enableSsl)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetEnableSsl(enableSsl);
    }

    /// <summary>
    /// Passed as a one-byte bool, like the other flag setters of this wrapper.
    /// </summary>
    internal static unsafe void SmtpSetUseDefaultCredentials(CSmtpWrapper* t, [MarshalAs(UnmanagedType.U1)] bool bUseDefaultCred)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetUseDefaultCredentials(bUseDefaultCred);
    }

    internal static unsafe void SmtpSetUsername(CSmtpWrapper* t, sbyte* username)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetUsername(new string(username));
    }

    /// <summary>
    /// The password is decoded with the ANSI code page into a managed string and handed over as is.
    /// </summary>
    internal static unsafe void SmtpSetPassword(CSmtpWrapper* t, sbyte* password)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetPassword(new string(password));
    }

    internal static unsafe void SmtpSetDomain(CSmtpWrapper* t, sbyte* domain)
    {
        SmtpHandleGet((da*)(*(int*)t)).SetDomain(new string(domain));
    }

    /// <summary>
    /// Converts seven ANSI arguments in order. A null attachment, prefix or postfix pointer becomes
    /// an empty string, not null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SmtpSend(CSmtpWrapper* t, sbyte* from, sbyte* to, sbyte* subject, sbyte* body, sbyte* attachment, sbyte* prefix, sbyte* postfix)
    {
        return SmtpHandleGet((da*)(*(int*)t)).Send(new string(from), new string(to), new string(subject), new string(body), new string(attachment), new string(prefix), new string(postfix));
    }

    /// <summary>
    /// Returns the managed Connect result as a one-byte bool. The reason for a failure is read
    /// through SmtpGetLastError.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SmtpConnect(CSmtpWrapper* t)
    {
        return SmtpHandleGet((da*)(*(int*)t)).Connect();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SmtpDisconnect(CSmtpWrapper* t)
    {
        return SmtpHandleGet((da*)(*(int*)t)).Disconnect();
    }

    /// <summary>
    /// The error text becomes a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* SmtpGetLastError(CSmtpWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(SmtpHandleGet((da*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.Smtp SmtpRootGet(msclr.cz* t)
    {
        return SmtpHandleGet((da*)t);
    }

    internal static unsafe msclr.cz* SmtpRootSet(msclr.cz* t, ManagedLib.Smtp _right)
    {
        SmtpRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.cz* SmtpRootCtor(msclr.cz* t, ManagedLib.Smtp _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.Smtp SmtpHandleGet(da* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.Smtp)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SmtpHandleDtor(da* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe da* SmtpHandleCtor(da* x, ManagedLib.Smtp t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SmtpRootIsValid(msclr.cz* t)
    {
        return SmtpHandleGet((da*)t) != null;
    }

    internal static unsafe msclr.cz* SmtpRootAssign(msclr.cz* t, ManagedLib.Smtp _right)
    {
        SmtpRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for Smtp.
    /// </summary>
    internal static unsafe void SmtpRootReset(msclr.cz* t, ManagedLib.Smtp _new_ptr)
    {
        var ptr = SmtpHandleGet((da*)t);
        if ((object)ptr != _new_ptr)
        {
            if (SmtpHandleGet((da*)t) != null)
            {
                (SmtpHandleGet((da*)t) as IDisposable)?.Dispose();
            }

            SmtpHandleSet((da*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe da* SmtpHandleSet(da* x, ManagedLib.Smtp t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    internal static unsafe void* @new(uint _, void* _Where, e.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the UidCheck private block.
    /// </summary>
    internal static unsafe CUidCheckWrapperPrivate* UidCheckPrivateCtor(CUidCheckWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through uw and is then freed as 4 bytes.
    /// </summary>
    internal static unsafe void UidCheckWrapperDtor(CUidCheckWrapper* t)
    {
        var ptr = (CUidCheckWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            uw((msclr.db*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// uw always runs, and freeing depends on bit 0 of A_0.
    /// </summary>
    internal static unsafe void* UidCheckPrivateDeletingDtor(CUidCheckWrapperPrivate* t, uint A_0)
    {
        uw((msclr.db*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void UidCheckPrivateDtor(CUidCheckWrapperPrivate* t)
    {
        uw((msclr.db*)t);
    }

    /// <summary>
    /// Converts five ANSI identifiers in argument order and returns Login's bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UidCheckLogin(CUidCheckWrapper* t, sbyte* tid, sbyte* benid, sbyte* pin, sbyte* uidtk, sbyte* herstellerid)
    {
        return UidCheckHandleGet((dc*)(*(int*)t)).Login(new string(tid), new string(benid), new string(pin), new string(uidtk), new string(herstellerid));
    }

    /// <summary>
    /// uid and stufe both travel as strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UidCheckCheck(CUidCheckWrapper* t, sbyte* uid, sbyte* stufe)
    {
        return UidCheckHandleGet((dc*)(*(int*)t)).Check(new string(uid), new string(stufe));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UidCheckLogout(CUidCheckWrapper* t)
    {
        return UidCheckHandleGet((dc*)(*(int*)t)).Logout();
    }

    /// <summary>
    /// Returns whatever text ResultOrError gives as a caller-owned HGlobal ANSI block, so one
    /// getter serves both the result and the error.
    /// </summary>
    internal static unsafe sbyte* UidCheckResultOrError(CUidCheckWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UidCheckHandleGet((dc*)(*(int*)t)).ResultOrError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.UidCheck UidCheckRootGet(msclr.db* t)
    {
        return UidCheckHandleGet((dc*)t);
    }

    internal static unsafe msclr.db* UidCheckRootSet(msclr.db* t, ManagedLib.UidCheck _right)
    {
        UidCheckRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.db* UidCheckRootCtor(msclr.db* t, ManagedLib.UidCheck _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.UidCheck UidCheckHandleGet(dc* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.UidCheck)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void UidCheckHandleDtor(dc* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe dc* UidCheckHandleCtor(dc* x, ManagedLib.UidCheck t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UidCheckRootIsValid(msclr.db* t)
    {
        return UidCheckHandleGet((dc*)t) != null;
    }

    internal static unsafe msclr.db* UidCheckRootAssign(msclr.db* t, ManagedLib.UidCheck _right)
    {
        UidCheckRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for UidCheck.
    /// </summary>
    internal static unsafe void UidCheckRootReset(msclr.db* t, ManagedLib.UidCheck _new_ptr)
    {
        var ptr = UidCheckHandleGet((dc*)t);
        if ((object)ptr != _new_ptr)
        {
            if (UidCheckHandleGet((dc*)t) != null)
            {
                (UidCheckHandleGet((dc*)t) as IDisposable)?.Dispose();
            }

            UidCheckHandleSet((dc*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe dc* UidCheckHandleSet(dc* x, ManagedLib.UidCheck t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Placement new for another tag type. It returns _Where unchanged.
    /// </summary>
    internal static unsafe void* @new(uint _, void* _Where, d.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the Utils private block.
    /// </summary>
    internal static unsafe CUtilsWrapperPrivate* UtilsPrivateCtor(CUtilsWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through wd and has its 4 bytes freed.
    /// </summary>
    internal static unsafe void UtilsWrapperDtor(CUtilsWrapper* t)
    {
        var ptr = (CUtilsWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            wd((msclr.dd*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// wd always runs, and the free happens only when bit 0 of A_0 is set.
    /// </summary>
    internal static unsafe void* UtilsPrivateDeletingDtor(CUtilsWrapperPrivate* t, uint A_0)
    {
        wd((msclr.dd*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void UtilsPrivateDtor(CUtilsWrapperPrivate* t)
    {
        wd((msclr.dd*)t);
    }

    /// <summary>
    /// The encoding name travels as text, so the managed side decides which encoding it names. The
    /// Base64 result is a caller-owned block.
    /// </summary>
    internal static unsafe sbyte* UtilsToBase64(CUtilsWrapper* t, sbyte* value, sbyte* encname)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).ToBase64(new string(value), new string(encname)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Inverse call of UtilsToBase64 with the same argument handling.
    /// </summary>
    internal static unsafe sbyte* UtilsFromBase64(CUtilsWrapper* t, sbyte* value, sbyte* encname)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).FromBase64(new string(value), new string(encname)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Plain text and password become managed strings, and the cipher text comes back as a
    /// caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* UtilsEncryptString(CUtilsWrapper* t, sbyte* plainString, sbyte* password)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).EncryptString(new string(plainString), new string(password)));
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe sbyte* UtilsDecryptString(CUtilsWrapper* t, sbyte* cipherString, sbyte* password)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).DecryptString(new string(cipherString), new string(password)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// The three ints pass through unchanged to the managed hashing call.
    /// </summary>
    internal static unsafe sbyte* UtilsHashStringValue(CUtilsWrapper* t, sbyte* stringValue, int iterationCount, int hashLength, int saltLength)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).HashStringValue(new string(stringValue), iterationCount, hashLength, saltLength));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Returns VerifyHashValue's bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsVerifyHashValue(CUtilsWrapper* t, sbyte* stringValue, sbyte* hash64)
    {
        return UtilsHandleGet((de*)(*(int*)t)).VerifyHashValue(new string(stringValue), new string(hash64));
    }

    /// <summary>
    /// The signature text is returned as a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* UtilsSignData(CUtilsWrapper* t, sbyte* sdata, sbyte* password)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).SignData(new string(sdata), new string(password)));
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Three strings in, and the managed result comes back as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsVerifyData(CUtilsWrapper* t, sbyte* sdata, sbyte* signature, sbyte* password)
    {
        return UtilsHandleGet((de*)(*(int*)t)).VerifyData(new string(sdata), new string(signature), new string(password));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsVerifyEmail(CUtilsWrapper* t, sbyte* email)
    {
        return UtilsHandleGet((de*)(*(int*)t)).VerifyEmail(new string(email));
    }

    /// <summary>
    /// The JSON, file name and schema are each converted with the ANSI code page before WriteXML
    /// runs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsWriteXml(CUtilsWrapper* t, sbyte* json, sbyte* fileName, sbyte* schema)
    {
        return UtilsHandleGet((de*)(*(int*)t)).WriteXML(new string(json), new string(fileName), new string(schema));
    }

    /// <summary>
    /// Like ImageDrawerDraw, but it loads and draws in one managed call. hdc and refdc pass through
    /// as plain ints.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsDrawImage(CUtilsWrapper* t, int hdc, int refdc, sbyte* imageFile, int x, int y, int width, int height)
    {
        return UtilsHandleGet((de*)(*(int*)t)).DrawImage(hdc, refdc, new string(imageFile), x, y, width, height);
    }

    /// <summary>
    /// separator is cast straight to char, not decoded through the code page. For example, ',' (44)
    /// arrives as ','.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsWriteTextFile(CUtilsWrapper* t, sbyte* filename, sbyte* content, int encoder, [MarshalAs(UnmanagedType.U1)] bool isarray, sbyte separator, [MarshalAs(UnmanagedType.U1)] bool append)
    {
        return UtilsHandleGet((de*)(*(int*)t)).WriteTextFile(new string(filename), new string(content), encoder, isarray, (char)separator, append);
    }

    /// <summary>
    /// Passes the text back through an out parameter. *content always receives a new HGlobal ANSI
    /// block, or null when the managed text is null, and the caller frees it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsReadTextFile(CUtilsWrapper* t, sbyte* filename, int encoder, [MarshalAs(UnmanagedType.U1)] bool toarray, sbyte separator, sbyte** content)
    {
        bool result = default(bool);
        string text = null;
        // The managed call runs first, so if ReadTextFile throws, *content is never written.
        result = UtilsHandleGet((de*)(*(int*)t)).ReadTextFile(new string(filename), encoder, toarray, (char)separator, out text);
        // The block is made even when result is false, so a caller that gets false must still free
        // a non-null *content.
        var ptr = Marshal.StringToHGlobalAnsi(text);
        *content = (sbyte*)ptr.ToPointer();
        return result;
    }

    /// <summary>
    /// pdfFilenames is one string. This code does not split it into names.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsMergePdfs(CUtilsWrapper* t, sbyte* pdfFilenames, sbyte* outputFilename)
    {
        return UtilsHandleGet((de*)(*(int*)t)).MergePdfs(new string(pdfFilenames), new string(outputFilename));
    }

    /// <summary>
    /// The error text comes back as a caller-owned HGlobal ANSI block.
    /// </summary>
    internal static unsafe sbyte* UtilsGetLastError(CUtilsWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(UtilsHandleGet((de*)(*(int*)t)).GetLastError());
        return (sbyte*)ptr.ToPointer();
    }

    internal static unsafe ManagedLib.Utils UtilsRootGet(msclr.dd* t)
    {
        return UtilsHandleGet((de*)t);
    }

    internal static unsafe msclr.dd* UtilsRootSet(msclr.dd* t, ManagedLib.Utils _right)
    {
        UtilsRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.dd* UtilsRootCtor(msclr.dd* t, ManagedLib.Utils _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.Utils UtilsHandleGet(de* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.Utils)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void UtilsHandleDtor(de* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe de* UtilsHandleCtor(de* x, ManagedLib.Utils t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UtilsRootIsValid(msclr.dd* t)
    {
        return UtilsHandleGet((de*)t) != null;
    }

    internal static unsafe msclr.dd* UtilsRootAssign(msclr.dd* t, ManagedLib.Utils _right)
    {
        UtilsRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for Utils.
    /// </summary>
    internal static unsafe void UtilsRootReset(msclr.dd* t, ManagedLib.Utils _new_ptr)
    {
        var ptr = UtilsHandleGet((de*)t);
        if ((object)ptr != _new_ptr)
        {
            if (UtilsHandleGet((de*)t) != null)
            {
                (UtilsHandleGet((de*)t) as IDisposable)?.Dispose();
            }

            UtilsHandleSet((de*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe de* UtilsHandleSet(de* x, ManagedLib.Utils t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Placement new for another tag type. It only returns _Where.
    /// </summary>
    internal static unsafe void* @new(uint _, void* _Where, h.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Handle with a null target for the WebClient private block.
    /// </summary>
    internal static unsafe CWebClientWrapperPrivate* WebClientPrivateCtor(CWebClientWrapperPrivate* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// A non-null private block goes through xd and is freed as 4 bytes.
    /// </summary>
    internal static unsafe void WebClientWrapperDtor(CWebClientWrapper* t)
    {
        var ptr = (CWebClientWrapperPrivate*)(*(int*)t);
        if (ptr != null)
        {
            xd((msclr.dp*)ptr);
            delete(ptr, 4u);
        }
    }

    /// <summary>
    /// xd always runs, and bit 0 of A_0 decides whether the block is freed.
    /// </summary>
    internal static unsafe void* WebClientPrivateDeletingDtor(CWebClientWrapperPrivate* t, uint A_0)
    {
        xd((msclr.dp*)t);
        if ((A_0 & 1u) != 0)
        {
            delete(t, 4u);
        }

        return t;
    }

    internal static unsafe void WebClientPrivateDtor(CWebClientWrapperPrivate* t)
    {
        xd((msclr.dp*)t);
    }

    internal static unsafe void WebClientSetHost(CWebClientWrapper* t, sbyte* hostname)
    {
        WebClientHandleGet((dq*)(*(int*)t)).SetHost(new string(hostname));
    }

    internal static unsafe void WebClientSetToken(CWebClientWrapper* t, sbyte* token)
    {
        WebClientHandleGet((dq*)(*(int*)t)).SetToken(new string(token));
    }

    /// <summary>
    /// The accept value is stored through SetAcceptContentValue as a managed string.
    /// </summary>
    internal static unsafe void WebClientSetAcceptContent(CWebClientWrapper* t, sbyte* acceptContent)
    {
        WebClientHandleGet((dq*)(*(int*)t)).SetAcceptContentValue(new string(acceptContent));
    }

    /// <summary>
    /// Converts the header name and value and returns AddRequestHeader's bool as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientAddRequestHeader(CWebClientWrapper* t, sbyte* name, sbyte* value)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).AddRequestHeader(new string(name), new string(value));
    }

    /// <summary>
    /// Returns the managed status int unchanged.
    /// </summary>
    internal static unsafe int WebClientGetHttpStatus(CWebClientWrapper* t)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).GetHttpStatus();
    }

    /// <summary>
    /// The response text is copied into a new HGlobal ANSI block that the caller must free.
    /// </summary>
    internal static unsafe sbyte* WebClientGetResponseText(CWebClientWrapper* t)
    {
        var ptr = Marshal.StringToHGlobalAnsi(WebClientHandleGet((dq*)(*(int*)t)).GetResponseText());
        return (sbyte*)ptr.ToPointer();
    }

    /// <summary>
    /// Returns only a one-byte success flag. The response text and status are read through the
    /// separate getters.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientGet(CWebClientWrapper* t, sbyte* resource, sbyte* content, sbyte* contentFormat)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).Get(new string(resource), new string(content), new string(contentFormat));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientPost(CWebClientWrapper* t, sbyte* resource, sbyte* content, sbyte* contentFormat)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).Post(new string(resource), new string(content), new string(contentFormat));
    }

    /// <summary>
    /// Same three-string path as WebClientPost, calling Put.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientPut(CWebClientWrapper* t, sbyte* resource, sbyte* content, sbyte* contentFormat)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).Put(new string(resource), new string(content), new string(contentFormat));
    }

    /// <summary>
    /// Sends resource, content and format to Delete the same way as the other verbs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientDelete(CWebClientWrapper* t, sbyte* resource, sbyte* content, sbyte* contentFormat)
    {
        return WebClientHandleGet((dq*)(*(int*)t)).Delete(new string(resource), new string(content), new string(contentFormat));
    }

    internal static unsafe ManagedLib.WebClient WebClientRootGet(msclr.dp* t)
    {
        return WebClientHandleGet((dq*)t);
    }

    internal static unsafe msclr.dp* WebClientRootSet(msclr.dp* t, ManagedLib.WebClient _right)
    {
        WebClientRootReset(t, _right);
        return t;
    }

    internal static unsafe msclr.dp* WebClientRootCtor(msclr.dp* t, ManagedLib.WebClient _ptr)
    {
        var gCHandle = GCHandle.Alloc(_ptr);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    [SecuritySafeCritical]
    internal static unsafe ManagedLib.WebClient WebClientHandleGet(dq* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (ManagedLib.WebClient)gCHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void WebClientHandleDtor(dq* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    internal static unsafe dq* WebClientHandleCtor(dq* x, ManagedLib.WebClient t)
    {
        var gCHandle = GCHandle.Alloc(t);
        *(int*)x = (int)(nint)gCHandle;
        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WebClientRootIsValid(msclr.dp* t)
    {
        return WebClientHandleGet((dq*)t) != null;
    }

    internal static unsafe msclr.dp* WebClientRootAssign(msclr.dp* t, ManagedLib.WebClient _right)
    {
        WebClientRootReset(t, _right);
        return t;
    }

    /// <summary>
    /// Same swap rules as ApiClientRootReset, typed for WebClient.
    /// </summary>
    internal static unsafe void WebClientRootReset(msclr.dp* t, ManagedLib.WebClient _new_ptr)
    {
        var ptr = WebClientHandleGet((dq*)t);
        if ((object)ptr != _new_ptr)
        {
            if (WebClientHandleGet((dq*)t) != null)
            {
                (WebClientHandleGet((dq*)t) as IDisposable)?.Dispose();
            }

            WebClientHandleSet((dq*)t, _new_ptr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe dq* WebClientHandleSet(dq* x, ManagedLib.WebClient t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Placement new for another tag type. It returns _Where unchanged.
    /// </summary>
    internal static unsafe void* @new(uint _, void* _Where, c.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Exception filter. Only a record whose first int equals the constant below is handled: it is
    /// published as the current exception with its context, and then terminate is called. Any other
    /// code returns 0 at once, leaving the exception to other handlers.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true)]
    internal static unsafe int CxxExceptionFilter(_EXCEPTION_POINTERS* pExPtrs)
    {
        // The record pointer is the first field of _EXCEPTION_POINTERS.
        var pExceptionRecord = *(EHExceptionRecord**)pExPtrs;
        if (*(int*)pExceptionRecord != -529697949)
        {
            return 0;
        }

        *(EHExceptionRecord**)__current_exception() = pExceptionRecord;
        // The context pointer sits 4 bytes in, right after the record pointer, in a 4-byte pointer
        // layout.
        var pExContext = *(int**)((byte*)pExPtrs + 4);
        *(int**)__current_exception_context() = pExContext;
        // The return 0 after this line runs only if terminate itself returns.
        terminate();
        return 0;
    }

    /// <summary>
    /// Only changes the count's type. The pointer, element size and destructor reach the uint
    /// overload unchanged.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __ehvec_dtor(void* ptr, uint size, int count, delegate*<void*, void> destructor)
    {
        __ehvec_dtor(ptr, size, (uint)count, destructor);
    }

    /// <summary>
    /// Wraps both the failure that stopped the load and the failure during cleanup. Cleanup throws
    /// this so that neither exception is lost.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws, so callers can end a failed load in one call.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// Like the overload above, but it keeps innerException as the cause. LanguageSupportInitialize
    /// passes the stored error message here.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds handler to the module uninitializer. RegisterUnloadEvents uses this to hook
    /// DomainUnload.
    /// </summary>
    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Rebuilds a Guid from the 16-byte native layout: a 4-byte field at 0, two 2-byte fields at 4
    /// and 6, then 8 single bytes from offset 8 to 15, each read in native byte order.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        return new Guid((uint)(*(int*)guid), *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
    }

    /// <summary>
    /// Returns false when the reason value is 0 or 1 and true for any other value, for example 2 or
    /// 3.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        switch (__scrt_native_dllmain_reason)
        {
        case 1u:
        case 0u:
            return false;
        }

        return true;
    }

    /// <summary>
    /// cookie is not read, and the method always returns 0.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when xw() holds and hl is false, or when xx() holds, hs is false and the native startup
    /// state converts to 0.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitializationRequired()
    {
        return (xw() && !hl) || (xx() && !hs && (int)__scrt_current_native_startup_state == 0);
    }

    /// <summary>
    /// Returns hj unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializationFlag()
    {
        return hj;
    }

    /// <summary>
    /// Setting initializedFlag to 0 makes any later DomainUnload skip its teardown.
    /// </summary>
    internal static void ResetInitializedFlag()
    {
        initializedFlag = 0;
    }

    /// <summary>
    /// After this, the next DomainUnload with initializedFlag set may win the Interlocked.Exchange
    /// again.
    /// </summary>
    internal static void ResetUninitializing()
    {
        uninitializing = 0;
    }

    internal static void ResetDomainFlag()
    {
        domainFlag = false;
    }

    internal static void ResetFourthProgress()
    {
        fourthProgress = 0;
    }

    internal static void ResetThirdProgress()
    {
        thirdProgress = 0;
    }

    internal static void ResetFirstProgress()
    {
        firstProgress = 0;
    }

    internal static void ResetSecondProgress()
    {
        secondProgress = 0;
    }

    /// <summary>
    /// Stores the message first, so that if ya() throws, the text LanguageSupportInitialize later
    /// reads through ErrorMessageGet names this step.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* t)
    {
        ErrorMessageSet((ee*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ya();
    }

    /// <summary>
    /// Same pattern: the message is set before the registration, so a failure during registration
    /// is reported with this text.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(LanguageSupport* t)
    {
        ErrorMessageSet((ee*)t, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(DomainUnload);
    }

    /// <summary>
    /// Runs _app_exit_callback. DomainUnload and Cleanup both call it after lowering hm.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and clears hl. If hp is set, it also runs _cexit, marks native startup
    /// as uninitialized and clears hp. Finally it clears hs and returns 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int DefaultDomainExitCallback(void* cookie)
    {
        _exit_callback();
        hl = false;
        if (hp)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            hp = false;
        }

        hs = false;
        return 0;
    }

    /// <summary>
    /// Unload handler. It acts only when initializedFlag is nonzero, and only for the first caller
    /// that swaps uninitializing from 0 to 1, so repeated unload events do the teardown at most
    /// once.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object A_0, EventArgs A_1)
    {
        if (initializedFlag != 0 && Interlocked.Exchange(ref uninitializing, 1) == 0)
        {
            // The decrement happens before the exit callback runs, but yr is called only after it,
            // and only when this call took hm to 0.
            var last = Interlocked.Decrement(ref hm) == 0;
            RunAppExitCallback();
            if (last)
            {
                yr();
            }
        }
    }

    /// <summary>
    /// Undoes the hm increment made by LanguageSupportInitialize after a failed load. An exception
    /// here is rethrown as the nested load exception, carrying innerException as well.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void Cleanup(LanguageSupport* t, Exception innerException)
    {
        try
        {
            // For example, if hm was 1, it becomes 0 here and yr runs after the exit callback.
            var last = Interlocked.Decrement(ref hm) == 0;
            RunAppExitCallback();
            if (last)
            {
                yr();
            }
        }
        catch (Exception nestedException)
        {
            // This throws, so the ThrowModuleLoadException after Cleanup in
            // LanguageSupportInitialize never runs in this case.
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// The LanguageSupport object starts with the error-message handle, so construction only
    /// allocates that handle with a null target.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* LanguageSupportCtor(LanguageSupport* t)
    {
        ErrorMessageCtor((ee*)t);
        return t;
    }

    /// <summary>
    /// Frees the error-message handle and zeroes it.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void LanguageSupportDtor(LanguageSupport* t)
    {
        ErrorMessageDtor((ee*)t);
    }

    /// <summary>
    /// Raises hm, runs yo, and turns any exception into a ModuleLoadException carrying the message
    /// stored at the time of failure.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void LanguageSupportInitialize(LanguageSupport* t)
    {
        var flag = false;
        // Marks a constrained execution region, so the finally block below is prepared ahead of
        // time.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            ErrorMessageSet((ee*)t, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Raised inside a finally block, where a thread abort cannot interrupt it, so hm
                // and flag change together. Cleanup then lowers hm only if it was really raised.
                Interlocked.Increment(ref hm);
                flag = true;
            }

            // Steps inside yo may replace the error message before they run, as
            // InitializeDefaultAppDomain does.
            yo(t);
        }
        catch (Exception ex)
        {
            // If the failure happened before the increment, for example in ErrorMessageSet, hm is
            // left alone.
            if (flag)
            {
                Cleanup(t, ex);
            }

            // The message is read after Cleanup, so it is the last text any step stored.
            ThrowModuleLoadException(ErrorMessageGet((ee*)t), ex);
        }
    }

    /// <summary>
    /// Reads the message handle from the first 4 bytes and casts its target. It returns null if
    /// nothing was ever set.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string ErrorMessageGet(ee* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// Retargets the existing handle. The handle value stored in the object stays the same.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ee* ErrorMessageSet(ee* x, string t)
    {
        var iptr = new IntPtr(*(int*)x);
        var target = (GCHandle)iptr;
        target.Target = t;
        return x;
    }

    /// <summary>
    /// Frees the message handle and zeroes the slot, so a later ErrorMessageGet throws.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void ErrorMessageDtor(ee* t)
    {
        var iptr = new IntPtr(*(int*)t);
        var gCHandle = (GCHandle)iptr;
        gCHandle.Free();
        *(int*)t = 0;
    }

    /// <summary>
    /// The message handle starts with a null target. ErrorMessageSet fills it in later.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ee* ErrorMessageCtor(ee* t)
    {
        var gCHandle = GCHandle.Alloc(null);
        *(int*)t = (int)(nint)gCHandle;
        return t;
    }

    /// <summary>
    /// Returns the stored lock handle as a boxed GCHandle, or null when lockHandle is null.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            var iptr = new IntPtr(lockHandle);
            return (ValueType)GCHandle.FromIntPtr(iptr);
        }

        return null;
    }

    /// <summary>
    /// Clears lockHandle before passing value to zd.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        lockHandle = null;
        zd(value);
    }

    /// <summary>
    /// Whether the lock exists depends only on ze() being non-null.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return ze() != null;
    }

    /// <summary>
    /// The first call creates the lock object and resets lockCount to 0, so the count then becomes
    /// 1. Each further call adds 1, for example a second InitializeLock leaves 2.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockRef()
    {
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockCount = 0;
        }

        lockCount++;
    }

    /// <summary>
    /// Lowers the count and calls zf when it reaches 0. For example, two InitializeLock calls need
    /// two ReleaseLock calls before zf runs.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RemoveLockRef()
    {
        lockCount--;

        if (lockCount == 0)
        {
            zf();
        }
    }

    /// <summary>
    /// Enters the monitor on ze(). The caller must have made sure the lock exists, which
    /// TryEnterLock does.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(ze());
    }

    /// <summary>
    /// Exits the monitor on ze(). This must pair with an earlier EnterLock on the same thread.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(ze());
    }

    /// <summary>
    /// Does nothing and returns false when no lock object exists. Otherwise it blocks until it
    /// holds the monitor and returns true.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        var result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Mirror of TryEnterLock: returns false without touching the monitor when no lock object
    /// exists.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        var result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Adds a reference, creating the lock on first use, and reports whether the lock now exists.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockRef();
        return IsLockInitialized();
    }

    /// <summary>
    /// Pairs with InitializeLock, dropping one reference.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        RemoveLockRef();
    }

    /// <summary>
    /// Appends func to an exit list described by a size and two encoded pointers. It returns 0 on
    /// success and -1 for a null func, a missing lock, or a failed allocation. The list is grown
    /// while the lock is held.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        if (func == null)
        {
            return -1;
        }

        if (TryEnterLock())
        {
            try
            {
                // Both pointers are stored encoded, so they are decoded before their distance is
                // measured.
                var ptr = (delegate*<void>*)DecodePointer(*(void**)__ponexitbegin_e);
                var ptr2 = (delegate*<void>*)DecodePointer(*(void**)__ponexitend_e);
                // num is the number of bytes in use. Each slot is 4 bytes, so num >> 2 is the
                // count of registered functions.
                var num = (int)((byte*)ptr2 - (byte*)ptr);
                // Grows only when every slot is used. With capacity 32 and 32 entries (num 128),
                // 31 < 32 and the list grows. With 31 entries, 31 < 31 is false and the free slot
                // 31 is used.
                if (*__pexit_list_size - 1 < (uint)num >> 2)
                {
                    try
                    {
                        // num2 is the current size in bytes. The block gains num2 more bytes,
                        // capped at 2048.
                        var num2 = *__pexit_list_size * 4u;
                        var num3 = num2 < 2048u ? num2 : 2048u;
                        // Worked growth: 32 slots is 128 bytes and grows to 256, while 1024 slots
                        // is 4096 bytes and grows by the 2048 cap to 6144.
                        var hglobal = Marshal.ReAllocHGlobal(new IntPtr(ptr), new IntPtr((int)(num2 + num3)));
                        // The block may move, so the end pointer is rebuilt from the old byte
                        // offset instead of being kept.
                        ptr2 = (delegate*<void>*)((byte*)hglobal.ToPointer() + num);
                        ptr = (delegate*<void>*)hglobal.ToPointer();
                        // The slot count grows by the same amount as the bytes: 32 becomes 64, 512
                        // becomes 1024, and 1024 becomes 1536, keeping the size equal to bytes /
                        // 4.
                        var size = *__pexit_list_size;
                        *__pexit_list_size = size + (512u < size ? 512u : size);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Fallback when the large growth fails: it tries only 16 more bytes, which
                        // is 4 slots. For example, 32 slots become 36 in 144 bytes.
                        var hglobal = Marshal.ReAllocHGlobal(new IntPtr(ptr), new IntPtr((int)(*__pexit_list_size * 4 + 16)));
                        // Recomputes the end the same way as the main path, from its byte distance
                        // to the old start.
                        ptr2 = (delegate*<void>*)((byte*)hglobal.ToPointer() + ((byte*)ptr2 - (byte*)ptr));
                        ptr = (delegate*<void>*)hglobal.ToPointer();
                        *__pexit_list_size += 4u;
                    }
                }

                *ptr2 = func;
                // Advances the end by one 4-byte slot, matching the >> 2 and * 4 used above.
                ptr2 = (delegate*<void>*)((byte*)ptr2 + 4);
                // Set only after the write, so an exception from both growth attempts leaves it
                // null and the method returns -1.
                registered = func;
                *(void**)__ponexitbegin_e = EncodePointer(ptr);
                *(void**)__ponexitend_e = EncodePointer(ptr2);
            }
            catch (OutOfMemoryException)
            {
            }
            finally
            {
                // Runs on every exit from the try, including after the caught
                // OutOfMemoryException, so the monitor is released.
                TryExitLock();
            }

            if (registered != null)
            {
                return 0;
            }
        }

        // Reached when no lock exists or when registration did not complete.
        return -1;
    }

    /// <summary>
    /// Sets up the second exit list the same way as _initatexit_app_domain. It returns 1 only when
    /// the lock exists, and 0 otherwise with nothing allocated.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        var result2 = 0;
        if (InitializeLock())
        {
            // 128 bytes give 32 slots of 4 bytes, which matches the 32 stored below.
            var hglobal = Marshal.AllocHGlobal(128);
            // ic and ih get the same encoded pointer, so the list starts empty.
            ic = (delegate*<void>*)EncodePointer(hglobal.ToPointer());
            ih = ic;
            id = 32u;
            result2 = 1;
        }

        return result2;
    }

    /// <summary>
    /// Creates the app-domain exit list when the lock exists. Unlike _initatexit_m, it returns 1
    /// even when nothing was allocated.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            var hglobal = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(hglobal.ToPointer());
            // Begin and end share one encoded value, so the list starts empty and _atexit_helper
            // reads a distance of 0.
            __onexitend_app_domain = __onexitbegin_app_domain;
            // Capacity in slots for the 128-byte block. _atexit_helper grows it once all 32 slots
            // are used.
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    /// <summary>
    /// The module that contains the ThisModule type. ResolveFunctionPointer resolves tokens against
    /// it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's value as a metadata method token in this module and returns the
    /// native-callable entry point of the method it names.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        var moduleHandle = GetModuleHandle();
        // The pointer is narrowed to int before resolution, so only its low 32 bits act as the
        // token.
        var intPtr = moduleHandle.ResolveMethodHandle((int)methodToken).GetFunctionPointer();
        return (delegate*<void*>)intPtr.ToPointer();
    }
}
