/*
 * Supplies small native-style helpers for a mixed managed and native module, working on raw
 * structs through pointer arithmetic where each pointer field is stored as a 32-bit int at a fixed
 * byte offset. The helpers fall into a few groups: COM thread setup and teardown, Win32 event
 * wrappers, checked list iterators with their container proxies, and locale facet cleanup lists.
 * The module startup path sets a stage message in a GCHandle and counts app domains with
 * Interlocked. If loading fails, it unwinds through Cleanup. On unload it runs exit callbacks, and
 * the last domain also tears down the default domain. A reference-counted Monitor lock guards the
 * 32-slot at-exit tables.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Reads COM init flags at offset 4 and stores the CoInitializeEx HRESULT at 8, so
	/// ComThreadBodyTerm can later tell whether to uninitialize. A nonzero int at offset 12 also
	/// enables call cancellation, with that HRESULT stored at 16. Returns 1 only when every step it
	/// ran succeeded, and 0 on the first failing HRESULT.
	/// </summary>
	internal unsafe static int ComThreadBodyInit(SDKOCOMThreadBody* b)
	{
		int hr = CoInitializeEx(null, (uint)(*(int*)((byte*)b + 4)));
		*(int*)((byte*)b + 8) = hr;
		if (hr < 0)
		{
			return 0;
		}
		if (*(int*)((byte*)b + 12) != 0)
		{
			int cancelResult = CoEnableCallCancellation(null);
			*(int*)((byte*)b + 16) = cancelResult;
			if (cancelResult < 0)
			{
				return 0;
			}
		}
		return 1;
	}

	/// <summary>
	/// Balances CoInitializeEx only when the stored HRESULT was non-negative, which includes
	/// S_FALSE. This keeps each successful init paired with exactly one CoUninitialize, and a
	/// failed init is not undone. Returns the thread's last Win32 error.
	/// </summary>
	internal unsafe static uint ComThreadBodyTerm(SDKOCOMThreadBody* b)
	{
		if (*(int*)((byte*)b + 8) >= 0)
		{
			CoUninitialize();
		}
		return GetLastError();
	}

	/// <summary>
	/// Releases any handle already held, so re-creating never leaks the old one. Note that the
	/// parameter order differs from CreateEventW's: initial state comes before manual reset here,
	/// and the call passes them in the Win32 order. Returns 1 if a handle was obtained, 0
	/// otherwise, and the slot at offset 4 holds the handle or zero.
	/// </summary>
	internal unsafe static int exEventCreat(RALROTIXEvent* b, int bInitialState, int bManualReset, char* lpName, _SECURITY_ATTRIBUTES* lpEventAttributes)
	{
		Close(b);
		void* handle = CreateEventW(lpEventAttributes, bManualReset, bInitialState, lpName);
		*(int*)((byte*)b + 4) = (int)handle;
		int result;
		if (handle == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Like exEventCreat but opens an existing named event. It first closes the current handle and
	/// leaves zero at offset 4 when the open fails.
	/// </summary>
	internal unsafe static int exEventOpen(RALROTIXEvent* b, char* lpName, uint dwDesiredAccess, int bInheritHandle)
	{
		Close(b);
		void* handle = OpenEventW(dwDesiredAccess, bInheritHandle, lpName);
		*(int*)((byte*)b + 4) = (int)handle;
		int result;
		if (handle == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Zeroes the slot after closing, so calling Close again, or from exEventCreat or exEventOpen,
	/// does nothing. Always returns 1.
	/// </summary>
	internal unsafe static int Close(RALROTIXEvent* b)
	{
		uint handle = (uint)(*(int*)((byte*)b + 4));
		if (handle != 0U)
		{
			CloseHandle((void*)handle);
			*(int*)((byte*)b + 4) = 0;
		}
		return 1;
	}

	internal unsafe static int exSetEvent(RALROTIXEvent* b)
	{
		return SetEvent((void*)(*(int*)((byte*)b + 4)));
	}

	internal unsafe static int exResetEvent(RALROTIXEvent* b)
	{
		return ResetEvent((void*)(*(int*)((byte*)b + 4)));
	}

	internal unsafe static int exPulseEvent(RALROTIXEvent* b)
	{
		return PulseEvent((void*)(*(int*)((byte*)b + 4)));
	}

	/// <summary>
	/// Exposes the handle slot itself rather than its value, so a caller can read or overwrite the
	/// stored handle directly.
	/// </summary>
	internal unsafe static void** exGet_Proc(RALROTIXEvent* b)
	{
		return (void**)((byte*)b + 4);
	}

	internal unsafe static uint exWaitForSingleObject(RALROTIXEvent* b, uint dwTimeout)
	{
		return WaitForSingleObject((void*)(*(int*)((byte*)b + 4)), dwTimeout);
	}

	internal unsafe static uint exWaitForSingleObjectEx(RALROTIXEvent* b, uint dwTimeout, int bAlertable)
	{
		return WaitForSingleObjectEx((void*)(*(int*)((byte*)b + 4)), dwTimeout, bAlertable);
	}

	/// <summary>
	/// Builds the end iterator from two words: the list's first word, its container proxy, becomes
	/// the iterator's owner word, and the word at offset 20 becomes the node. Iterators use word 0
	/// for the owner and word 4 for the node.
	/// </summary>
	internal unsafe static std.StdList.StdListIterator* ListEnd(std.StdList* b, std.StdList.StdListIterator* c)
	{
		*(int*)((byte*)c + 4) = *(int*)((byte*)b + 20);
		*(int*)c = *(int*)b;
		return c;
	}

	internal unsafe static std.StdList.StdListIterator* ListIteratorInit(std.StdList.StdListIterator* b)
	{
		*(int*)b = 0;
		*(int*)((byte*)b + 4) = 0;
		return b;
	}

	/// <summary>
	/// Comparing iterators from different lists, or one with no owner, reports through the
	/// invalid-parameter handler before the node words are compared.
	/// </summary>
	internal unsafe static bool ListIteratorNotEqual(std.StdList.StdListIteratorPair* b, std.StdList.StdListIteratorPair* _Right)
	{
		uint container = (uint)(*(int*)b);
		if (container == 0U || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)b + 4) != *(int*)((byte*)_Right + 4);
	}

	/// <summary>
	/// Stores the raw pointer only; no reference counting happens here.
	/// </summary>
	internal unsafe static ObjectPointerHolder* ObjectHolderAssign(ObjectPointerHolder* b, ISDKOObject* pItf)
	{
		*(int*)b = (int)pItf;
		return b;
	}

	internal unsafe static ISDKOObject* ObjectHolderGet(ObjectPointerHolder* b)
	{
		return (ISDKOObject*)(*(int*)b);
	}

	/// <summary>
	/// Frees the proxy whose address AllocProxy put in the container's first word.
	/// </summary>
	internal unsafe static void FreeProxy(std.StdVectorBase* b)
	{
		delete((void*)(*(int*)b));
	}

	internal unsafe static void FreeProxy(std.StdPointerHolder* b)
	{
		delete((void*)(*(int*)b));
	}

	internal unsafe static void FreeProxy(std.StdListNodeBase* b)
	{
		delete((void*)(*(int*)b));
	}

	/// <summary>
	/// Nodes keep the next pointer at offset 0, the previous pointer at 4 and the value at 8, so
	/// these return addresses of those link fields.
	/// </summary>
	internal unsafe static std.StdListNodeBase._Node** NextNode(std.StdListNodeBase._Node* _Pnode)
	{
		return (std.StdListNodeBase._Node**)_Pnode;
	}

	internal unsafe static std.StdListNodeBase._Node** PrevNode(std.StdListNodeBase._Node* _Pnode)
	{
		return (std.StdListNodeBase._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Allocates a one-word proxy, stores the container's address in it, and then points the
	/// container's first word at the proxy; iterators copy that word to identify their owner. If
	/// the allocation returns null, the container's first word becomes null. The constructed flag
	/// frees the memory only when the try block exits before the flag is set.
	/// </summary>
	internal unsafe static std.StdVectorBase* AllocProxy(std.StdVectorBase* b, std.NativeValueSeven* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* proxy;
		std._Aux_cont* pending = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)b;
				proxy = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				proxy = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pending, memory);
			}
		}
		*(int*)b = (int)proxy;
		return b;
	}

	internal unsafe static void FreeProxy(std.StdVectorHolder* b)
	{
		delete((void*)(*(int*)b));
	}

	internal unsafe static std.NativeValueSeven* AllocatorInit(std.NativeValueSeven* b)
	{
		return b;
	}

	internal unsafe static std.NativeValueSeven* AllocatorInit(std.NativeValueSeven* b, std.NativeValueSeven* c)
	{
		return b;
	}

	/// <summary>
	/// The count argument is ignored; each node is freed on its own.
	/// </summary>
	internal unsafe static void AllocatorDeallocate(std.StdAllocatorBase* b, std.StdListNodeBase._Node* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void AllocatorDestroy(std.StdAllocatorBase* b, std.StdListNodeBase._Node* _Ptr)
	{
	}

	/// <summary>
	/// Starts with a zero owner word and the given node. The owner is then taken from the list's
	/// proxy word, so the equality checks can confirm both iterators share one list. A null list
	/// goes to the invalid-parameter handler first.
	/// </summary>
	internal unsafe static std.StdList.StdListIterator* ListIteratorInit(std.StdList.StdListIterator* b, std.StdListNodeBase._Node* _Pnode, std.StdList* _Plist)
	{
		*(int*)b = 0;
		*(int*)((byte*)b + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)b = *(int*)_Plist;
		return b;
	}

	internal unsafe static std.StdList.StdListIteratorPair* ListConstIteratorInit(std.StdList.StdListIteratorPair* b)
	{
		*(int*)b = 0;
		*(int*)((byte*)b + 4) = 0;
		return b;
	}

	/// <summary>
	/// Same owner check as ListIteratorNotEqual; the result is equality of the node words.
	/// </summary>
	internal unsafe static bool ListIteratorEqual(std.StdList.StdListIteratorPair* b, std.StdList.StdListIteratorPair* _Right)
	{
		uint container = (uint)(*(int*)b);
		if (container == 0U || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((byte*)b + 4) == *(int*)((byte*)_Right + 4);
	}

	internal unsafe static std.StdListNodeBase._Node* ListConstIteratorNode(std.StdList.StdListIteratorPair* b)
	{
		return (std.StdListNodeBase._Node*)(*(int*)((byte*)b + 4));
	}

	internal unsafe static std.StdIntHolder* IntHolderInit(std.StdIntHolder* b)
	{
		*(int*)b = 0;
		return b;
	}

	internal unsafe static std.StdSizeHolder* SizeHolderInit(std.StdSizeHolder* b)
	{
		*(int*)b = 0;
		return b;
	}

	/// <summary>
	/// The element sits 8 bytes into the node, just after the next and previous links.
	/// </summary>
	internal unsafe static RALROTIXView.TObjectItem* NodeValue(std.StdListNodeBase._Node* _Pnode)
	{
		return (RALROTIXView.TObjectItem*)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Same proxy setup as the vector overload: one word holding a back-pointer, stored into the
	/// holder's first word.
	/// </summary>
	internal unsafe static std.StdPointerHolder* AllocProxy(std.StdPointerHolder* b, std.NativeValueSeven* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* proxy;
		std._Aux_cont* pending = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)b;
				proxy = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				proxy = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pending, memory);
			}
		}
		*(int*)b = (int)proxy;
		return b;
	}

	/// <summary>
	/// Copies the node pointer only when the destination is non-null.
	/// </summary>
	internal unsafe static void ConstructNodePointer(std.StdListNodeIterator* b, std.StdListNodeBase._Node** _Ptr, std.StdListNodeBase._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal unsafe static void DestroyNodePointer(std.StdListNodeIterator* b, std.StdListNodeBase._Node** _Ptr)
	{
	}

	internal unsafe static std.StdList.StdListIteratorPair* ListConstIteratorInit(std.StdList.StdListIteratorPair* b, std.StdListNodeBase._Node* _Pnode, std.StdList* _Plist)
	{
		*(int*)b = 0;
		*(int*)((byte*)b + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)b = *(int*)_Plist;
		return b;
	}

	/// <summary>
	/// Returns a fixed bound that does not depend on the list's contents; AllocatorMaxSize returns
	/// the same value.
	/// </summary>
	internal unsafe static uint ListMaxSize(std.StdList* b)
	{
		return 536870911U;
	}

	/// <summary>
	/// Same proxy allocation pattern as the other AllocProxy overloads.
	/// </summary>
	internal unsafe static std.StdListNodeBase* AllocProxy(std.StdListNodeBase* b, std.NativeValueSeven* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* proxy;
		std._Aux_cont* pending = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)b;
				proxy = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				proxy = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pending, memory);
			}
		}
		*(int*)b = (int)proxy;
		return b;
	}

	/// <summary>
	/// Same proxy allocation pattern as the other AllocProxy overloads.
	/// </summary>
	internal unsafe static std.StdVectorHolder* AllocProxy(std.StdVectorHolder* b, std.NativeValueSeven* _Al)
	{
		void* memory = @new(4U);
		std._Aux_cont* proxy;
		std._Aux_cont* pending = (std._Aux_cont*)memory;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)b;
				proxy = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				proxy = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)pending, memory);
			}
		}
		*(int*)b = (int)proxy;
		return b;
	}

	internal unsafe static uint AllocatorMaxSize(std.NativeValueSeven* b)
	{
		return 536870911U;
	}

	internal unsafe static void DestroyNode(std.StdListNodeBase._Node* _Ptr)
	{
	}

	internal unsafe static std.StdListNodeIterator* AllocatorInit(std.StdListNodeIterator* b, std.NativeValueSeven* c)
	{
		return b;
	}

	internal unsafe static void ConstructNodePointer(std.StdListNodeBase._Node** _Ptr, std.StdListNodeBase._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal unsafe static void DestroyNodePointer(std.StdListNodeBase._Node** _Ptr)
	{
	}

	internal unsafe static std.StdAllocatorBase* AllocatorInit(std.StdAllocatorBase* b, std.NativeValueSeven* c)
	{
		return b;
	}

	internal unsafe static std.StdAllocatorRef* AllocatorInit(std.StdAllocatorRef* b, std.NativeValueSeven* c)
	{
		return b;
	}

	/// <summary>
	/// Byte-wise comparison of all 16 bytes; returns 1 when every byte matches and 0 otherwise.
	/// </summary>
	internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int result = (memcmp((void*)rguid1, (void*)rguid2, 16U) == 0) ? 1 : 0;
		return result;
	}

	/// <summary>
	/// Converts milliseconds to FILETIME's 100-nanosecond units. For example, 250 ms becomes
	/// 2,500,000. The multiplication is done in 64 bits, so any uint input fits.
	/// </summary>
	internal unsafe static int TimeConvert(uint* pdwSrcTime, _FILETIME* pftDstTime)
	{
		*(long*)pftDstTime = *pdwSrcTime * 10000L;
		return 1;
	}

	/// <summary>
	/// Divides by 10000 with truncation, so 2,500,009 becomes 250. The quotient is narrowed to 32
	/// bits, so results beyond the uint range keep only their low 32 bits. Always returns 1.
	/// </summary>
	internal unsafe static int TimeConvert(_FILETIME* pftSrcTime, uint* pdwDstTime)
	{
		*(int*)pdwDstTime = (int)(*(long*)pftSrcTime / 10000L);
		return 1;
	}

	internal unsafe static void RegisterThisModuleExit()
	{
		_atexit_m((delegate*<void>)&ThisModuleExit);
	}

	internal unsafe static int isLocked(RALROTIXAutoLocker* b)
	{
		return *(int*)b;
	}

	/// <summary>
	/// Clears the locked flag at offset 0, stores the lockable at offset 4, and locks immediately
	/// only when bLock is nonzero.
	/// </summary>
	internal unsafe static RALROTIXSelfLocker* SelfLockerInit(RALROTIXSelfLocker* b, ISDKOLockable* pIObject, int bLock)
	{
		*(int*)b = 0;
		*(int*)((byte*)b + 4) = (int)pIObject;
		if (bLock != 0)
		{
			ManualLock(b);
		}
		return b;
	}

	internal unsafe static void SelfLockerRelease(RALROTIXSelfLocker* b)
	{
		ManualUnlock(b);
	}

	internal unsafe static int isLocked(RALROTIXSelfLocker* b)
	{
		return *(int*)b;
	}

	internal unsafe static LockableHolder* LockableHolderAssign(LockableHolder* b, ISDKOLockable* pItf)
	{
		*(int*)b = (int)pItf;
		return b;
	}

	internal unsafe static ISDKOLockable* LockableHolderGet(LockableHolder* b)
	{
		return (ISDKOLockable*)(*(int*)b);
	}

	/// <summary>
	/// uint.MaxValue serves as the "no reason recorded" value in both reason fields.
	/// </summary>
	internal static bool DllMainReasonKnown()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	internal static bool IsProcessAttach()
	{
		return __native_dllmain_reason == 1U;
	}

	internal static bool IsProcessDetach()
	{
		return __native_dllmain_reason == 0U;
	}

	internal static bool VcclritReasonKnown()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	/// <summary>
	/// Returns true when no DllMain reason is recorded, or when a vcclrit reason is known.
	/// Otherwise it returns false during process attach (1) or detach (0). For example, a DllMain
	/// reason of 1 with no vcclrit reason gives false, while a DllMain reason of 2 gives true.
	/// </summary>
	internal static bool IsSafeToInitialize()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1U && __native_dllmain_reason != 0U;
	}

	internal unsafe static int DoNothing(void* cookie)
	{
		// Returns 0 without touching the cookie.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True if per-process init has not run, or if native init has not run and native startup is
	/// still uninitialized. Resetting __native_startup_state in UninitializeDefaultDomainCallback
	/// makes the second condition true again.
	/// </summary>
	internal static bool NeedsInitialization()
	{
		return (HasPerProcess() && !initializedPerProcess) || (HasNative() && !initializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	internal static bool NeedsUninitialization()
	{
		return defaultDomainNeedsUninit;
	}

	internal static void ResetInitializedFlag()
	{
		initializedFlag = 0;
	}

	internal static void ResetUninitializedFlag()
	{
		uninitializedFlag = 0;
	}

	internal static void ResetDefaultDomainFlag()
	{
		defaultDomainFlag = false;
	}

	internal static void ResetVtablesState()
	{
		vtablesState = d.Progress.State.NotStarted;
	}

	internal static void ResetNativeState()
	{
		nativeState = d.Progress.State.NotStarted;
	}

	internal static void ResetPerProcessState()
	{
		perProcessState = d.Progress.State.NotStarted;
	}

	internal static void ResetPerAppDomainState()
	{
		perAppDomainState = d.Progress.State.NotStarted;
	}

	/// <summary>
	/// The message is set before the work, so if InitializeDefaultDomainNative throws, Initialize's
	/// catch reads this stage's text from the same handle. The first word of LanguageSupport is the
	/// handle.
	/// </summary>
	internal unsafe static void InitializeDefaultAppDomain(d.LanguageSupport* b)
	{
		GCHandleHolderSet((GCHandleHolder*)b, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomainNative();
	}

	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(d.LanguageSupport* b)
	{
		// Updates the stage message, then subscribes DomainUnload so teardown runs when the domain
		// unloads.
		GCHandleHolderSet((GCHandleHolder*)b, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(new EventHandler(DomainUnload));
	}

	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the process exit callbacks and clears per-process state. Native CRT teardown with
	/// _cexit runs only if native init came from the constructor, and resetting the startup state
	/// lets a later init start over. Always returns 0.
	/// </summary>
	internal unsafe static int UninitializeDefaultDomainCallback(void* cookie)
	{
		_exit_callback();
		initializedPerProcess = false;
		if (initializedNativeFromConstructor)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			initializedNativeFromConstructor = false;
		}
		initializedNative = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		// Runs only after a successful init, and the exchange lets exactly one call through even
		// under concurrent unload events. The count decrement decides which domain is last.
		// App-domain exit callbacks run before default-domain teardown.
		if (initializedFlag != 0 && Interlocked.Exchange(ref uninitializedFlag, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref appDomainCount) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Cleanup(d.LanguageSupport* b, Exception innerException)
	{
		// Undoes the domain count taken in Initialize and mirrors DomainUnload's teardown order.
		// Any failure here is rethrown together with the original load exception, so neither is
		// lost.
		try
		{
			bool lastDomain = Interlocked.Decrement(ref appDomainCount) == 0;
			UninitializeAppDomain();
			if (lastDomain)
			{
				UninitializeDefaultDomain();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Initialize(d.LanguageSupport* b)
	{
		// Tracks whether appDomainCount was incremented, so Cleanup decrements only a count that
		// was actually taken.
		bool counted = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GCHandleHolderSet((GCHandleHolder*)b, "The C++ module failed to load.\n");
			// The increment sits in a finally block of an empty try inside a constrained region,
			// so it cannot be interrupted after starting; that keeps the counted flag and the real
			// count consistent.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref appDomainCount);
				counted = true;
			}
			InitializeCore(b);
		}
		catch (Exception ex)
		{
			// Whatever stage failed, the thrown load exception carries the message most recently
			// stored in the handle.
			if (counted)
			{
				Cleanup(b, ex);
			}
			ThrowModuleLoadException(GCHandleHolderGet((GCHandleHolder*)b), ex);
		}
		catch
		{
			if (counted)
			{
				Cleanup(b, null);
			}
			ThrowModuleLoadException(GCHandleHolderGet((GCHandleHolder*)b), null);
		}
	}

	internal unsafe static d.LanguageSupport* LanguageSupportInit(d.LanguageSupport* b)
	{
		GCHandleHolderInit((GCHandleHolder*)b);
		return b;
	}

	internal unsafe static void LanguageSupportRelease(d.LanguageSupport* b)
	{
		GCHandleHolderFree((GCHandleHolder*)b);
	}

	[DebuggerStepThrough]
	internal unsafe static GCHandleHolder* GCHandleHolderInit(GCHandleHolder* b)
	{
		// Allocates a normal-strength handle with no target; the stage messages are set on it
		// later through GCHandleHolderSet.
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)b = (int)handle.ToPointer();
		return b;
	}

	[DebuggerStepThrough]
	internal unsafe static void GCHandleHolderFree(GCHandleHolder* b)
	{
		// Frees the handle and zeroes the stored word, so the holder no longer refers to the freed
		// handle.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Free();
		*(int*)b = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static GCHandleHolder* GCHandleHolderSet(GCHandleHolder* b, string t)
	{
		// Replaces the target on the existing handle without allocating a new one.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Target = t;
		return b;
	}

	internal unsafe static string GCHandleHolderGet(GCHandleHolder* b)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		return (string)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockObject()
	{
		// Returns the boxed GCHandle built from lockHandle, or null when no lock exists.
		if (lockHandle != null)
		{
			IntPtr handle = new IntPtr(lockHandle);
			return (ValueType)GCHandle.FromIntPtr(handle);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		CreateLock(value);
	}

	[DebuggerStepThrough]
	internal static bool IsLockInitialized()
	{
		return GetLock() != null;
	}

	[DebuggerStepThrough]
	internal unsafe static void InitLock()
	{
		// The lock is reference counted: only the first call creates it and resets the count, and
		// every call then adds one. Each InitLock needs a matching UninitLock.
		if (!IsLockInitialized())
		{
			object lockObject = new object();
			lockHandle = null;
			CreateLock(lockObject);
			lockCount = 0;
		}
		lockCount = lockCount + 1;
	}

	[DebuggerStepThrough]
	internal static void UninitLock()
	{
		// The lock is deleted only when the count drops to exactly zero.
		lockCount = lockCount - 1;
		if (lockCount == 0)
		{
			DeleteLock();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLock());
	}

	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLock());
	}

	[DebuggerStepThrough]
	internal static bool TryEnterLock()
	{
		// Blocks until the lock is acquired when it exists; returns false without waiting when no
		// lock is set up.
		bool result = false;
		if (IsLockInitialized())
		{
			Monitor.Enter(GetLock());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			Monitor.Exit(GetLock());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static bool InitAtExitLock()
	{
		// Adds a reference to the lock and reports whether it now exists.
		InitLock();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	internal static void UninitAtExitLock()
	{
		lockCount = lockCount - 1;
		if (lockCount == 0)
		{
			DeleteLock();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		// On success the table gets 128 bytes, which is 32 four-byte function-pointer slots. Begin
		// equal to end marks it empty. The begin pointer is stored encoded, so readers must decode
		// it before use. Returns 1 on success and 0 when the lock could not be set up.
		bool flag = true;
		int result = 0;
		if (InitAtExitLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32U;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Same table setup as _initatexit_m for app-domain callbacks, but it returns 1 even when
		// the lock is missing and the table is not allocated.
		bool flag = true;
		if (InitAtExitLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32U;
		}
		return 1;
	}

	internal unsafe static sbyte* RuntimeErrorWhat(std.runtime_error* b)
	{
		// The base exception part of runtime_error starts at offset 12.
		return ExceptionWhat((std.StdExceptionBase*)((byte*)b + 12));
	}

	internal unsafe static void _AtModuleExit_m(delegate*<void> pf)
	{
		// A nonzero return from registration is treated as fatal and ends the process.
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Facet list nodes hold the next node at offset 0 and the facet at offset 4.
	/// </summary>
	internal unsafe static std._Fac_node* FacNodeInit(std._Fac_node* b, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
	{
		*(int*)b = (int)_Nextarg;
		*(int*)((byte*)b + 4) = (int)_Facptrarg;
		return b;
	}

	internal unsafe static void _Fac_tidy_m()
	{
		bool locked = false;
		int lockId = 0;
		// Lock acquisition happens in the inner finally, and the locked flag ensures release runs
		// only if the lock was actually taken, even if a node delete throws.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				LockitAcquire(lockId);
				locked = true;
			}
			// Pops from the head and deletes each node with flag 1, which also frees the node's
			// memory, until the list is empty.
			while (__fac_tidy_list != null)
			{
				std._Fac_node* node = __fac_tidy_list;
				__fac_tidy_list = (std._Fac_node*)(*(int*)__fac_tidy_list);
				FacNodeDelete(node, 1U);
			}
		}
		finally
		{
			if (locked)
			{
				LockitRelease(lockId);
			}
		}
	}

	/// <summary>
	/// Always runs the destructor; frees the memory only when bit 0 of c is set. Returns the same
	/// pointer either way.
	/// </summary>
	internal unsafe static void* FacNodeDelete(std._Fac_node* b, uint c)
	{
		FacNodeDestroy(b);
		if ((c & 1U) != 0U)
		{
			delete((void*)b);
		}
		return (void*)b;
	}

	internal unsafe static void _Facet_Register(std.locale.facet* b)
	{
		// The tidy routine is registered whenever the list is empty at registration time, which
		// includes the very first facet.
		if (__fac_tidy_list == null)
		{
			_AtModuleExit_m((delegate*<void>)&_Fac_tidy_m);
		}
		// Pushes an 8-byte node at the head, linking it to the previous head and to the facet.
		std._Fac_node* ptr = (std._Fac_node*)@new(8U);
		bool constructed = false;
		std._Fac_node* result;
		try
		{
			if (ptr != null)
			{
				*(int*)ptr = (int)__fac_tidy_list;
				*(int*)((byte*)ptr + 4) = (int)b;
				result = ptr;
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)ptr);
			}
		}
		__fac_tidy_list = result;
	}

	internal unsafe static std.NativeValueTwo* AllocatorInit(std.NativeValueTwo* b, std.NativeValueTwo* c)
	{
		return b;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(d.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		// Treats the pointer's value as a metadata token in this module, resolves it to a method,
		// and returns that method's native entry point.
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		IntPtr pointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)pointer.ToPointer();
	}

	internal unsafe static char* SetSourceName(CTrendAxis* b, char* pszName)
	{
		// Assigns the name into the string member at offset 32 and returns that string's own
		// buffer, not pszName.
		char* result = AtlStringGetPointer((ATL.AtlNode*)AtlStringAssign((ATL.AtlBase*)((byte*)b + 32), pszName));
		return result;
	}

	/// <summary>
	/// Each setter writes its field at a fixed offset and returns the value written.
	/// </summary>
	internal unsafe static uint SetDisplayFlags(CTrendAxis* b, uint dwFlags)
	{
		*(int*)((byte*)b + 44) = (int)dwFlags;
		uint result = dwFlags;
		return result;
	}

	internal unsafe static uint SetUserData(CTrendAxis* b, uint dwUserData)
	{
		*(int*)((byte*)b + 48) = (int)dwUserData;
		uint result = dwUserData;
		return result;
	}

	internal unsafe static double SetLowValue(CTrendTagAxis* b, double rlVal)
	{
		*(double*)((byte*)b + 656) = rlVal;
		double result = rlVal;
		return result;
	}

	internal unsafe static double SetHighValue(CTrendTagAxis* b, double rlVal)
	{
		*(double*)((byte*)b + 664) = rlVal;
		double result = rlVal;
		return result;
	}

	internal unsafe static double SetPrecision(CTrendTagAxis* b, double rlVal)
	{
		*(double*)((byte*)b + 688) = rlVal;
		double result = rlVal;
		return result;
	}

	/// <summary>
	/// Always returns 1 and changes no count, so object lifetime is not governed by AddRef and
	/// Release.
	/// </summary>
	internal unsafe static uint AddRef(CSDKOTrendImpl* b)
	{
		uint result = 1U;
		return result;
	}

	internal unsafe static uint Release(CSDKOTrendImpl* b)
	{
		uint result = 1U;
		return result;
	}

	internal unsafe static TrendHandleHolder* TrendHandleHolderInit(TrendHandleHolder* b)
	{
		GCHandleHolderTrendInit((GCHandleHolderTrend*)b);
		return b;
	}

	internal unsafe static void TrendHandleHolderFree(TrendHandleHolder* b)
	{
		GCHandleHolderTrendFree((GCHandleHolderTrend*)b);
	}

	/// <summary>
	/// Same pattern as FacNodeDelete: destroy always, free only when bit 0 of c is set.
	/// </summary>
	internal unsafe static void* TrendImplDelete(CSDKOTrendImpl* b, uint c)
	{
		TrendImplDestroy(b);
		if ((c & 1U) != 0U)
		{
			delete((void*)b);
		}
		void* result = (void*)b;
		return result;
	}

	internal unsafe static void TrendHandleHolderSet(TrendHandleHolder* b, ObbeRa.ISDKOTrend managedInterface)
	{
		GCHandleHolderTrendSet((GCHandleHolderTrend*)b, managedInterface);
	}

	[DebuggerStepThrough]
	internal unsafe static GCHandleHolderTrend* GCHandleHolderTrendInit(GCHandleHolderTrend* b)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)b = (int)handle.ToPointer();
		return b;
	}

	[DebuggerStepThrough]
	internal unsafe static void GCHandleHolderTrendFree(GCHandleHolderTrend* b)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Free();
		*(int*)b = 0;
	}

	internal unsafe static ObjectManagerHolder* ObjectManagerHolderInit(ObjectManagerHolder* b, ObbeRa.ISDKOObjectManager t)
	{
		// Allocates a handle whose target is t, keeping t reachable until ObjectManagerHolderFree
		// frees the handle.
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*(int*)b = (int)handle.ToPointer();
		return b;
	}

	[DebuggerStepThrough]
	internal unsafe static void ObjectManagerHolderFree(ObjectManagerHolder* b)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Free();
		*(int*)b = 0;
	}

	internal unsafe static char* GetNullString()
	{
		char* result = null;
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static GCHandleHolderTrend* GCHandleHolderTrendSet(GCHandleHolderTrend* b, ObbeRa.ISDKOTrend t)
	{
		// Changes the handle's target in place; the handle must come from GCHandleHolderTrendInit.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Target = t;
		return b;
	}

	internal unsafe static void RaiseSimpleException(uint dwExceptionCode, uint dwExceptionFlags)
	{
		// Raises the exception with no arguments.
		RaiseException(dwExceptionCode, dwExceptionFlags, 0U, null);
	}

	internal unsafe static void AddCreateWndData(ATL.CAtlWinModule* b, ATL._AtlCreateWndData* pData, void* pObject)
	{
		AtlWinModuleAddCreateWndData((ATL._ATL_WIN_MODULE70*)b, pData, pObject);
	}

	internal unsafe static HINSTANCE__* GetResourceInstance(ATL.CAtlBaseModule* b)
	{
		// Reads the instance handle stored at offset 4 of the module struct.
		HINSTANCE__* result = (HINSTANCE__*)(*(int*)((byte*)b + 4));
		return result;
	}

	internal static uint GetWndExStyle(uint dwExStyle)
	{
		int result;
		// Both branches yield the input, so 0 stays 0 and any other style passes through
		// unchanged.
		if (dwExStyle == 0U)
		{
			result = 0;
		}
		else
		{
			result = (int)dwExStyle;
		}
		uint num = (uint)result;
		return num;
	}

	internal static uint GetControlWndExStyle(uint dwExStyle)
	{
		uint result = GetWndExStyle(dwExStyle);
		return result;
	}

	internal static uint GetWndStyle(uint dwStyle)
	{
		int result;
		// Only a zero style is replaced by the fixed default; for example, 0 gives 1442840576 and
		// 0x10 stays 0x10.
		if (dwStyle == 0U)
		{
			result = 1442840576;
		}
		else
		{
			result = (int)dwStyle;
		}
		uint num = (uint)result;
		return num;
	}

	internal static uint GetControlWndStyle(uint dwStyle)
	{
		uint result = GetWndStyle(dwStyle);
		return result;
	}

	internal unsafe static HICON__* LoadCursor(HINSTANCE__* hInstance, char* lpCursorName)
	{
		HICON__* result = LoadCursorW(hInstance, lpCursorName);
		return result;
	}

	internal unsafe static int GetClassInfoEx(HINSTANCE__* hinst, char* lpszClass, tagWNDCLASSEXW* lpwcx)
	{
		int result = GetClassInfoExW(hinst, lpszClass, lpwcx);
		return result;
	}

	internal unsafe static void* PlacementNew(uint size, ushort* p)
	{
		// Ignores size and hands back p, so construction happens in the caller's storage.
		void* result = (void*)p;
		return result;
	}

	internal unsafe static void PlacementDelete(void* b, ushort* c)
	{
	}

	internal unsafe static ATL.hy.Wrapper* WrapperCopy(ATL.hy.Wrapper* b, ushort* _t)
	{
		*(ushort*)b = *_t;
		return b;
	}
}
