/*
 * Native helpers over raw structures read at fixed byte offsets, with every pointer held as a
 * 32-bit int. They cover bounds-checked iterators and element access, per-element destroy loops,
 * in-place trimming and conversion for a string object, a growable wide-char array, and Win32
 * window wrappers that read the window handle from the first 4 bytes of the window object. They
 * also write and free stdcall thunks and manage a critical-section lock whose held flag at byte 4
 * is set by AcquireLock and cleared by ReleaseLock, so ReleaseLockIfHeld can run safely after a
 * failed or skipped acquire. The remaining members return sub-objects of UI-options, cursor and
 * panel objects at fixed offsets, without checks.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
using NativeInterop;
using JalvenoGUICmdController;
using ElreRix;
using Microsoft.VisualC;
using WTL;

internal partial class Module1
{
	/// <summary>
	/// Moves the element pointer stored at offset 4 by _Off elements of 8 bytes, after checking
	/// that the iterator has a container. The new address must stay within the container's begin
	/// (container+12) and end (container+16), with end itself allowed. Example: pointer 0x1000 and
	/// _Off 3 give 0x1018.
	/// </summary>
	internal static unsafe VectorIterator* AdvanceIterator(VectorIterator* self, int _Off)
	{
		if (!HasContainer((_Iterator_base_aux*)self))
		{
			_invalid_parameter_noinfo();
		}
		// Both comparisons are unsigned. A negative _Off that moves the pointer before begin fails
		// the second test, and a move past end fails the first.
		if ((uint)(*(int*)((IntPtr)self + 4) + _Off * 8) > (uint)(*(int*)((IntPtr)GetContainer((_Iterator_base_aux*)self) + 16)) || (uint)(*(int*)((IntPtr)self + 4) + _Off * 8) < (uint)(*(int*)((IntPtr)GetContainer((_Iterator_base_aux*)self) + 12)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + _Off * 8;
		VectorIterator* result = self;
		return result;
	}

	/// <summary>
	/// Moves [_First, _Last) into uninitialized storage at _Ptr, using the allocator embedded at
	/// offset 8 of the holder, and returns the callee's result.
	/// </summary>
	internal static unsafe TGraphLabel* LocateGraphLabel(PictDataHolder* self, TGraphLabel* _First, TGraphLabel* _Last, TGraphLabel* _Ptr)
	{
		TGraphLabel* result = UninitializedMoveGraphLabels(_First, _Last, _Ptr, (AssignForwarderE*)((IntPtr)self + 8));
		return result;
	}

	/// <summary>
	/// Same pattern as LocateGraphLabel, but for 24-byte TLabelsInfo records and the allocator at
	/// offset 8 of the holder.
	/// </summary>
	internal static unsafe TLabelsInfo* LocateLabelsInfo(LabelsInfoHolder* self, TLabelsInfo* _First, TLabelsInfo* _Last, TLabelsInfo* _Ptr)
	{
		TLabelsInfo* result = UninitializedMoveLabelsInfo(_First, _Last, _Ptr, (AssignForwarderF*)((IntPtr)self + 8));
		return result;
	}

	internal static unsafe Functor* IdentityWithAllocator(Functor* self, AssignForwarderC* allocator)
	{
		return self;
	}

	/// <summary>
	/// Trims trailing whitespace first, so the leading pass then shifts only the already shortened
	/// text.
	/// </summary>
	internal static unsafe NativeCopyHelper* TrimStringBuffer(NativeCopyHelper* self)
	{
		NativeCopyHelper* result = TrimLeadingSpaces(TrimTrailingSpaces(self));
		return result;
	}

	internal static unsafe uint GetExtremumCount(ExtremumVector* self)
	{
		// Counts elements as the byte span between end (+16) and begin (+12) divided by the
		// 24-byte record size. Example: begin 0x2000 and end 0x2048 give 72 / 24 = 3.
		uint result = (uint)((*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)) / 24);
		return result;
	}

	internal static unsafe TExtremum* GetExtremumAt(ExtremumVector* self, uint _Pos)
	{
		// _Pos equal to the count is rejected as well, because only indices 0 to count−1 address
		// stored records.
		if (_Pos >= GetExtremumCount(self))
		{
			_invalid_parameter_noinfo();
		}
		// The element address is begin plus _Pos × 24. Example: begin 0x2000 and _Pos 2 give
		// 0x2030.
		TExtremum* result = (TExtremum*)(*(int*)((IntPtr)self + 12) + (int)(_Pos * 24u));
		return result;
	}

	/// <summary>
	/// Scans to the terminator and remembers where the current run of whitespace starts. Any
	/// non-whitespace character resets that mark, so at the end it points at the trailing run only.
	/// Example: "ab  " marks index 2, and the length becomes 2. An all-whitespace string becomes
	/// length 0, and an empty one is left unchanged.
	/// </summary>
	internal static unsafe NativeCopyHelper* TrimTrailingSpaces(NativeCopyHelper* self)
	{
		char* ptr = GetStringBuffer((AtlFontRef*)self);
		char* lastSpace = null;
		while (*(ushort*)ptr != 0)
		{
			if (IsWhitespaceChar((char)*(ushort*)ptr) != 0)
			{
				if (lastSpace == null)
				{
					lastSpace = ptr;
				}
			}
			else
			{
				lastSpace = null;
			}
			ptr = NextChar(ptr);
		}
		NativeCopyHelper* result;
		if (lastSpace != null)
		{
			// Pointer subtraction on char* yields a count of characters, not bytes.
			int nNewLength = (int)(lastSpace - GetStringBuffer((AtlFontRef*)self));
			SetStringLength((AtlFontRef*)self, nNewLength);
		}
		result = self;
		return result;
	}

	/// <summary>
	/// Skips leading whitespace. The loop stops at the terminator because iswspace returns 0 for
	/// it.
	/// </summary>
	internal static unsafe NativeCopyHelper* TrimLeadingSpaces(NativeCopyHelper* self)
	{
		char* ptr = GetStringBuffer((AtlFontRef*)self);
		while (IsWhitespaceChar((char)*(ushort*)ptr) != 0)
		{
			ptr = NextChar(ptr);
		}
		if (ptr != GetStringBuffer((AtlFontRef*)self))
		{
			// offset is the number of leading whitespace characters. It is reapplied to the
			// writable buffer, because the address GetBuffer returns is the one that has to be
			// written.
			int offset = (int)(ptr - GetStringBuffer((AtlFontRef*)self));
			char* buffer = (char*)GetBuffer((AtlFontRef*)self, GetLength((AtlFontRef*)self));
			ptr = buffer + offset;
			int nNewLength = GetLength((AtlFontRef*)self) - offset;
			// Moves the remaining nNewLength characters plus the terminator to the start. Example:
			// "  ab" has length 4 and offset 2, so 3 characters (6 bytes) move into a buffer
			// declared as (4+1)×2 = 10 bytes. memmove_s handles the overlap.
			CopyMemoryChecked(buffer, (uint)((GetLength((AtlFontRef*)self) + 1) * 2), ptr, (uint)((nNewLength + 1) * 2));
			ReleaseBufferSetLength((AtlFontRef*)self, nNewLength);
		}
		return self;
	}

	internal static unsafe char* EmptyCharPointer()
	{
		return null;
	}

	internal static uint GetWindowStyle(uint dwStyle)
	{
		uint result = NormalizeWindowStyle(dwStyle);
		return result;
	}

	internal static uint GetExtendedWindowStyle(uint dwExStyle)
	{
		uint result = NormalizeExtendedStyle(dwExStyle);
		return result;
	}

	/// <summary>
	/// Sets a new length by taking the buffer at that size and releasing it with the same length.
	/// </summary>
	internal static unsafe void SetStringLength(AtlFontRef* self, int nNewLength)
	{
		GetBuffer(self, nNewLength);
		ReleaseBufferSetLength(self, nNewLength);
	}

	internal static uint NormalizeWindowStyle(uint dwStyle)
	{
		// A zero style is replaced by a fixed default value, and any nonzero style passes through
		// unchanged.
		return (uint)((dwStyle != 0) ? ((int)dwStyle) : 1342177280);
	}

	internal static uint NormalizeExtendedStyle(uint dwExStyle)
	{
		// Both branches return the input value, so the extended style is never altered.
		return (uint)((dwExStyle == 0) ? 0 : ((int)dwExStyle));
	}

	/// <summary>
	/// Builds the default tag and forwards it to the two-argument overload, which reads the raw
	/// pointer.
	/// </summary>
	internal static unsafe TLabelsInfo* UncheckedBase(TLabelsInfo** _It)
	{
		_Unchanged_checked_iterator_base_type_tag tag = default(_Unchanged_checked_iterator_base_type_tag);
		TLabelsInfo* result = UncheckedBase(_It, tag);
		return result;
	}

	internal static unsafe random_access_iterator_tag* RandomAccessIteratorTag(random_access_iterator_tag* tag, TLabelsInfo** first, TLabelsInfo** last)
	{
		random_access_iterator_tag* result = tag;
		return result;
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag NonscalarIteratorTag(TLabelsInfo** first, TLabelsInfo** last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag NonscalarIteratorTag(TGraphLabel** first, TGraphLabel** last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Destroys each 24-byte record from _First up to, but not including, _Last. The final tag
	/// parameter only selects this overload.
	/// </summary>
	internal static unsafe void DestroyLabelsRange(TLabelsInfo* _First, TLabelsInfo* _Last, AssignForwarderF* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while (_First != _Last)
		{
			DestroyLabelsInfo(_Al, _First);
			_First = (TLabelsInfo*)((IntPtr)_First + 24);
		}
	}

	internal static unsafe TGraphLabel* UncheckedBase(TGraphLabel** _It)
	{
		_Unchanged_checked_iterator_base_type_tag tag = default(_Unchanged_checked_iterator_base_type_tag);
		TGraphLabel* result = UncheckedBase(_It, tag);
		return result;
	}

	internal static unsafe random_access_iterator_tag* RandomAccessIteratorTag(random_access_iterator_tag* tag, TGraphLabel** first, TGraphLabel** last)
	{
		random_access_iterator_tag* result = tag;
		return result;
	}

	internal static unsafe _Undefined_move_tag UndefinedMoveTag(TGraphLabel** iterator)
	{
		_Undefined_move_tag result = default(_Undefined_move_tag);
		return result;
	}

	internal static unsafe _Undefined_move_tag UndefinedMoveTag(TLabelsInfo** iterator)
	{
		_Undefined_move_tag result = default(_Undefined_move_tag);
		return result;
	}

	internal static unsafe _Scalar_ptr_iterator_tag ScalarIteratorTag(CLabel*** first, CLabel*** last)
	{
		_Scalar_ptr_iterator_tag result = default(_Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// The body is empty, so the pointer elements of the range are left as they are.
	/// </summary>
	internal static unsafe void DestroyScalarRange(CLabel** _First, CLabel** _Last, AssignForwarderD* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag NonscalarIteratorTag(TExtremum** first, TExtremum** last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Walks 24-byte TExtremum records and passes each one to DestroyExtremum with the allocator.
	/// </summary>
	internal static unsafe void DestroyExtremumRange(TExtremum* _First, TExtremum* _Last, AssignForwarderC* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while (_First != _Last)
		{
			DestroyExtremum(_Al, _First);
			_First = (TExtremum*)((IntPtr)_First + 24);
		}
	}

	/// <summary>
	/// Graph labels are 8 bytes apart, unlike the 24-byte records in the other destroy loops.
	/// </summary>
	internal static unsafe void DestroyGraphLabelRange(TGraphLabel* _First, TGraphLabel* _Last, AssignForwarderE* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while (_First != _Last)
		{
			DestroyGraphLabel(_Al, _First);
			_First = (TGraphLabel*)((IntPtr)_First + 8);
		}
	}

	internal static unsafe void ConstructGraphLabel(AssignForwarderE* self, TGraphLabel* _Ptr, TGraphLabel* _Val)
	{
		CopyConstructGraphLabel(_Ptr, _Val);
	}

	internal static unsafe void DestroyGraphLabel(AssignForwarderE* self, TGraphLabel* _Ptr)
	{
		ReleaseGraphLabel(_Ptr);
	}

	internal static unsafe void ConstructLabelsInfo(AssignForwarderF* self, TLabelsInfo* _Ptr, TLabelsInfo* _Val)
	{
		CopyConstructLabelsInfo(_Ptr, _Val);
	}

	internal static unsafe void DestroyLabelsInfo(AssignForwarderF* self, TLabelsInfo* _Ptr)
	{
		ReleaseLabelsInfo(_Ptr);
	}

	internal static unsafe void DestroyExtremum(AssignForwarderC* self, TExtremum* _Ptr)
	{
		ReleaseExtremum(_Ptr);
	}

	/// <summary>
	/// Reads the element pointer held in the first 4 bytes of the iterator.
	/// </summary>
	internal static unsafe TLabelsInfo* UncheckedBase(TLabelsInfo** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (TLabelsInfo*)*(int*)_It;
	}

	/// <summary>
	/// Carries out the move as a copy into uninitialized storage. The two tag parameters only pick
	/// this overload.
	/// </summary>
	internal static unsafe TGraphLabel* MoveGraphLabelRange(TGraphLabel* _First, TGraphLabel* _Last, TGraphLabel* _Dest, AssignForwarderE* _Al, _Undefined_move_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
	{
		TGraphLabel* result = UninitializedCopyGraphLabels(_First, _Last, _Dest, _Al);
		return result;
	}

	internal static unsafe TGraphLabel* UncheckedBase(TGraphLabel** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (TGraphLabel*)*(int*)_It;
	}

	internal static unsafe TLabelsInfo* MoveLabelsInfoRange(TLabelsInfo* _First, TLabelsInfo* _Last, TLabelsInfo* _Dest, AssignForwarderF* _Al, _Undefined_move_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
	{
		TLabelsInfo* result = UninitializedCopyLabelsInfo(_First, _Last, _Dest, _Al);
		return result;
	}

	internal static unsafe void ReleaseGraphLabel(TGraphLabel* _Ptr)
	{
	}

	internal static unsafe void ReleaseLabelsInfo(TLabelsInfo* _Ptr)
	{
	}

	internal static unsafe void ReleaseExtremum(TExtremum* _Ptr)
	{
	}

	/// <summary>
	/// The destination capacity _S1max is in bytes. The CRT result code is passed to CheckCrtError.
	/// </summary>
	internal static unsafe void CopyMemoryChecked(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		CheckCrtError(memmove_s(_S1, _S1max, _S2, _N));
	}

	/// <summary>
	/// Advances by exactly one 16-bit unit.
	/// </summary>
	internal static unsafe char* NextChar(char* psz)
	{
		return psz + 1;
	}

	internal static int IsWhitespaceChar([MarshalAs(UnmanagedType.U2)] char ch)
	{
		int result = iswspace(ch);
		return result;
	}

	internal static unsafe HICON__* LoadCursorByName(HINSTANCE__* hInstance, char* lpCursorName)
	{
		HICON__* result = LoadCursorW(hInstance, lpCursorName);
		return result;
	}

	internal static unsafe int GetWindowClassInfo(HINSTANCE__* hinst, char* lpszClass, tagWNDCLASSEXW* lpwcx)
	{
		int result = GetClassInfoExW(hinst, lpszClass, lpwcx);
		return result;
	}

	internal static unsafe void* ToVoidPointer(uint __unnamed000, ushort* p)
	{
		void* result = (void*)p;
		return result;
	}

	internal static unsafe void ReleaseRawBuffer(void* buffer, ushort* value)
	{
	}

	internal static unsafe WideCharArray.Wrapper* AssignWideChar(WideCharArray.Wrapper* self, ushort* _t)
	{
		*(ushort*)self = *_t;
		return self;
	}

	/// <summary>
	/// The array keeps its data pointer at 0, its count at 4 and its capacity at 8. It grows only
	/// when count equals capacity.
	/// </summary>
	internal static unsafe int AppendWideChar(WideCharArray* self, ushort* t)
	{
		if (*(int*)((IntPtr)self + 4) == *(int*)((IntPtr)self + 8))
		{
			int outside;
			// If t points inside the current buffer, reallocating would invalidate it, so that
			// case raises an HRESULT instead of growing.
			if (!((uint)t < (uint)*(int*)self) && !((uint)t >= (uint)(*(int*)self + *(int*)((IntPtr)self + 8) * 2)))
			{
				outside = 0;
			}
			else
			{
				outside = 1;
			}
			int canGrow = outside;
			if (canGrow == 0)
			{
				ThrowHResult(-2147467259);
			}
			int newCapacity;
			// An empty array starts with capacity 1, and otherwise capacity doubles. Example:
			// count 4 and capacity 4 grow to 8.
			if (*(int*)((IntPtr)self + 8) == 0)
			{
				newCapacity = 1;
			}
			else
			{
				newCapacity = *(int*)((IntPtr)self + 4) * 2;
			}
			int allocSize = newCapacity;
			// Caps the element count so that count × 2 bytes still fits in 31 bits. An oversized
			// request returns 0 and leaves the array unchanged.
			if (allocSize < 0 || (uint)allocSize > 1073741823u)
			{
				return 0;
			}
			// If _recalloc fails, 0 is returned before the stored pointer or capacity change, so
			// the old buffer is kept.
			ushort* ptr = (ushort*)_recalloc((void*)*(int*)self, (uint)allocSize, 2u);
			if (ptr == null)
			{
				return 0;
			}
			*(int*)((IntPtr)self + 8) = allocSize;
			*(int*)self = (int)ptr;
		}
		// Stores the value at index count, then increments count. The return value of 1 means the
		// append succeeded.
		SetElementAt(self, *(int*)((IntPtr)self + 4), t);
		*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)self + 4) + 1;
		return 1;
	}

	internal static unsafe ushort RegisterWindowClass(_ATL_WIN_MODULE70* pWinModule, tagWNDCLASSEXW* lpwcx)
	{
		ushort result = RegisterClassExInModule(pWinModule, lpwcx);
		return result;
	}

	internal static unsafe char* NullCharPointer()
	{
		return null;
	}

	internal static double AbsoluteValue(double _X)
	{
		double result = fabs(_X);
		return result;
	}

	internal static unsafe int CompareWideStrings(char* pszA, char* pszB)
	{
		int result = wcscmp(pszA, pszB);
		return result;
	}

	/// <summary>
	/// Returns 1 for any non-null pointer. nMaxLength is not consulted.
	/// </summary>
	internal static unsafe int IsNonNullString(char* psz, uint nMaxLength)
	{
		int valid;
		if (psz != null)
		{
			valid = 1;
		}
		else
		{
			valid = 0;
		}
		int result = valid;
		return result;
	}

	internal static unsafe void NoOpWindowHandle(CtrlBase* self, HWND__* hWnd)
	{
	}

	internal static unsafe void RaiseSehException(uint dwExceptionCode, uint dwExceptionFlags)
	{
		// Raises the structured exception with no arguments.
		RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
	}

	internal static unsafe void InitializeWndData(CAtlWinModule* self, _AtlCreateWndData* pData, void* pObject)
	{
		AddCreateWndData((_ATL_WIN_MODULE70*)self, pData, pObject);
	}

	internal static unsafe int ConvertScreenToClient(CWindow* self, tagPOINT* lpPoint)
	{
		// The window handle is read from the first 4 bytes of the CWindow. All the CWindow
		// wrappers below use this same slot.
		int result = ScreenToClient((HWND__*)*(int*)self, lpPoint);
		return result;
	}

	internal static unsafe int ConvertClientToScreen(CWindow* self, tagPOINT* lpPoint)
	{
		int result = ClientToScreen((HWND__*)*(int*)self, lpPoint);
		return result;
	}

	internal static unsafe void SendMessageRaw(WindowWrapper* self, tagMSG* lpMsg)
	{
		// Sends a fixed message id, with the message structure's address truncated to an int as
		// lParam.
		SendMessage((HWND__*)*(int*)self, 1031u, 0u, (int)lpMsg);
	}

	internal static unsafe _U_STRINGorID* SetStringOrId(_U_STRINGorID* self, char* lpString)
	{
		*(int*)self = (int)lpString;
		return self;
	}

	internal static unsafe HINSTANCE__* GetModuleHandle(CAtlBaseModule* self)
	{
		// The module handle sits at offset 8, and the resource instance read by
		// GetResourceInstance sits at offset 4.
		HINSTANCE__* result = (HINSTANCE__*)*(int*)((IntPtr)self + 8);
		return result;
	}

	internal unsafe static WTL.CToolInfo* InitToolInfo(WTL.CToolInfo* self, uint nFlags, HWND__* hWnd, uint nIDTool, tagRECT* lpRect, char* lpstrText, int lUserParam)
	{
		InitToolInfoFields(self, nFlags, hWnd, nIDTool, lpRect, lpstrText, lUserParam);
		return self;
	}

	internal static unsafe int GetToolInfoHandle(WTL.CToolInfo* self)
	{
		// Returns the structure's own address as an int.
		int result = (int)self;
		return result;
	}

	internal static unsafe _U_MENUorID* SetMenuOrId(_U_MENUorID* self, uint nID)
	{
		*(int*)self = (int)nID;
		return self;
	}

	internal unsafe static HINSTANCE__* GetResourceInstance(CAtlBaseModule* self)
	{
		HINSTANCE__* result = (HINSTANCE__*)*(int*)((IntPtr)self + 4);
		return result;
	}

	internal unsafe static _U_MENUorID* SetMenuOrId(_U_MENUorID* self, HMENU__* hMenu)
	{
		*(int*)self = (int)hMenu;
		return self;
	}

	internal static unsafe _U_RECT* SetRectOrPointer(_U_RECT* self, tagRECT* lpRect)
	{
		*(int*)self = (int)lpRect;
		return self;
	}

	internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
	{
		int result = SendMessageW(hWnd, Msg, wParam, lParam);
		return result;
	}

	internal unsafe static void SetWindowActive(WindowWrapper* self, int bActivate)
	{
		// Sends a fixed message id, with bActivate as wParam and lParam 0.
		SendMessage((HWND__*)*(int*)self, 1025u, (uint)bActivate, 0);
	}

	internal unsafe static int RedrawWindowRegion(CWindow* self, tagRECT* lpRectUpdate, HRGN__* hRgnUpdate, uint flags)
	{
		int result = RedrawWindow((HWND__*)*(int*)self, lpRectUpdate, hRgnUpdate, flags);
		return result;
	}

	internal static unsafe int ReleaseWindowDC(CWindow* self, DeviceContext* hDC)
	{
		int result = ReleaseDC((HWND__*)*(int*)self, hDC);
		return result;
	}

	internal unsafe static DeviceContext* GetWindowDC(CWindow* self)
	{
		DeviceContext* result = GetDC((HWND__*)*(int*)self);
		return result;
	}

	internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		int equal;
		if (memcmp(rguid1, rguid2, 16u) == 0)
		{
			equal = 1;
		}
		else
		{
			equal = 0;
		}
		int result = equal;
		return result;
	}

	internal static unsafe WindowWrapper* AttachWindowHandle(WindowWrapper* self, HWND__* hWnd)
	{
		SetWindowHandle((CWindow*)self, hWnd);
		return self;
	}

	internal static unsafe int UpdateWindowContent(CWindow* self)
	{
		int result = UpdateWindow((HWND__*)*(int*)self);
		return result;
	}

	internal static unsafe int GetClientRectangle(CWindow* self, tagRECT* lpRect)
	{
		int result = GetClientRect((HWND__*)*(int*)self, lpRect);
		return result;
	}

	/// <summary>
	/// The stored handle is cleared only when DestroyWindow succeeds, so after a failure the object
	/// still refers to the window.
	/// </summary>
	internal static unsafe int DestroyWindowHandle(CWindow* self)
	{
		int result;
		if (DestroyWindow((HWND__*)*(int*)self) == 0)
		{
			result = 0;
		}
		else
		{
			*(int*)self = 0;
			result = 1;
		}
		return result;
	}

	internal static unsafe HWND__* SetWindowFocus(CWindow* self)
	{
		HWND__* result = SetFocus((HWND__*)*(int*)self);
		return result;
	}

	internal static unsafe void EndWindowPaint(CWindow* self, tagPAINTSTRUCT* lpPaint)
	{
		EndPaint((HWND__*)*(int*)self, lpPaint);
	}

	internal static unsafe DeviceContext* BeginWindowPaint(CWindow* self, tagPAINTSTRUCT* lpPaint)
	{
		DeviceContext* result = BeginPaint((HWND__*)*(int*)self, lpPaint);
		return result;
	}

	internal static unsafe int InvalidateWindowRect(CWindow* self, int bErase)
	{
		// A null rectangle makes InvalidateRect cover the whole client area.
		int result = InvalidateRect((HWND__*)*(int*)self, null, bErase);
		return result;
	}

	internal static unsafe int IsWindowShown(CWindow* self)
	{
		int result = IsWindowVisible((HWND__*)*(int*)self);
		return result;
	}

	internal static unsafe int GetWideCharLength(sbyte* pszSrc)
	{
		// A source length of −1 makes MultiByteToWideChar count the terminator, so 1 is
		// subtracted. Example: "abc" gives 4 − 1 = 3. A failed call gives 0 − 1 = −1.
		int result = MultiByteToWideChar(GetUtf8CodePage(), 0u, pszSrc, checked((int)(-1)), null, 0) - 1;
		return result;
	}

	/// <summary>
	/// This value is used as the code page for both the length query and the conversion.
	/// </summary>
	internal static uint GetUtf8CodePage()
	{
		return 3u;
	}

	internal static unsafe void ConvertToWideChars(char* pszDest, int nDestLength, sbyte* pszSrc, int nSrcLength)
	{
		MultiByteToWideChar(GetUtf8CodePage(), 0u, pszSrc, nSrcLength, pszDest, nDestLength);
	}

	/// <summary>
	/// A null source, an empty source or a failed length query gives a length of 0 or less, and the
	/// string is emptied. Otherwise the text is converted into a buffer sized for destLength
	/// characters.
	/// </summary>
	internal unsafe static NativeCopyHelper* AssignFromAnsi(NativeCopyHelper* self, sbyte* pszSrc)
	{
		int length;
		if (pszSrc != null)
		{
			length = GetWideCharLength(pszSrc);
		}
		else
		{
			length = 0;
		}
		int destLength = length;
		if (destLength > 0)
		{
			char* destData = GetBuffer((AtlFontRef*)self, destLength);
			ConvertToWideChars(destData, destLength, pszSrc, checked((int)(-1)));
			ReleaseBufferSetLength((AtlFontRef*)self, destLength);
		}
		else
		{
			EmptyString((AtlFontRef*)self);
		}
		return self;
	}

	internal static unsafe void ReleaseWndProcThunk(CtrlBase* self)
	{
		// The dynamic thunk lives 8 bytes into the holder, and within it the stdcall thunk pointer
		// sits at offset 12.
		ReleaseDynamicThunk((ThunkHolder*)self);
	}

	internal static unsafe void ReleaseDynamicThunk(ThunkHolder* self)
	{
		FreeWndProcThunk((CWndProcThunk*)((IntPtr)self + 8));
	}

	internal static unsafe CtrlBase* ResetThunkState(CtrlBase* self)
	{
		InitThunkHolder((ThunkHolder*)self);
		return self;
	}

	internal static unsafe ATL.CWindow* SetWindowHandle(ATL.CWindow* self, HWND__* hWnd)
	{
		*(int*)self = (int)hWnd;
		return self;
	}

	internal static unsafe ATL.CMessageMap* GetMessageMap(ATL.CMessageMap* self)
	{
		return self;
	}

	internal static unsafe ATL.CDynamicStdCallThunk* ClearThunkPointer(ATL.CDynamicStdCallThunk* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Clears only the thunk pointer at offset 12 and frees nothing.
	/// </summary>
	internal static unsafe ATL.CWndProcThunk* ClearWndProcThunk(ATL.CWndProcThunk* self)
	{
		ClearThunkPointer((ATL.CDynamicStdCallThunk*)((IntPtr)self + 12));
		return self;
	}

	internal static unsafe void FreeThunkMemory(void* pThunk)
	{
		FreeStdCallThunk(pThunk);
	}

	internal static unsafe void FreeDynamicThunk(ATL.CDynamicStdCallThunk* self)
	{
		// A null pointer means no thunk memory was ever allocated, so there is nothing to free.
		if (*(int*)self != 0)
		{
			FreeThunkMemory((void*)*(int*)self);
		}
	}

	internal unsafe static void FreeWndProcThunk(CWndProcThunk* self)
	{
		FreeDynamicThunk((ATL.CDynamicStdCallThunk*)((IntPtr)self + 12));
	}

	/// <summary>
	/// Stores the critical-section pointer at offset 0 and clears the held flag at offset 4. When
	/// bInitialLock is true it acquires at once, and a negative result is raised through
	/// ThrowHResult.
	/// </summary>
	internal unsafe static ATL.CriticalSectionLock* InitializeLock(CriticalSectionLock* self, CComCriticalSection* cs, [MarshalAs(UnmanagedType.U1)] bool bInitialLock)
	{
		*(int*)self = (int)cs;
		*(sbyte*)((IntPtr)self + 4) = 0;
		int hr;
		if (bInitialLock)
		{
			hr = AcquireLock(self);
			if (hr < 0)
			{
				ThrowHResult(hr);
			}
		}
		return self;
	}

	internal static unsafe int LeaveLock(CComCriticalSection* self)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)self);
		int result = 0;
		return result;
	}

	internal static unsafe void ReleaseLock(ATL.CriticalSectionLock* self)
	{
		// Leaves the section and clears the held flag, so a later ReleaseLockIfHeld does nothing.
		LeaveLock((CComCriticalSection*)*(int*)self);
		*(sbyte*)((IntPtr)self + 4) = 0;
	}

	internal static unsafe void ReleaseLockIfHeld(ATL.CriticalSectionLock* self)
	{
		// Releases only when the flag is set, which prevents leaving a section this object never
		// entered.
		if (*(byte*)((IntPtr)self + 4) != 0)
		{
			ReleaseLock(self);
		}
	}

	internal static unsafe int EnterLock(CComCriticalSection* self)
	{
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)self);
		int result = 0;
		return result;
	}

	internal static unsafe int AcquireLock(CriticalSectionLock* self)
	{
		// The held flag is set only for a non-negative result. EnterLock as shown always returns
		// 0.
		int hr = EnterLock((CComCriticalSection*)*(int*)self);
		int result;
		if (hr < 0)
		{
			result = hr;
		}
		else
		{
			*(sbyte*)((IntPtr)self + 4) = 1;
			result = 0;
		}
		return result;
	}

	internal static unsafe void* GetModuleThunkHeap(ATL.CAtlWinModule* self)
	{
		void* result = GetWinModuleThunkHeap((ATL._ATL_WIN_MODULE70*)self);
		return result;
	}

	internal static unsafe void* AllocateThunkMemory(uint size)
	{
		// The size argument is ignored, and the allocation comes from AllocStdCallThunk.
		void* result = AllocStdCallThunk();
		return result;
	}

	/// <summary>
	/// Fills a 13-byte block: a fixed 4-byte value, pThis at offset 4, a fixed byte at offset 8 and
	/// a 32-bit displacement at offset 9. The displacement is proc minus the block's end address.
	/// Example: self 0x1000 and proc 0x5000 give 0x5000 − 0x100D = 0x3FF3.
	/// </summary>
	internal static unsafe int WriteStdCallThunk(_stdcallthunk* self, uint proc, void* pThis)
	{
		*(int*)self = 69485767;
		*(int*)((IntPtr)self + 4) = (int)pThis;
		*(sbyte*)((IntPtr)self + 8) = unchecked((sbyte)233);
		*(int*)((IntPtr)self + 9) = (int)((int)(proc - ((ulong)self + 13uL)));
		// The instruction cache is flushed for the 13 written bytes, so execution sees the new
		// contents rather than stale ones.
		FlushInstructionCache(GetCurrentProcess(), self, 13u);
		return 1;
	}

	internal unsafe static int EnsureStdCallThunk(CDynamicStdCallThunk* self, uint proc, void* pThis)
	{
		// Memory is allocated only on the first call and reused afterwards. Each call rewrites the
		// block with the new proc and pThis. An allocation failure returns 0 and leaves nothing
		// written.
		if (*(int*)self == 0)
		{
			*(int*)self = (int)AllocateThunkMemory(13u);
			if (*(int*)self == 0)
			{
				return 0;
			}
		}
		int result = WriteStdCallThunk((_stdcallthunk*)*(int*)self, proc, pThis);
		return result;
	}

	/// <summary>
	/// Writes hWnd, message, wParam and lParam to offsets 0 to 12, zeros to 16 to 24, a fixed value
	/// to 28 and bHandledIn to 32.
	/// </summary>
	internal static unsafe ATL._ATL_MSG* InitializeMessage(_ATL_MSG* self, HWND__* hWnd, uint uMsg, uint wParamIn, int lParamIn, int bHandledIn)
	{
		*(int*)((IntPtr)self + 28) = 36;
		*(int*)((IntPtr)self + 32) = bHandledIn;
		*(int*)self = (int)hWnd;
		*(int*)((IntPtr)self + 4) = (int)uMsg;
		*(int*)((IntPtr)self + 8) = (int)wParamIn;
		*(int*)((IntPtr)self + 12) = lParamIn;
		*(int*)((IntPtr)self + 16) = 0;
		*(int*)((IntPtr)self + 24) = 0;
		*(int*)((IntPtr)self + 20) = 0;
		return self;
	}

	internal static unsafe int GetWindowLongPtrW(HWND__* hWnd, int nIndex)
	{
		// Uses the 32-bit GetWindowLongW under the pointer-sized name, which matches the 32-bit
		// pointers stored throughout.
		int result = GetWindowLongW(hWnd, nIndex);
		return result;
	}

	internal unsafe static void* GetThunkAddress(_stdcallthunk* self)
	{
		void* result = self;
		return result;
	}

	internal unsafe static void* GetDynamicThunkAddress(CDynamicStdCallThunk* self)
	{
		// The thunk block's own address is its callable entry point.
		void* result = GetThunkAddress((_stdcallthunk*)*(int*)self);
		return result;
	}

	internal static unsafe int SetWindowLongPtrW(HWND__* hWnd, int nIndex, int dwNewLong)
	{
		int result = SetWindowLongW(hWnd, nIndex, dwNewLong);
		return result;
	}

	internal static unsafe WTL.CFileDialog* GetFileDialog(CUIOptions* self)
	{
		// This and the following accessors return sub-objects at fixed offsets of the options
		// object, without checks.
		WTL.CFileDialog* result = (WTL.CFileDialog*)((IntPtr)self + 256);
		return result;
	}

	internal static unsafe CPrintParamsDlg* GetPrintParamsDlg(CUIOptions* self)
	{
		CPrintParamsDlg* result = (CPrintParamsDlg*)((IntPtr)self + 1416);
		return result;
	}

	internal static unsafe TOutParams* GetOutParams(CUIOptions* self)
	{
		TOutParams* result = (TOutParams*)((IntPtr)self + 1712);
		return result;
	}

	internal static unsafe void SetDeviceAttrType(CUIOptions* self, DEVICE_ATTR_TYPE value)
	{
		*(int*)((IntPtr)self + 8) = (int)value;
	}

	internal static unsafe void DrawMemoryPict(CMemoryPict* self, DeviceContext* hTargetDC, WTL.CRect* rcDraw)
	{
		// Copies from the memory DC held at offset 4, starting at its origin (0,0), onto the
		// target at the rectangle's left/top with the rectangle's width and height, using a fixed
		// raster operation.
		BitBlt(hTargetDC, *(int*)rcDraw, *(int*)((IntPtr)rcDraw + 4), GetRectWidth(rcDraw), GetRectHeight(rcDraw), (DeviceContext*)*(int*)((IntPtr)self + 4), 0, 0, 13369376u);
	}

	internal static unsafe double GetCursorValue(CCursor* self)
	{
		double result = *(double*)((IntPtr)self + 16);
		return result;
	}

	internal static unsafe int GetCursorIntField(CCursor* self)
	{
		int result = *(int*)((IntPtr)self + 60);
		return result;
	}

	/// <summary>
	/// Besides the value at offset 16, sets the byte at offset 24 to 1. GetCursorValue reads the
	/// value without looking at that byte.
	/// </summary>
	internal static unsafe void SetCursorValue(CCursor* self, double rArg)
	{
		*(double*)((IntPtr)self + 16) = rArg;
		*(sbyte*)((IntPtr)self + 24) = 1;
	}

	internal static unsafe DRAG_CURSOR_TYPE GetDragCursorType(CCursor* self)
	{
		var result = (DRAG_CURSOR_TYPE)(*(int*)((IntPtr)self + 216));
		return result;
	}

	internal static unsafe TTndVO_LayoutAttr* GetLayoutAttr(TndVO_UserAttr* self)
	{
		TTndVO_LayoutAttr* result = (TTndVO_LayoutAttr*)((IntPtr)self + 16);
		return result;
	}

	internal static unsafe TTndVO_DataAttr* GetDataAttr(TndVO_UserAttr* self)
	{
		TTndVO_DataAttr* result = (TTndVO_DataAttr*)((IntPtr)self + 88);
		return result;
	}

	internal static unsafe TndVO_UserAttr* GetTndUserAttr(CTndVO_UIOptions* self)
	{
		TndVO_UserAttr* result = (TndVO_UserAttr*)((IntPtr)self + 1912);
		return result;
	}

	internal static unsafe void SetUIController(CTndVO_UIOptions* self, IUIController* pUIController)
	{
		*(int*)((IntPtr)self + 1904) = (int)pUIController;
	}

	internal static unsafe void SetFlagField(CTndVO_UIOptions* self, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		*(bool*)((IntPtr)self + 6076) = value;
	}

	internal static unsafe TTndVO_GuiOptions* GetGuiOptions(CTndVO_UIOptions* self)
	{
		TTndVO_GuiOptions* result = (TTndVO_GuiOptions*)((IntPtr)self + 6104);
		return result;
	}

	internal static void UpdateDlgScale()
	{
		// Example: a DialogUnitSize of 24 gives a DialogScale of 2.0.
		DialogScale = DialogUnitSize / 12.0;
	}

	internal static unsafe void InitSecLineAxeX(CTndVO_SecLineAxeX* self)
	{
		// The base part is initialized before the Axe member embedded at offset 156.
		InitSecLineAxeXBase(self);
		InitAxe((Axe*)((IntPtr)self + 156));
	}

	internal static unsafe CAxeScale* GetAxeScale(CTndVO_Panels* self)
	{
		CAxeScale* result = GetAxeScalePointer((ATL.AxeScaleHolder*)((IntPtr)self + 488));
		return result;
	}

	internal static unsafe CAxeX* GetAxeX(CTndVO_Panels* self)
	{
		CAxeX* result = GetAxeXPointer((ATL.AxeXHolder*)((IntPtr)self + 492));
		return result;
	}

	internal static unsafe CUIOptions* GetUIOptions2(CTndVO_Panels* self)
	{
		CUIOptions* result = (CUIOptions*)*(int*)((IntPtr)self + 4);
		return result;
	}

	internal static unsafe int GetScaleAxesUndoRedoCount(CScaleAxesUndoRedoOp* self)
	{
		int result = (int)GetUndoRedoListSize((UndoRedoList*)((IntPtr)self + 8));
		return result;
	}

	/// <summary>
	/// The four native panel pointers are stored raw at offsets 12 to 24. The managed Panel and
	/// ListBoxExt objects go through AssignPanel and AssignListBox into their handle slots at 28 to
	/// 40.
	/// </summary>
	internal static unsafe void SetPanels(CTndVO_Panels* self, ITndVO_Panel* pTrendsPanel, ITndVO_Panel* pTrendsHistPanel, ITndVO_Panel* pParamsPanel, ITndVO_Panel* pParamsHistPanel, System.Windows.Forms.Panel pPanelTrendsList, System.Windows.Forms.Panel pPanelParamsList, ListBoxExt pTrendsListBox, ListBoxExt pParamsListBox)
	{
		*(int*)((IntPtr)self + 12) = (int)pTrendsPanel;
		*(int*)((IntPtr)self + 16) = (int)pTrendsHistPanel;
		*(int*)((IntPtr)self + 20) = (int)pParamsPanel;
		*(int*)((IntPtr)self + 24) = (int)pParamsHistPanel;
		AssignPanel((PanelHandle*)((IntPtr)self + 28), pPanelTrendsList);
		AssignPanel((PanelHandle*)((IntPtr)self + 32), pPanelParamsList);
		AssignListBox((ListBoxHandle*)((IntPtr)self + 36), pTrendsListBox);
		AssignListBox((ListBoxHandle*)((IntPtr)self + 40), pParamsListBox);
	}

	internal static unsafe void AdjustRangeEnd(CTndVO_Panels* self, double* rBegin, double* rEnd)
	{
		GetVisibleRange(self, rBegin, rEnd);
		*rEnd = *rEnd - *(double*)((IntPtr)self + 504) / 2.0;
	}

	internal static unsafe void RefreshPreview(CTndVO_Panels* self)
	{
		ResetMemoryPicts(self);
		RefreshPreviewDialog((CPreviewDlg*)((IntPtr)self + 212));
	}

	/// <summary>
	/// Resets the cached pictures before printing. If the preview dialog's window (handle at offset
	/// 216) is not valid, it first builds off-screen panels and afterwards clears the vector at
	/// offset 184.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PrintPanels(CTndVO_Panels* self, [MarshalAs(UnmanagedType.U1)] bool fPrintDlg, [MarshalAs(UnmanagedType.U1)] bool fPrintParams)
	{
		ResetMemoryPicts(self);
		if (IsWindowValid((CWindow*)((IntPtr)self + 212 + 4)) == 0)
		{
			PrepareOffscreenPanels(self);
		}
		bool result = PrintFromController((IUIController*)self, fPrintDlg, fPrintParams);
		// When the flag byte at offset 180 is set, it is cleared before the layout is
		// recalculated, and the pictures are reset again so they match the new layout.
		if (*(byte*)((IntPtr)self + 180) != 0)
		{
			*(sbyte*)((IntPtr)self + 180) = 0;
			RecalculateLayout(self, true);
			ResetMemoryPicts(self);
		}
		if (IsWindowValid((CWindow*)((IntPtr)self + 212 + 4)) == 0)
		{
			ClearNativeVector((NativeVector*)((IntPtr)self + 184));
		}
		return result;
	}

	/// <summary>
	/// The six CMemoryPict objects lie 16 bytes apart, from offset 84 to offset 164.
	/// </summary>
	internal static unsafe void ResetMemoryPicts(CTndVO_Panels* self)
	{
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 84));
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 100));
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 116));
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 132));
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 148));
		ResetMemoryPict((CMemoryPict*)((IntPtr)self + 164));
	}

	/// <summary>
	/// Assigns the wide string into this object and returns the same pointer, so calls can be
	/// chained.
	/// </summary>
	internal static unsafe NativeCopyHelper* CopyStringTo(NativeCopyHelper* self, char* pszSrc)
	{
		AssignWideString((AtlFontRef*)self, pszSrc);
		return self;
	}
}
