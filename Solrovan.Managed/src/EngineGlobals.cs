/*
 * Static helpers that work on raw pointers to native-layout structures: character and byte
 * copying, error codes and categories, Win32 heap and critical sections, COM strings, variants and
 * interface pointers, handle and registry-key ownership, window-class teardown, event-address
 * comparison, the broadcast manager, and GC handles for delegates. Most take the target as a first
 * `self` pointer and return it so calls can be chained, and the `Destroy*` helpers walk down a
 * chain of base destructors. Some need a set order: the window-module critical section is set up
 * before `UnregisterWindowClasses` tears it down, and a GC handle must be allocated before it is
 * read or freed. The broadcast helpers resolve a managed `IBroadcastDataManager` through the
 * plugin manager on every call and hold no cached reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;

internal partial class EngineGlobals {
    /// <summary>
    /// Passes both arguments straight to `_hypot` and returns its result unchanged.
    /// </summary>
    internal static double hypot(double x, double y) {
        double result = _hypot(x, y);
        return result;
    }
    [SpecialName]
    internal static unsafe StandardCollections.exception_ptr* CopyExceptionPtr(StandardCollections.exception_ptr* self, StandardCollections.exception_ptr* _Rhs) {
        // Copies through `__ExceptionPtrCopy` and returns the destination so assignments can be
        // chained.
        __ExceptionPtrCopy(self, _Rhs);
        return self;
    }
    internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N) {
        // `_N` counts UTF-16 chars while `memcpy` counts bytes, so the length is doubled: 5 chars
        // copy 10 bytes.
        char* result = (char*)memcpy(_S1, _S2, _N * 2U);
        return result;
    }
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N) {
        // Same doubling as `wmemcpy`, but `memmove` allows the source and destination ranges to
        // overlap.
        char* result = (char*)memmove(_S1, _S2, _N * 2U);
        return result;
    }
    internal static unsafe void* PlacementNew(uint size, void* _Where) {
        // Ignores `size` and hands back the caller's storage, so no memory is allocated here.
        void* result = _Where;
        return result;
    }
    /// <summary>
    /// Matching release for `PlacementNew`; it does nothing, because that storage belongs to the
    /// caller.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place) {
    }
    internal static unsafe char* CopyWideChars(char* _First1, char* _First2, uint _Count) {
        // A zero count skips `wmemcpy` and returns the destination as it is, so no pointer is read
        // or written.
        char* _Result;
        if (_Count == 0)
            _Result = _First1;
        else
            _Result = wmemcpy(_First1, _First2, _Count);
        char* returnValue = _Result;
        return returnValue;
    }
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, uint _Count) {
        // A zero count returns the destination untouched; otherwise `wmemmove` handles ranges that
        // overlap.
        char* _Result;
        if (_Count == 0)
            _Result = _First1;
        else
            _Result = wmemmove(_First1, _First2, _Count);
        char* returnValue = _Result;
        return returnValue;
    }
    internal static unsafe void CopyWideChar(char* _Left, char* _Right) {
        *_Left = *_Right;
    }
    internal static unsafe uint GetCStringLength(sbyte* _First) {
        uint _Result;
        // An empty string gives 0 without calling `strlen`; otherwise the length is the byte count
        // up to the terminator.
        if (*_First == '\0')
            _Result = 0;
        else
            _Result = (uint)strlen(_First);
        uint returnValue = _Result;
        return returnValue;
    }
    internal static unsafe sbyte* CopyBytes(sbyte* _First1, sbyte* _First2, uint _Count) {
        // A zero count returns the destination without calling `memcpy`; otherwise `_Count` is a
        // byte count.
        sbyte* _Result;
        if (_Count == 0)
            _Result = _First1;
        else
            _Result = (sbyte*)memcpy(_First1, _First2, _Count);
        sbyte* returnValue = _Result;
        return returnValue;
    }
    internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, uint _Count) {
        // Same zero-count shortcut as `CopyBytes`, but with `memmove`, so source and destination
        // may overlap.
        sbyte* _Result;
        if (_Count == 0)
            _Result = _First1;
        else
            _Result = (sbyte*)memmove(_First1, _First2, _Count);
        sbyte* returnValue = _Result;
        return returnValue;
    }
    internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right) {
        *_Left = *_Right;
    }
    /// <summary>
    /// Does nothing, so the base iterator keeps whatever state it already has.
    /// </summary>
    internal static unsafe void InitIteratorBase(StandardCollections._Iterator_base0* self, void* pointer) {
    }
    [SpecialName]
    internal static unsafe StandardCollections._Iterator_base12* CopyIterator(StandardCollections._Iterator_base12* self, StandardCollections._Iterator_base12* _Right) {
        // Both links are cleared first, so `AssignIterator` starts from an unbound iterator and
        // never treats leftover memory as a live proxy or chain link.
        self->_Myproxy = null;
        self->_Mynextiter = null;
        AssignIterator(self, _Right);
        return self;
    }
    internal static unsafe void BindIteratorToContainer(StandardCollections._Iterator_base12* _Left, StandardCollections._Container_base12* _Parent) {
        // A null parent leaves `_Myproxy` as it was instead of clearing it.
        if (_Parent == null)
            return;
        // The iterator takes the container's proxy pointer, so both refer to the same proxy
        // object.
        StandardCollections._Container_proxy* _MaybeProxy = (*_Parent)._Myproxy;
        _Left->_Myproxy = _MaybeProxy;
    }
    [SpecialName]
    internal static unsafe StandardCollections.ErrorCodeHolder* CopyEc(StandardCollections.ErrorCodeHolder* self, StandardCollections.ErrorCodeHolder* other) {
        return self;
    }
    internal static unsafe void DestroyRuntimeError(StandardCollections.runtime_error* _Context) {
        // Runtime-error destruction goes straight to the base exception destructor.
        DestroyException((StandardCollections.exception*)_Context);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreSameCategory(StandardCollections.error_category* _Context, StandardCollections.error_category* _Right) {
        // Categories are compared by address, not content: two distinct category objects never
        // match, even if they describe the same codes.
        bool result = _Context == _Right;
        return result;
    }
    internal static unsafe int GetErrorCodeValue(StandardCollections.error_code* _Context) {
        int result = (*_Context)._Myval;
        return result;
    }
    internal static unsafe StandardCollections.error_category* GetErrorCodeCategory(StandardCollections.error_code* _Context) {
        StandardCollections.error_category* result = (*_Context)._Mycat;
        return result;
    }
    internal static unsafe StandardCollections.error_condition* SetErrorCondition(StandardCollections.error_condition* _Context, int _Val, StandardCollections.error_category* _Cat) {
        (*_Context)._Myval = _Val;
        (*_Context)._Mycat = _Cat;
        return _Context;
    }
    internal static unsafe int GetErrorConditionValue(StandardCollections.error_condition* _Context) {
        int result = (*_Context)._Myval;
        return result;
    }
    internal static unsafe StandardCollections.error_category* GetErrorConditionCategory(StandardCollections.error_condition* _Context) {
        StandardCollections.error_category* result = (*_Context)._Mycat;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreEqualErrorConditions(StandardCollections.error_condition* _Context, StandardCollections.error_condition* _Right) {
        // The category test runs first and `&&` short-circuits, so values are compared only within
        // the same category; conditions with value 5 in two different categories are unequal.
        bool result = AreSameCategory(GetErrorConditionCategory(_Context), GetErrorConditionCategory(_Right)) && (GetErrorConditionValue(_Context) == GetErrorConditionValue(_Right));
        return result;
    }
    internal static unsafe StandardCollections.error_condition* MakeErrorCondition(StandardCollections.error_category* _Context, StandardCollections.error_condition* _Succ, int _Errval) {
        // Writes the value and this category into the caller's `_Succ` and returns that same
        // pointer; nothing is allocated.
        SetErrorCondition(_Succ, _Errval, _Context);
        StandardCollections.error_condition* result = _Succ;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ErrorCodeMatches(StandardCollections.error_category* _Context, StandardCollections.error_code* _Code, int _Errval) {
        // Matches only when the code's category is this exact category object and its value equals
        // `_Errval`.
        bool result = AreSameCategory(_Context, GetErrorCodeCategory(_Code)) && (GetErrorCodeValue(_Code) == _Errval);
        return result;
    }
    internal static unsafe void DestroySystemError(StandardCollections._System_error* _Context) {
        // Part of the destructor chain `DestroyIosFailure` → `DestroySystemErrorBase` →
        // `DestroySystemError` → `DestroyRuntimeError` → `DestroyException`.
        DestroyRuntimeError((StandardCollections.runtime_error*)_Context);
    }
    internal static unsafe void DestroySystemErrorBase(StandardCollections.system_error* _Context) {
        DestroySystemError((StandardCollections._System_error*)_Context);
    }
    internal static unsafe void DestroyGenericCategory(StandardCollections._Generic_error_category* _Context) {
        // Iostream and system categories both end up here, and this passes on to
        // `DestroyErrorCategory`.
        DestroyErrorCategory((StandardCollections.error_category*)_Context);
    }
    internal static unsafe void DestroyIostreamCategory(StandardCollections._Iostream_error_category* _Context) {
        DestroyGenericCategory((StandardCollections._Generic_error_category*)_Context);
    }
    internal static unsafe StandardCollections.error_condition* MakeSystemErrorCondition(StandardCollections._System_error_category* _Context, StandardCollections.error_condition* _Succ, int _Errval) {
        StandardCollections.error_condition* result;
        // The value is stored unchanged in both branches; only the category differs. A null result
        // from `MapSystemError` keeps the error in the system category, and a non-null result
        // moves it to the generic category.
        if (MapSystemError(_Errval) == null) {
            SetErrorCondition(_Succ, _Errval, GetSystemCategory());
            result = _Succ;
        }
        else {
            SetErrorCondition(_Succ, _Errval, GetGenericCategory());
            result = _Succ;
        }
        return result;
    }
    internal static unsafe void DestroySystemErrorCategory(StandardCollections._System_error_category* _Context) {
        DestroyGenericCategory((StandardCollections._Generic_error_category*)_Context);
    }
    internal static unsafe void DestroyIosFailure(StandardCollections.ios_base.failure* _Context) {
        DestroySystemErrorBase((StandardCollections.system_error*)_Context);
    }
    internal static unsafe Broadcasts.Broadcast* ClearBroadcast(Broadcasts.Broadcast* self) {
        // Zeroes both numeric fields and default-constructs the message string; unlike
        // `CopyBroadcast`, nothing is read from another broadcast.
        self->lngBroadcastItem = 0;
        self->lngOfflineOption = 0;
        ConstructNativeStreamStringRef(&self->szErrorMessage);
        return self;
    }
    internal static int HRESULT_FROM_WIN32(uint x) {
        // Values that are zero or negative as an int (including any with the top bit set) pass
        // through unchanged. Others keep their low 16 bits and gain 7<<16 and the top bit, so 5
        // becomes 0x80070005, a negative int.
        int result = (int)(((int)x <= 0 ? x : ((x) & 0x0000FFFF) | (7 << 16) | 0x80000000));
        return result;
    }
    internal static unsafe int MultiplyUInt32Checked(uint* piResult, uint iLeft, uint iRight) {
        int _Result;
        /* unsigned long long */ulong _Ulltmp = (ulong)iLeft * iRight;
        // Anything above `uint.MaxValue` is rejected and `*piResult` is left untouched:
        // 65536*65536 = 4294967296 fails, while 65535*65537 = 4294967295 fits and returns 0.
        if (_Ulltmp > 4294967295){
          _Result = HRESULT_FROM_WIN32(534U);
        }
        else {
          *piResult = (uint)_Ulltmp;
          _Result = 0;
        }
        return _Result;
    }
    /// <summary>
    /// Same logic as `MultiplyUInt32Checked`: 0 with the product stored on success, or the error
    /// code with the output untouched on overflow.
    /// </summary>
    internal static unsafe int MultiplyUInt32CheckedCopy(uint* piResult, uint iLeft, uint iRight) {
        int _Result;
        /* unsigned long long */ulong _Ulltmp = (ulong)iLeft * iRight;
        if (_Ulltmp > 4294967295){
          _Result = HRESULT_FROM_WIN32(534U);
        }
        else {
          *piResult = (uint)_Ulltmp;
          _Result = 0;
        }
        return _Result;
    }
    internal static unsafe void RaiseSehException(uint dwExceptionCode, uint dwExceptionFlags) {
        // Raises the exception with no argument array (count 0, null pointer).
        RaiseException(dwExceptionCode, dwExceptionFlags, 0U, null);
    }
    internal static void ThrowOnFailedHResult(int hr) {
        // Only this one HRESULT goes to `AfxThrowMemoryException`; every other value, including
        // success codes, goes to `AfxThrowOleException`.
        if (hr == -2147024882)
            AfxThrowMemoryException();
        else
            AfxThrowOleException(hr);
        return;
    }
    internal static unsafe NativeStrings.CComCriticalSection* InitCriticalSection(NativeStrings.CComCriticalSection* self) {
        // Zeroes the first 24 bytes of the object; the OS critical section itself is set up later
        // by `InitializeCriticalSectionChecked`.
        memset(self, 0, 24U);
        return self;
    }
    internal static unsafe void ReleaseCriticalSection(NativeStrings.CComCriticalSection* self) {
    }
    internal static unsafe int InitializeCriticalSectionChecked(NativeStrings.CComCriticalSection* self) {
        int _Result = 0;
        // Returns 0 on success; on failure it turns `GetLastError` into an HRESULT through
        // `HRESULT_FROM_WIN32`.
        if (InitializeCriticalSectionEx(&self->m_sec, 0U, 0U) == 0)
            _Result = HRESULT_FROM_WIN32(GetLastError());
        int returnValue = _Result;
        return returnValue;
    }
    internal static unsafe int DestroyCriticalSection(NativeStrings.CComCriticalSection* self) {
        // Always reports 0, because `DeleteCriticalSection` returns no status.
        DeleteCriticalSection(&self->m_sec);
        int result = 0;
        return result;
    }
    internal static unsafe HINSTANCE__* GetModuleInstance(NativeStrings.CAtlBaseModule* self) {
        HINSTANCE__* result = self->m_hInst;
        return result;
    }
    internal static unsafe void* HeapAllocateBytes(NativeStrings.CWin32Heap* self, uint nBytes) {
        // Allocates from this object's heap handle with no flags, so the memory is not zeroed.
        void* result = HeapAlloc(self->m_hHeap, 0U, nBytes);
        return result;
    }
    internal static unsafe void HeapFreeBlock(NativeStrings.CWin32Heap* self, void* p) {
        // A null pointer is skipped. The `HeapFree` result is stored but never checked, so a
        // failed free goes unreported.
        if (p != null) {
            int freed = HeapFree(self->m_hHeap, 0U, p);
        }
    }
    internal static unsafe uint HeapBlockSize(NativeStrings.CWin32Heap* self, void* p) {
        // Reports the size of a block that came from this same heap handle.
        uint result = HeapSize(self->m_hHeap, 0U, p);
        return result;
    }
    [SpecialName]
    internal static unsafe NativeStrings.ComPointer* AssignComPointerFromRaw(NativeStrings.ComPointer* self, NativeStrings.ComPointer* lp) {
        // Copies the raw pointer value out of `lp` and passes it to `AssignComPointerValue`.
        AssignComPointerValue(&self->_Val, *lp);
        return self;
    }
    [SpecialName]
    internal static unsafe NativeStrings.UnknownPointer* AssignUnknownPointer(NativeStrings.UnknownPointer* self, NativeStrings.UnknownPointer* lp) {
        AssignComInterface(&self->_Val, *lp);
        return self;
    }
    internal static unsafe void ReleaseComPointer(NativeStrings.ComInterfacePointer* self) {
        ReleaseComInterfaceValue(&self->_Val);
    }
    [SpecialName]
    internal static unsafe NativeStrings.ComBstr* CopyBstr(NativeStrings.ComBstr* self, NativeStrings.ComBstr* src) {
        // An empty source gives a null copy, and that is accepted.
        self->m_str = AllocBstrCopy(src);
       // Throws only when the source held a string but the copy came back null, using the same
       // value that `ThrowOnFailedHResult` routes to `AfxThrowMemoryException`.
       if (!IsBstrEmpty(src) && IsBstrEmpty(self))
        ThrowOnFailedHResult(-2147024882);
         NativeStrings.ComBstr* result = self;
        return result;
    }
    internal static unsafe char* AllocBstrCopy(NativeStrings.ComBstr* self) {
        char* _Result;
        // An empty source gives null. A non-null source is copied by its byte length, so the copy
        // has exactly the same bytes, including any embedded zeros.
        if (IsBstrEmpty(self))
            _Result = null;
        else if (self->m_str != null)
            _Result = SysAllocStringByteLen(self->m_str, SysStringByteLen(self->m_str));
        else
            _Result = SysAllocStringByteLen(null, 0U);
        return _Result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(NativeStrings.ComBstr* self) {
        // Empty means only that the pointer is null; a BSTR of zero length that is allocated
        // counts as non-empty.
        bool result = self->m_str == null;
        return result;
    }
    internal static unsafe void FreeBstr(NativeStrings.ComBstr* self) {
        SysFreeString(self->m_str);
    }
    [SpecialName]
    internal static unsafe NativeStrings.CComVariant* CopyVariant(NativeStrings.CComVariant* _First, NativeStrings.CComVariant* varSrc) {
        // Setting the type to 0 first makes the destination look empty before `VariantCopy` writes
        // into it, so no leftover memory is read as an owned value.
        _First->vt = 0;
        InitVariantFromRaw(_First, (tagVARIANT*)varSrc);
        return _First;
    }
    internal static unsafe int CopyVariantRaw(NativeStrings.CComVariant* self, tagVARIANT* pSrc) {
        // Treats the wrapper as a raw `tagVARIANT` and returns the HRESULT from `VariantCopy`.
        int result = VariantCopy((tagVARIANT*)self, pSrc);
        return result;
    }
    internal static unsafe void InitVariantFromRaw(NativeStrings.CComVariant* self, tagVARIANT* pSrc) {
        int hr = CopyVariantRaw(self, pSrc);
        // On failure the variant is marked with type 10 and the failing HRESULT is stored in
        // `scode` before the throw, so the object stays in a defined state.
        if (hr < 0) {
            self->vt = 10;
            self->scode = hr;
            ThrowOnFailedHResult(hr);
        }
    }
    internal static unsafe NativeStrings.CNilStringData* InitNilStringData(NativeStrings.CNilStringData* self) {
        // Clears the manager pointer and both lengths, sets the reference count to 2 and writes
        // two terminating zero chars.
        self->_pStringMgr = null;
        self->_Nil._nDataLength = 0;
        self->_Nil._nAllocLength = 0;
        self->_Nil._nRefs = 2;
        self->_Nil._achNil[0] = '\0';
        self->_Nil._achNil[1] = '\0';
        return self;
    }
    internal static unsafe void SetNilStringManager(NativeStrings.CNilStringData* self, NativeStrings.IAtlStringMgr* pMgr) {
        // Only stores the pointer; the nil data does not take ownership of the manager.
        self->_pStringMgr = pMgr;
    }
    [SpecialName]
    internal static unsafe NativeStrings.CFileTimeSpan* CopyFileTimeSpan(NativeStrings.CFileTimeSpan* self, NativeStrings.CFileTimeSpan* span) {
        // Copies the single span field, so the result has no link to the source.
        self->m_timeSpan = span->m_timeSpan;
        return self;
    }
    internal static int _AfxInitManaged() {
        int result = 0;
        return result;
    }
    [SpecialName]
    internal static unsafe CArchive* CopyArchive(CArchive* self, CArchive* arSrc) {
        // Only `m_loadArray` is set up through `InitBounds`; nothing is copied from `arSrc`.
        InitBounds((NativeStrings.Bounds*)&self->m_loadArray);
        return self;
    }
    [SpecialName]
    internal static unsafe CDumpContext* CopyDumpContext(CDumpContext* self, CDumpContext* dcSrc) {
        return self;
    }
    [SpecialName]
    internal static unsafe NativeStrings.CHandle* TransferHandle(NativeStrings.CHandle* self, NativeStrings.CHandle* h) {
        // The handle is cleared first so that `SetHandleValue` overwrites a known value;
        // `DetachHandle` leaves the source null, so only one object owns the handle.
        self->m_h = null;
        SetHandleValue(self, DetachHandle(h));
        return self;
    }
    internal static unsafe void SetHandleValue(NativeStrings.CHandle* self, void* h) {
        self->m_h = h;
    }
    internal static unsafe void* DetachHandle(NativeStrings.CHandle* self) {
        void* _Result;
        // Returns the old handle and nulls the field, so ownership passes to the caller.
        void* _Ptmp = self->m_h;
        self->m_h = null;
        _Result = _Ptmp;
        return _Result;
    }
    internal static unsafe NativeStrings.CAtlReleaseManagedClassFactories* InitManagedClassFactories(NativeStrings.CAtlReleaseManagedClassFactories* self) {
        return self;
    }
    [SpecialName]
    internal static unsafe NativeStrings.CRegKey* CopyRegKey(NativeStrings.CRegKey* _First, NativeStrings.CRegKey* key) {
        // Ownership of the key moves to `_First`, and `key` is left with a null handle.
        _First->m_hKey = null;
        /* unsigned int */uint _Uinttmp = (uint)key->m_samWow64;
        /* ATL::CAtlTransactionManager* */NativeStrings.CAtlTransactionManager* _Atmgrtmp = key->m_spTransactionManager;
        AttachRegKey(_First, DetachRegKey(key));
        _First->m_samWow64 = (int)_Uinttmp;
        _First->m_spTransactionManager = _Atmgrtmp;
        return _First;
    }
    internal static unsafe HKEY__* DetachRegKey(NativeStrings.CRegKey* self) {
        HKEY__* _Result;
        HKEY__* _Pmtmp = self->m_hKey;
        // Clears the handle, the flags and the transaction manager, leaving the source detached.
        self->m_hKey = null;
        self->m_samWow64 = 0;
        self->m_spTransactionManager = null;
        _Result = _Pmtmp;
        return _Result;
    }
    internal static unsafe void AttachRegKey(NativeStrings.CRegKey* self, HKEY__* hKey) {
        // Stores the new handle and resets the flags and transaction manager to their defaults.
        self->m_hKey = hKey;
        self->m_samWow64 = 0;
        self->m_spTransactionManager = null;
    }
    internal static unsafe int UnregisterWindowClasses(NativeStrings._ATL_WIN_MODULE70* pWinModule, HINSTANCE__* hInst) {
        int _Result;
        // A null module is rejected with the negative error code -2147024809.
        if (pWinModule == null)
            _Result = -2147024809;
        else if (pWinModule->cbSize == 0)
            _Result = 0;
        else if (pWinModule->cbSize != 44)
            _Result = -2147024809;
        else {
            /* int */int _Is;
            // The index stays below the count, so `GetIqElementPointer` never raises its
            // out-of-range exception here.
            for (_Is = 0; _Is < GetIqCount(&pWinModule->m_rgWindowClassAtoms); ++_Is)
                UnregisterClassW(*GetIqElementPointer(&pWinModule->m_rgWindowClassAtoms, _Is), hInst);
            // The atom array and the critical section are released only after every class has been
            // unregistered.
            FreeIqArray(&pWinModule->m_rgWindowClassAtoms);
            DestroyCriticalSection(&pWinModule->m_csWindowCreate);
            // Setting `cbSize` to 0 makes later calls take the early-return branch.
            pWinModule->cbSize = 0;
            _Result = 0;
        }
        return _Result;
    }
    internal static unsafe int InitWinModuleCriticalSection(NativeStrings._ATL_WIN_MODULE70* pWinModule) {
        int _Result;
        // Uses the same null and size-44 checks as `UnregisterWindowClasses`, but a size of 0 is
        // an error here too.
        if (pWinModule == null)
            _Result = -2147024809;
        else if (pWinModule->cbSize != 44)
            _Result = -2147024809;
        else {
            // The window counter restarts at 0, and the result is the HRESULT from setting up the
            // critical section.
            pWinModule->m_dwCurrentWindowID = 0;
            /* int */int hr = InitializeCriticalSectionChecked(&pWinModule->m_csWindowCreate);
            _Result = hr;
        }
        return _Result;
    }
    internal static unsafe NativeStrings.CStringData* GetStringDataHeader(NativeStrings.CAtlStringMgr* self) {
        // A reference is added before the shared nil header is returned, so each caller holds one
        // reference of its own.
        AddStringDataReference(&self->_Nil);
         NativeStrings.CStringData* result = &self->_Nil;
        return result;
    }
    internal static unsafe NativeStrings.IAtlStringMgr* GetStringManagerInterface(NativeStrings.CAtlStringMgr* self) {
         // Returns the manager's own address typed as the interface.
         NativeStrings.IAtlStringMgr* result = (NativeStrings.IAtlStringMgr*)self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeManagedHost() {
        // Always reports true once `InitializeManagedRuntime` returns.
        InitializeManagedRuntime();
        bool result = true;
        return result;
    }
    internal static void InitManagedFlag() {
        // Stores the result of `InitializeManagedHost`, which is always true.
        ManagedHostInitialized = InitializeManagedHost();
    }
    [SpecialName]
    internal static unsafe ConnectionPointHolder* AssignConnectionPoint(ConnectionPointHolder* self, ConnectionPointHolder* cp) {
        // Assigns through `AssignJo`, which copies the pointer and then adds a reference for the
        // new holder.
        AssignJo((ConnectionPointRef*)self, (ConnectionPointRef*)cp);
        return self;
    }
    internal static unsafe void ReleaseDispIdString(NativeStrings.CComTypeInfoHolder.stringdispid* self) {
        // Frees the BSTR name with `SysFreeString` but leaves `m_str` set.
        FreeBstr(&self->bstrName);
    }
    internal static unsafe NativeStrings.Bounds* ZeroStringToBuffer(ZeroString* self) {
         // Returns the same address typed as bounds; nothing is copied.
         NativeStrings.Bounds* result = (NativeStrings.Bounds*)self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsZeroStringEmpty(ZeroString* self) {
        // Returns the `stillExists` field as it is.
        bool result = self->stillExists;
        return result;
    }
    [SpecialName]
    internal static unsafe AutoAtoW* MoveAutoAtoW(AutoAtoW* self, AutoAtoW* src) {
        // All fields are cleared first, so `bAllocated` stays false after the move.
        self->wszText = null;
        self->wszFrom = null;
        self->cchFrom = 0;
        self->bAllocated = false;
        self->wszText = src->wszText;
        self->wszFrom = src->wszFrom;
        // Only `wszFrom` is cleared on the source; `wszText` and `cchFrom` stay set in both
        // objects.
        src->wszFrom = null;
        self->cchFrom = src->cchFrom;
        return self;
    }
    internal static unsafe StandardCollections._Ignore* IgnoreValue(StandardCollections._Ignore* self) {
        return self;
    }
    [SpecialName]
    internal static unsafe StandardCollections.GtRef* AssignGt(StandardCollections.GtRef* self, StandardCollections.GtRef* other) {
        return self;
    }
    internal static unsafe EVENT_CLIENT_TYPE GetEventClientType(EVENT_CLIENT_BASE* t) {
        // Returns `EVENT_CLIENT_UNKNOWN` whatever client is passed in.
        EVENT_CLIENT_TYPE result = EVENT_CLIENT_TYPE.EVENT_CLIENT_UNKNOWN;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AcceptEvent(EVENT_CLIENT_BASE* t, EVENT* raisedEvent) {
        // Accepts every event: the client and event are not looked at.
        bool result = true;
        return result;
    }
    /// <summary>
    /// Does nothing with the event.
    /// </summary>
    internal static unsafe void HandleEvent(EVENT_CLIENT_BASE* t, EVENT* raisedEvent) {
    }
    internal static unsafe void* DestroyEventClientUser(EVENT_CLIENT_USER* self, uint flags) {
        // Bit 0 of `flags` also frees the storage through `delete` after destruction; the other
        // bits are ignored, and the pointer is returned in both cases.
        DestructEventClientUser(self);
        if ((flags & 1) != 0)
            delete(self);
        return self;
    }
    internal static unsafe EVENT_ADDRESS* AssignEventAddress(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        CopyEventAddress(self, @ref);
        EVENT_ADDRESS* result = self;
        return result;
    }
    internal static unsafe EVENT_ADDRESS* AssignEventAddressFromString(EVENT_ADDRESS* self, sbyte* str) {
        // Takes the text from a C string, with no `EVENT_ADDRESS` source.
        SetEventAddress(self, str);
        EVENT_ADDRESS* result = self;
        return result;
    }
    internal static unsafe EVENT_ADDRESS* AssignEventAddressFromPointer(EVENT_ADDRESS* self, NativeStrings.AnsiString* str) {
        SetEventAddress(self, GetNativeString((NativeStrings.NativeStringFieldPtr*)str));
        EVENT_ADDRESS* result = self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressLess(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        // All ordering helpers compare with `CompareNoCase`, so "A/b" and "a/B" are equal and sort
        // as the same address.
        bool result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)&@ref->addr)) < 0;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressGreater(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        bool result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)&@ref->addr)) > 0;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressEqual(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        bool result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)&@ref->addr)) == 0;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressNotEqual(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        bool result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)&@ref->addr)) != 0;
        return result;
    }
    internal static unsafe void CopyEventAddress(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        // Copies the address text through `AssignAnsiString`; the two objects share nothing
        // afterwards.
        AssignAnsiString(&self->addr, &@ref->addr);
    }
    internal static unsafe sbyte* GetEventAddressString(EVENT_ADDRESS* self) {
        sbyte* _Result = GetNativeString((NativeStrings.NativeStringFieldPtr*)&self->addr);
        return _Result;
    }
    internal static unsafe void ClearEventAddressString(EVENT_ADDRESS* self) {
        // Empties the address text in place.
        EmptyNativeString((NativeStrings.NativeStringFieldPtr*)&self->addr);
    }
    internal static unsafe void SetEventAddress(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        CopyEventAddress(self, @ref);
    }
    internal static unsafe int CompareEventAddress(EVENT_ADDRESS* self, EVENT_ADDRESS* @ref) {
        // Returns the raw case-insensitive comparison result; only its sign matters.
        int result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)&@ref->addr));
        return result;
    }
    internal static unsafe int CompareEventAddressToPointer(EVENT_ADDRESS* self, NativeStrings.AnsiString* addr) {
        // Like `CompareEventAddress`, but the right-hand side is a bare string.
        int result = CompareNoCase(&self->addr, GetNativeString((NativeStrings.NativeStringFieldPtr*)addr));
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressEmpty(EVENT_ADDRESS* self) {
        bool result = IsNativeStringEmpty((NativeStrings.NativeStringFieldPtr*)&self->addr);
        return result;
    }
    /// <summary>
    /// For "a/b/" the length is 4, so index 3 is read and gives '/', and the result is true; for
    /// "a/b" the last char is 'b', so the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventAddressSlashTerminated(EVENT_ADDRESS* self) {
        // Checks the last character. An empty address counts as false, and the
        // emptiness test runs before the index so empty strings are never read.
        bool result = !IsNativeStringEmpty((NativeStrings.NativeStringFieldPtr*)&self->addr) && (GetNativeString((NativeStrings.NativeStringFieldPtr*)&self->addr)[GetCStringLength(GetNativeString((NativeStrings.NativeStringFieldPtr*)&self->addr)) - 1U] == '/');
        return result;
    }
    internal static unsafe void* DestroyEventAddress(EVENT_ADDRESS* self, uint flags) {
        // Same pattern as `DestroyEventClientUser`: destruct first, then free the storage only
        // when bit 0 of `flags` is set.
        DestructEventAddress(self);
        if ((flags & 1) != 0)
            delete(self);
        return self;
    }
    internal static unsafe EVENT* AssignEvent(EVENT* self, EVENT* @ref) {
        // Copies member by member through `CopyEventMembers` and returns the target for chaining.
        CopyEventMembers(self, @ref);
        EVENT* result = self;
        return result;
    }
    internal static unsafe void SetEventOn(EVENT* self, [MarshalAs(UnmanagedType.U1)] bool on) {
        // Writes straight into `m_bInfrequentEvent`; `IsEventOn` reads the same field back.
        self->m_bInfrequentEvent = on;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventOn(EVENT* self) {
        bool result = self->m_bInfrequentEvent;
        return result;
    }
    internal static unsafe uint GetEventProcessPoolCount(EVENT_CLIENT_PROCESS_POOL* e) {
        // Always reports 0, whatever pool is passed in.
        uint result = 0;
        return result;
    }
    internal static unsafe EVENT_SERVER* GetEventServerInstance() {
        // Returns the static `EventServerInstance` as it is, which may be null if nothing set it.
        EVENT_SERVER* result = EventServerInstance;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventServerStopped(EVENT_SERVER* self) {
        // Reads an item pointer stored 8 bytes into the server object; the server counts as
        // stopped when that pointer holds no item.
        bool result = !HasItemPointer((NativeStrings.ItemPointer*)((byte*)self + 8));
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEventServerRunning(EVENT_SERVER* self) {
        // Reports the `asn1` flag, which is independent of the check in `IsEventServerStopped`.
        bool result = self->asn1;
        return result;
    }
    internal static unsafe void StartEventServer(EVENT_SERVER* self) {
        SetEventServerStarted(self, true);
    }
    internal static unsafe void* DestroyEventServer(EVENT_SERVER* self, uint flags) {
        // Destructs first, then frees the storage only when bit 0 of `flags` is set.
        DestructEventServer(self);
        if ((flags & 1) != 0)
            delete(self);
        return self;
    }
    internal static unsafe void DestroyStdGz(StandardCollections.FirstContainer* self) {
        // Each of these container destructors casts to its base type and calls that base's destroy
        // routine.
        DestroyFirstContainerBase((StandardCollections.FirstContainerBase*)self);
    }
    internal static unsafe void DestroyStdHa(StandardCollections.SecondContainer* self) {
        DestroySecondContainerBase((StandardCollections.SecondContainerBase*)self);
    }
    internal static unsafe void DestroyStdHb(StandardCollections.ThirdContainer* self) {
        DestroyThirdContainerBase((StandardCollections.ThirdContainerBase*)self);
    }
    internal static unsafe D23API.Broadcasts.Managers.IBroadcastDataManager GetBroadcastDataManager(Broadcasts.Manager* self) {
        D23API.Broadcasts.Managers.IBroadcastDataManager _Result = null;
        // Looked up through the plugin manager on every call. The direct cast lets null through
        // but throws `InvalidCastException` if the import returns some other type.
        _Result = (D23API.Broadcasts.Managers.IBroadcastDataManager)Solrovan.SolrovanEnvironment.PluginManagerImpl.CompositeImport(typeof(D23API.Broadcasts.Managers.IBroadcastDataManager));
        D23API.Broadcasts.Managers.IBroadcastDataManager result = _Result;
        return result;
    }
    internal static unsafe void ResetBroadcastEs(Broadcasts.Broadcast* self) {
        // Tidies the message string through `TidyNativeStreamStringRef`; the numeric fields are
        // not touched.
        CloseStdEs(&self->szErrorMessage);
    }
    [SpecialName]
    internal static unsafe Broadcasts.Broadcast* CopyBroadcast(Broadcasts.Broadcast* self, Broadcasts.Broadcast* source) {
        self->lngBroadcastItem = source->lngBroadcastItem;
        self->lngOfflineOption = source->lngOfflineOption;
        // Constructs the message string from the source, so `self` must not already hold a
        // constructed string; `CopyBroadcastFull` is the assignment form.
        ConstructNativeStreamStringRef(&self->szErrorMessage, &source->szErrorMessage);
        return self;
    }
    internal static unsafe void ShowBroadcastEditor(Broadcasts.Manager* self, int owner_window, int network_id) {
        D23API.Broadcasts.Managers.IBroadcastDataManager manager = null;
        manager = GetBroadcastDataManager(self);
        // With no manager available, the editor request is dropped silently.
        if (manager == null)
            return;
        // The int window value is widened into an `IntPtr` for the managed call.
        IntPtr ownerHandle = new IntPtr(owner_window);
        manager.ShowBroadcastEditor(ownerHandle, network_id);
    }
    internal static unsafe Broadcasts.Broadcast* CopyBroadcastFull(Broadcasts.Broadcast* self, Broadcasts.Broadcast* source) {
        self->lngBroadcastItem = source->lngBroadcastItem;
        self->lngOfflineOption = source->lngOfflineOption;
        // Assigns into a message string that already exists, unlike `CopyBroadcast`, which
        // constructs it.
        AssignNativeStreamStringRef(&self->szErrorMessage, &source->szErrorMessage);
        Broadcasts.Broadcast* result = self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RefreshBroadcastManagerCache(Broadcasts.Manager* self) {
        D23API.Broadcasts.Managers.IBroadcastDataManager manager = null;
        manager = GetBroadcastDataManager(self);
        // Returns false when no manager is found; otherwise returns what the manager's cache
        // refresh reports.
        bool result = manager == null ? false : manager.RefreshBroadcastCache();
        return result;
    }
    internal static unsafe void CloseStdEd(StandardCollections.NativeStreamBufferRef* self) {
        // The buffer and string close helpers both call their tidy routine with `true` and `0U`.
        TidyNativeStreamBufferRef(self, true, 0U);
    }
    internal static unsafe void CloseStdEs(StandardCollections.NativeStreamStringRef* self) {
        TidyNativeStreamStringRef(self, true, 0U);
    }
    internal static unsafe NativeStrings.ComInterfacePointer* AssignComInterface(NativeStrings.ComInterfacePointer* self, IUnknown* lp) {
        // Stores the raw interface pointer `lp` through `AssignComInterfaceValue` and returns the
        // holder.
        AssignComInterfaceValue(&self->_Val, lp);
        return self;
    }
    internal static unsafe NativeStrings.AtomArray* InitIqArray(NativeStrings.AtomArray* self) {
        // An empty array has a null vector and zero size and capacity; `FreeIqArray` returns to
        // this same state.
        self->m_pVector = null;
        self->m_nSize = 0;
        self->m_nMaxSize = 0;
        return self;
    }
    internal static unsafe int GetIqCount(NativeStrings.AtomArray* self) {
        int result = self->m_nSize;
        return result;
    }
    internal static unsafe void FreeIqArray(NativeStrings.AtomArray* self) {
        // A null vector skips `free`, so a second call only zeroes the counts again.
        if (self->m_pVector != null) {
            free(self->m_pVector);
            self->m_pVector = null;
        }
        self->m_nSize = 0;
        self->m_nMaxSize = 0;
    }
    internal static unsafe ushort* GetIqElementPointer(NativeStrings.AtomArray* self, int nIndex) {
        // Valid indexes run from 0 to `m_nSize - 1`: with 3 elements, index 3 or -1 raises the
        // exception with flags 1 instead of returning a pointer.
        if (nIndex < 0 || nIndex >= self->m_nSize)
            RaiseSehException(0xC000008C, 1U);
        ushort* result = self->m_pVector + nIndex;
        return result;
    }
    [SpecialName]
    internal static unsafe ConnectionPointRef* AssignJo(ConnectionPointRef* self, ConnectionPointRef* cp) {
        // The pointer is copied before the reference is added, so the new reference is counted on
        // the shared object.
        self->_Ptr = cp->_Ptr;
        AddConnectionPointReference(self);
        return self;
    }
    [SpecialName]
    internal static unsafe NativeStrings.SharedPointer* AssignGkPointer(NativeStrings.SharedPointer* self, NativeStrings.SharedPointer* lp) {
        // Copies the raw value out of `lp` and passes it to `AssignSharedPointerValue`.
        AssignSharedPointerValue(&self->_Val, *lp);
        return self;
    }
    internal static unsafe OptionalValue* AssignGu(OptionalValue* self, OptionalValue* src) {
        // Copies only what `GetOptionalValue` returns; a null value leaves the target empty.
        SetOptionalValue(self, GetOptionalValue(src));
        OptionalValue* result = self;
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasGuValue(OptionalValue* self) {
        // A value is present whenever `GetOptionalValue` returns non-null.
        bool result = GetOptionalValue(self) != null;
        return result;
    }
    internal static unsafe StandardCollections.GuardedState* InitKz(StandardCollections.GuardedState* self) {
        // Sets up the base part of the guarded state and returns the same pointer.
        InitGuardedStateBase((StandardCollections.GuardedStateBase*)self);
        return self;
    }
    internal static unsafe void DestroyKz(StandardCollections.GuardedState* self) {
        DestroyGuardedStateBase((StandardCollections.GuardedStateBase*)self);
    }
    internal static unsafe EventHandlerHandle* AllocGcHandle(EventHandlerHandle* self, EventHandler t) {
        // A normal `GCHandle` keeps the delegate alive and reachable until `FreeGcHandle` runs;
        // only the handle's raw value is stored.
        IntPtr _Tmp = (IntPtr)GCHandle.Alloc(t);
        self->_Val = _Tmp.ToPointer();
        return self;
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    internal static unsafe void FreeGcHandle(EventHandlerHandle* self) {
        // Call this once for each `AllocGcHandle`. `_Val` is nulled afterwards, and a later call
        // would pass a zero handle, which `GCHandle` rejects with `InvalidOperationException`.
        IntPtr _Tmp = new IntPtr(self->_Val);
        GCHandle _Pointer = (GCHandle)_Tmp;
        _Pointer.Free();
        self->_Val = null;
    }
    [SecuritySafeCritical()]
    internal static unsafe System.EventHandler GetGcHandleTarget(EventHandlerHandle* self) {
        EventHandler _Result;
        IntPtr _Tmp = new IntPtr(self->_Val);
        GCHandle _Pointer = (GCHandle)_Tmp;
        // The target is cast back to `EventHandler`; the delegate stays rooted, because reading
        // the target does not free the handle.
        _Result = (EventHandler)_Pointer.Target;
        return _Result;
    }
    internal static unsafe void DestroyStdLr(StandardCollections.FourthContainer* self) {
        // Casts to the base container type and destroys it through that base's routine, like the
        // other container destructors.
        DestroyFourthContainerBase((StandardCollections.FourthContainerBase*)self);
    }
    internal static unsafe void DestroyStdLs(StandardCollections.FifthContainer* self) {
        DestroyFifthContainerBase((StandardCollections.FifthContainerBase*)self);
    }
    internal static unsafe void DestroyStdLt(StandardCollections.SixthContainer* self) {
        DestroySixthContainerBase((StandardCollections.SixthContainerBase*)self);
    }
}
