internal partial class EngineGlobals {
    /// <summary>
    /// Forwards a percentage to the managed progress callback whose handle sits at offset 8. The
    /// int at offset 4 decides whether anything is reported. The time argument is not read.
    /// </summary>
    internal static unsafe void ReportProgress(NativeProgressCallback* self, int perc, int time) {
        // A negative value at offset 4 is rewritten to 1, so an uninitialised (negative) state
        // turns reporting on from the first call. The rewrite persists in the native object.
        if (*(int*)((nint)self + 4) < 0) {
            *(int*)((nint)self + 4) = 1;
        }
        // Only the exact value 1 lets the report through; 0 or any value above 1 makes the call a
        // no-op. The null check covers a handle that still has no target, as produced by
        // AllocEmptyCallbackHandle.
        if (*(int*)((nint)self + 4) != 1) {
        } else if ((object)GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)) is not null) {
            // The integer percentage is widened to double and stored as the callback's To value.
            // For example, perc 42 becomes 42.0.
            GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)).To = (double)perc;
        }
    }

    /// <summary>
    /// Copies the native null-terminated UTF-16 text into a new managed string and sets it as the
    /// callback title. Nothing happens when the handle at offset 8 has no target.
    /// </summary>
    internal static unsafe void SetProgressTitle(NativeProgressCallback* self, char* text) {
        if ((object)GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)) is not null) {
            GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)).Title = new string(text);
        }
    }

    /// <summary>
    /// Same path as SetProgressTitle, but the copied string goes to the callback's Text.
    /// </summary>
    internal static unsafe void SetProgressText(NativeProgressCallback* self, char* text) {
        if ((object)GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)) is not null) {
            GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)).Text = new string(text);
        }
    }

    /// <summary>
    /// The result is marshalled to native code as a single byte, so native callers see 1 or 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsProgressCancelRequested(NativeProgressCallback* self) {
        bool b;
        // Both the callback and its Cancellable object must be present; if either is null the
        // answer is false, so native loops keep running when no cancellation source exists.
        if ((object)GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)) is not null && (object)GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)).Cancellable is not null) {
            b = GetProgressCallback((ProgressCallbackSlot*)((nint)self + 8)).Cancellable.IsCancelRequested;
        } else {
            b = false;
        }
        return b;
    }

    /// <summary>
    /// Initialises a callback slot with a fresh GCHandle whose target is null and stores the handle
    /// value in the slot's first 4 bytes. Until a target is assigned, GetProgressCallback returns
    /// null and every progress method above does nothing.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe ProgressCallbackSlot* AllocEmptyCallbackHandle(ProgressCallbackSlot* self) {
        System.IntPtr temp = (nint)global::System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)self = (int)temp;
        return self;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the 32-bit value in the slot's first 4 bytes and casts its
    /// target. A target of another type would make the cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe global::Solrovan.Actions.IProgressCallback GetProgressCallback(ProgressCallbackSlot* self) {
        global::Solrovan.Actions.IProgressCallback returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        returnValue = (global::Solrovan.Actions.IProgressCallback)temp2.Target;
        return returnValue;
    }

    /// <summary>
    /// Allocates a new GCHandle that keeps t reachable from native memory and stores the handle
    /// value in the slot. Each allocation must be paired with FreeExtensionPointHandle or
    /// DestroyExtensionPointHandle, or the target stays rooted.
    /// </summary>
    internal static unsafe NativeWord4B* AllocExtensionPointHandle(NativeWord4B* self, global::Solrovan.Plugins.ExtensionPoint t) {
        System.IntPtr temp = (nint)global::System.Runtime.InteropServices.GCHandle.Alloc((object)t);
        *(int*)self = (int)temp;
        return self;
    }

    /// <summary>
    /// Frees the handle stored in the slot and then zeroes the slot, so the slot no longer carries
    /// the value of a freed handle. Calling this twice on the same slot would convert zero back to
    /// a GCHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeExtensionPointHandle(NativeWord4B* self) {
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        temp2.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Returns the ExtensionPoint referenced by the slot's handle. The object itself is returned,
    /// not a copy.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Solrovan.Plugins.ExtensionPoint GetExtensionPoint(NativeWord4B* self) {
        Solrovan.Plugins.ExtensionPoint returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        returnValue = (Solrovan.Plugins.ExtensionPoint)temp2.Target;
        return returnValue;
    }

    /// <summary>
    /// Performs the same handle read as GetExtensionPoint and yields the same object.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Solrovan.Plugins.ExtensionPoint ReadExtensionPoint(NativeWord4B* self) {
        Solrovan.Plugins.ExtensionPoint returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        returnValue = (Solrovan.Plugins.ExtensionPoint)temp2.Target;
        return returnValue;
    }

    /// <summary>
    /// Sets up an instance slot with a handle that has no target yet. SetInstanceTarget or
    /// AssignInstanceHandle later points it at an object without reallocating the handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe NativeWord4C* AllocInstanceHandle(NativeWord4C* self) {
        System.IntPtr temp = (nint)global::System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int*)self = (int)temp;
        return self;
    }

    /// <summary>
    /// Releases the instance handle and clears the slot, mirroring FreeExtensionPointHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeInstanceHandle(NativeWord4C* self) {
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        temp2.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Retargets the handle already held by the slot instead of allocating a new one. The slot must
    /// have been initialised by AllocInstanceHandle or CopyInstanceHandle first.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativeWord4C* SetInstanceTarget(NativeWord4C* self, Solrovan.Plugins.ExtensionPointInstance t) {
        NativeWord4C* returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        temp2.Target = t;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Returns the ExtensionPointInstance the slot's handle points at, or null while the handle is
    /// still untargeted.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Solrovan.Plugins.ExtensionPointInstance GetInstance(NativeWord4C* self) {
        Solrovan.Plugins.ExtensionPointInstance returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        returnValue = (Solrovan.Plugins.ExtensionPointInstance)temp2.Target;
        return returnValue;
    }

    /// <summary>
    /// Identical handle read to GetInstance.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Solrovan.Plugins.ExtensionPointInstance ReadInstance(NativeWord4C* self) {
        Solrovan.Plugins.ExtensionPointInstance returnValue;
        global::System.IntPtr temp = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        returnValue = (Solrovan.Plugins.ExtensionPointInstance)temp2.Target;
        return returnValue;
    }

    /// <summary>
    /// Destructor-style entry point. It always frees the GCHandle, and it releases the slot's own
    /// memory only when bit 0 of flags is set. With flags 0 the storage is left to its owner. With
    /// flags 1 the returned address has already been passed to delete.
    /// </summary>
    internal static unsafe void* DestroyInstanceHandle(NativeWord4C* self, uint flags) {
        FreeInstanceHandle(self);
        // Only bit 0 is tested, so flags 2 frees the handle but keeps the memory, while flags 3
        // does both.
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Same two-stage teardown as DestroyInstanceHandle, applied to an extension-point slot.
    /// </summary>
    internal static unsafe void* DestroyExtensionPointHandle(NativeWord4B* self, uint flags) {
        FreeExtensionPointHandle(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Runs xjt on the value before the optional delete on bit 0 of flags; the returned pointer is
    /// self in both cases.
    /// </summary>
    internal static unsafe void* DestroyValue(Value* self, uint flags) {
        xjt(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Copy-construction: allocates a separate GCHandle in self that targets the same object as r.
    /// Each slot then owns, and must free, its own handle. Self's previous contents are overwritten
    /// without being freed, so self is expected to be uninitialised.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeWord4B* CopyExtensionPointHandle(NativeWord4B* self, NativeWord4B* r) {
        global::System.IntPtr temp = new(*(int*)r);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        System.IntPtr temp3 = (nint)global::System.Runtime.InteropServices.GCHandle.Alloc(temp2.Target);
        *(int*)self = (int)temp3;
        return self;
    }

    /// <summary>
    /// Copy-assignment: reuses the handle self already owns and points it at r's target, so no
    /// handle is allocated or leaked. Self must already hold a live handle. Afterwards both slots
    /// reference one shared object.
    /// </summary>
    internal static unsafe NativeWord4B* AssignExtensionPointHandle(NativeWord4B* self, NativeWord4B* r) {
        Solrovan.Plugins.ExtensionPoint temp = null;
        temp = GetExtensionPoint(r);
        NativeWord4B* returnValue;
        global::System.IntPtr temp2 = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp3 = (global::System.Runtime.InteropServices.GCHandle)temp2;
        temp3.Target = temp;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Same copy-construction as CopyExtensionPointHandle, for instance slots; both slots end up
    /// referencing the same instance object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeWord4C* CopyInstanceHandle(NativeWord4C* self, NativeWord4C* r) {
        global::System.IntPtr temp = new(*(int*)r);
        global::System.Runtime.InteropServices.GCHandle temp2 = (global::System.Runtime.InteropServices.GCHandle)temp;
        System.IntPtr temp3 = (nint)global::System.Runtime.InteropServices.GCHandle.Alloc(temp2.Target);
        *(int*)self = (int)temp3;
        return self;
    }

    /// <summary>
    /// Assignment for instance slots: retargets self's existing handle to r's instance, leaving
    /// handle ownership unchanged.
    /// </summary>
    internal static unsafe NativeWord4C* AssignInstanceHandle(NativeWord4C* self, NativeWord4C* r) {
        Solrovan.Plugins.ExtensionPointInstance temp = null;
        temp = GetInstance(r);
        NativeWord4C* returnValue;
        global::System.IntPtr temp2 = new(*(int*)self);
        global::System.Runtime.InteropServices.GCHandle temp3 = (global::System.Runtime.InteropServices.GCHandle)temp2;
        temp3.Target = temp;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Zeroes the two 32-bit fields at offsets 0 and 4 and returns self so the call can be chained.
    /// </summary>
    internal static unsafe CPoint* ResetPoint(CPoint* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe CObject* PassThroughObject(CObject* self) {
        return self;
    }

    internal static unsafe void TouchObject(CObject* self) {
    }

    /// <summary>
    /// Stores the result of InitializeManagedHost in the shared static djk, so this has to run
    /// before code that reads djk.
    /// </summary>
    internal static void InitializeDefault() {
        djk = InitializeManagedHost();
    }

    /// <summary>
    /// Runs xiy on the string, then deletes its memory only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DestroyWideString(NativeStrings.Bounds* self, uint flags) {
        xiy(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// The dual string keeps an ANSI part at offset 0 and a wide part at offset 4. This assigns
    /// stra to the ANSI part with xiu. It then rebuilds the wide part with xiz from whatever xip
    /// yields for self, so the two halves are refreshed from the same source, in that order.
    /// </summary>
    internal static unsafe UStr* AssignFromAnsi(UStr* self, NativeStrings.AnsiString* stra) {
        xiu((NativeStrings.AnsiString*)self, stra);
        xiz((NativeStrings.Bounds*)((nint)self + 4), xip((NativeStrings.NativeStringFieldPtr*)self));
        UStr* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// The ANSI part starts at offset 0, so this only reinterprets self.
    /// </summary>
    internal static unsafe NativeStrings.AnsiString* GetAnsiPart(UStr* self) {
        NativeStrings.AnsiString* returnValue;
        returnValue = (NativeStrings.AnsiString*)self;
        return returnValue;
    }

    /// <summary>
    /// Returns the address of the wide part, 4 bytes into the dual string.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetWidePart(UStr* self) {
        NativeStrings.Bounds* returnValue;
        returnValue = (NativeStrings.Bounds*)((nint)self + 4);
        return returnValue;
    }

    /// <summary>
    /// Passes the wide part at offset 4 to xjz and returns the resulting character pointer. The
    /// pointer refers into the string's storage, so it is only usable while that string is
    /// unchanged.
    /// </summary>
    internal static unsafe char* GetTextPointer(UStr* self) {
        char* returnValue;
        returnValue = xjz((NativeStrings.ItemPointer*)((nint)self + 4));
        return returnValue;
    }

    /// <summary>
    /// Default implementation that hands back the caller's fallback color unchanged.
    /// </summary>
    internal static unsafe uint ReturnDefaultColor(LIST_WIN_ELEM* self, uint def_color) {
        uint returnValue;
        returnValue = def_color;
        return returnValue;
    }

    /// <summary>
    /// Default cell-value handler: it never writes to value or flags and always reports 0.
    /// </summary>
    internal static unsafe int ReturnZeroCellValue(LIST_WIN_ELEM* self, int index, int* value, uint* flags) {
        int returnValue;
        returnValue = 0;
        return returnValue;
    }

    /// <summary>
    /// Default painting hook that draws nothing.
    /// </summary>
    internal static unsafe void PaintCell(LIST_WIN_ELEM* self, CDC* dc, int index, LW_COL_ID* column, tagRECT rect, tagRECT clipRect, uint flags) {
    }

    /// <summary>
    /// Default state query; it always returns 0 regardless of text, index or column.
    /// </summary>
    internal static unsafe int GetCellState(LIST_WIN_ELEM* self, NativeStrings.Bounds* text, int index, LW_COL_ID* column) {
        int returnValue;
        returnValue = 0;
        return returnValue;
    }

    /// <summary>
    /// Default color query that always yields 0. By contrast, GetCellColorOrDefault returns the
    /// supplied fallback.
    /// </summary>
    internal static unsafe uint GetCellColor(LIST_WIN_ELEM* self, int index, LW_COL_ID* column, uint flags) {
        uint returnValue;
        returnValue = 0;
        return returnValue;
    }

    /// <summary>
    /// Returns def_color for every cell, so callers get their own fallback back.
    /// </summary>
    internal static unsafe uint GetCellColorOrDefault(LIST_WIN_ELEM* self, int index, LW_COL_ID* column, uint def_color, uint flags) {
        uint returnValue;
        returnValue = def_color;
        return returnValue;
    }

    /// <summary>
    /// Member-wise copy of a dual string: xiu copies the ANSI part at offset 0, then xiz copies the
    /// wide part at offset 4 directly from source. Unlike AssignFromAnsi, the wide part is copied
    /// rather than rebuilt.
    /// </summary>
    internal static unsafe UStr* CopyDualString(UStr* self, UStr* source) {
        xiu((NativeStrings.AnsiString*)self, (NativeStrings.AnsiString*)source);
        xiz((NativeStrings.Bounds*)((nint)self + 4), (NativeStrings.Bounds*)((nint)source + 4));
        UStr* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// The parameters object is treated as a Value, so clearing it goes through xjt, the same step
    /// DestroyValue uses.
    /// </summary>
    internal static unsafe void ClearExtenderParameters(ExtenderActionParameters* self) {
        xjt((Value*)self);
    }

    /// <summary>
    /// Assignment delegates to xjs with both sides viewed as Value; the result is self for
    /// chaining.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ExtenderActionParameters* AssignExtenderParameters(ExtenderActionParameters* self, ExtenderActionParameters* source) {
        xjs((Value*)self, (Value*)source);
        return self;
    }

    /// <summary>
    /// Delegates to xjv instead of xjs and returns self.
    /// </summary>
    internal static unsafe ExtenderActionParameters* CloneExtenderParameters(ExtenderActionParameters* self, ExtenderActionParameters* source) {
        xjv((Value*)self, (Value*)source);
        ExtenderActionParameters* returnValue;
        returnValue = self;
        return returnValue;
    }

    internal static unsafe BlockHadnlersHelper* AssignBlockHandlers(BlockHadnlersHelper* self, BlockHadnlersHelper* source) {
        BlockHadnlersHelper* returnValue;
        returnValue = self;
        return returnValue;
    }

    internal static unsafe HandlerObjConvertor* AssignHandlerConvertor(HandlerObjConvertor* self, HandlerObjConvertor* source) {
        HandlerObjConvertor* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Stores the key type in the first 4 bytes and the key pointer as a 32-bit value at offset 4.
    /// The key's contents are not copied, so the pointed-to data must outlive the element.
    /// </summary>
    internal static unsafe T_KEY_ELEM* SetKeyElement(T_KEY_ELEM* self, void* key_val, uint key_type) {
        *(int*)((nint)self + 4) = (int)key_val;
        *(int*)self = (int)key_type;
        return self;
    }

    /// <summary>
    /// Walks arr from index 0 upward and hands each 32-bit element, read as an int and converted to
    /// uint, to RemoveLastUint on self. GetUintCount is called again on every pass.
    /// </summary>
    internal static unsafe void CopyDwordArray(T_DWORD_ARR* self, T_DWORD_ARR* arr) {
        for (int i = 0; i < GetUintCount((AwpArray*)arr); i++) {
            RemoveLastUint((AwpArray*)self, (uint)(*(int*)GetUintAt((AwpArray*)arr, i)));
        }
    }

    /// <summary>
    /// Clears self with ClearUints first, then runs CopyDwordArray. Without the clear, arr's
    /// elements would be processed on top of whatever self already held.
    /// </summary>
    internal static unsafe T_DWORD_ARR* AssignDwordArray(T_DWORD_ARR* self, T_DWORD_ARR* arr) {
        ClearUints((AwpArray*)self);
        CopyDwordArray(self, arr);
        T_DWORD_ARR* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Clears the array by passing it, viewed as STR_ARR, to xox.
    /// </summary>
    internal static unsafe void ClearStringArray(STRING_ARRAY* self) {
        xox((STR_ARR*)self);
    }

    /// <summary>
    /// Assignment is delegated wholly to CopyAssignTreeSet on the shared base layout.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NMedia.MediaHandle* AssignMediaHandle(NMedia.MediaHandle* self, NMedia.MediaHandle* source) {
        CopyAssignTreeSet((Std.MediaHandleBase*)self, (Std.MediaHandleBase*)source);
        return self;
    }

    /// <summary>
    /// Assignment is delegated to CopyAssignMapSet, treating both objects as Std.MapSet.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NMedia.MediaSource* AssignMediaSource(NMedia.MediaSource* self, NMedia.MediaSource* source) {
        CopyAssignMapSet((Std.MapSet*)self, (Std.MapSet*)source);
        return self;
    }

    /// <summary>
    /// Writes the same value to channel 0 and channel 1 through nrq, so both channels end up equal.
    /// </summary>
    internal static unsafe void SetGainAllChannels(GAIN_ELEM* self, double value) {
        nrq(self, 0, value);
        nrq(self, 1, value);
    }

    /// <summary>
    /// Read-modify-write: reads the channel with xsb, adds delta and writes the sum back with nrq.
    /// For example, 0.5 plus 0.25 stores 0.75.
    /// </summary>
    internal static unsafe void AdjustGainChannel(GAIN_ELEM* self, int chan, double delta) {
        nrq(self, chan, xsb(self, chan) + delta);
    }

    /// <summary>
    /// Applies the same delta independently to channels 0 and 1, so any difference between them is
    /// preserved. For example, 0.2 and 0.6 with delta 0.1 become 0.3 and 0.7.
    /// </summary>
    internal static unsafe void AdjustGainAllChannels(GAIN_ELEM* self, double delta) {
        AdjustGainChannel(self, 0, delta);
        AdjustGainChannel(self, 1, delta);
    }

    /// <summary>
    /// Clears the element list through xol, viewing the base as CList2ElBs.
    /// </summary>
    internal static unsafe void ClearElementList(GainElementBase* self) {
        xol((CList2ElBs*)self);
    }

    /// <summary>
    /// Copies the list portion with xpb and returns self. The scalar fields of derived elements are
    /// copied by their own Assign methods.
    /// </summary>
    internal static unsafe GainElementBase* AssignElementList(GainElementBase* self, GainElementBase* source) {
        xpb((CList2ElBs*)self, (CList2ElBs*)source);
        GainElementBase* returnValue;
        returnValue = self;
        return returnValue;
    }

    internal static unsafe void ClearGainElement(GAIN_ELEM* self) {
        ClearElementList((GainElementBase*)self);
    }

    /// <summary>
    /// Copies the list base first and then the plain 32-bit fields: offset 12, the two ints at 16
    /// and 20, and offset 24, which GetGainElementOrDefault reads.
    /// </summary>
    internal static unsafe GAIN_ELEM* AssignGainElement(GAIN_ELEM* self, GAIN_ELEM* source) {
        AssignElementList((GainElementBase*)self, (GainElementBase*)source);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        // Copies the pair of ints at offsets 16 and 20, one per loop pass.
        for (uint i = 0; i < 2; i++) {
            *(int*)((nint)self + 16 + (int)(i * 4)) = *(int*)((nint)source + 16 + (int)(i * 4));
        }
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        GAIN_ELEM* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Clears the element through its list base, then deletes the memory only when bit 0 of flags
    /// is set.
    /// </summary>
    internal static unsafe void* DestroyGainElement(GAIN_ELEM* self, uint flags) {
        ClearGainElement(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Same teardown as DestroyGainElement, but typed for the bare list base.
    /// </summary>
    internal static unsafe void* DestroyElementList(GainElementBase* self, uint flags) {
        ClearElementList(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Returns the element's own int at offset 24 when el is non-null and that value is 0 or more.
    /// Otherwise it falls back to the list's int at offset 12. For example, an element value of -1
    /// with a list value of 7 yields 7, while an element value of 3 yields 3.
    /// </summary>
    internal static unsafe int GetGainElementOrDefault(GAIN_LIST* self, GAIN_ELEM* el) {
        int returnValue;
        if (el != null && *(int*)((nint)el + 24) >= 0) {
            returnValue = *(int*)((nint)el + 24);
        } else {
            returnValue = *(int*)((nint)self + 12);
        }
        return returnValue;
    }

    /// <summary>
    /// The list storage begins 4 bytes into the collection, so xop receives that inner address
    /// rather than the collection itself.
    /// </summary>
    internal static unsafe void ClearGainListBase(GainCollection* self) {
        xop((CList2Base*)((nint)self + 4));
    }

    internal static unsafe void ClearGainList(GAIN_LIST* self) {
        ClearGainListBase((GainCollection*)self);
    }

    /// <summary>
    /// Copies the collection contents with nsf, then the three list-level ints at offsets 12, 16
    /// and 20. Offset 12 is the fallback read by GetGainElementOrDefault.
    /// </summary>
    internal static unsafe GAIN_LIST* AssignGainList(GAIN_LIST* self, GAIN_LIST* source) {
        nsf((GainCollection*)self, (GainCollection*)source);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        GAIN_LIST* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Same xol clearing as ClearElementList, typed for the pixel-gain base.
    /// </summary>
    internal static unsafe void ClearPixElementList(PixGainElementBase* self) {
        xol((CList2ElBs*)self);
    }

    /// <summary>
    /// Copies the pixel element list portion with xpb and returns self.
    /// </summary>
    internal static unsafe PixGainElementBase* AssignPixElementList(PixGainElementBase* self, PixGainElementBase* source) {
        xpb((CList2ElBs*)self, (CList2ElBs*)source);
        PixGainElementBase* returnValue;
        returnValue = self;
        return returnValue;
    }

    internal static unsafe void ClearPixGainElement(PIX_GAIN_ELEM* self) {
        ClearPixElementList((PixGainElementBase*)self);
    }

    /// <summary>
    /// Copies the list base, then the scalars. These are ints at 12 and 16, a double at 24, and
    /// ints at 32 and 36. Bytes 20 to 23 are not copied, since the double is placed on an 8-byte
    /// boundary.
    /// </summary>
    internal static unsafe PIX_GAIN_ELEM* AssignPixGainElement(PIX_GAIN_ELEM* self, PIX_GAIN_ELEM* source) {
        AssignPixElementList((PixGainElementBase*)self, (PixGainElementBase*)source);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(double*)((nint)self + 24) = *(double*)((nint)source + 24);
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        PIX_GAIN_ELEM* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Clears the pixel-gain element, then frees its storage only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DestroyPixGainElement(PIX_GAIN_ELEM* self, uint flags) {
        ClearPixGainElement(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Clear-then-optional-delete for the bare pixel element list base.
    /// </summary>
    internal static unsafe void* DestroyPixElementList(PixGainElementBase* self, uint flags) {
        ClearPixElementList(self);
        if ((flags & 1) != 0) {
            delete((void*)self);
        }
        return self;
    }

    /// <summary>
    /// As with ClearGainListBase, the list being cleared starts at offset 4.
    /// </summary>
    internal static unsafe void ClearPixGainListBase(PixGainCollection* self) {
        xop((CList2Base*)((nint)self + 4));
    }

    internal static unsafe void ClearPixGainList(PIX_GAIN_LIST* self) {
        ClearPixGainListBase((PixGainCollection*)self);
    }

    /// <summary>
    /// Copies the collection with nsu, then the twelve 32-bit settings at offsets 12 through 56 in
    /// order.
    /// </summary>
    internal static unsafe PIX_GAIN_LIST* AssignPixGainList(PIX_GAIN_LIST* self, PIX_GAIN_LIST* source) {
        nsu((PixGainCollection*)self, (PixGainCollection*)source);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        PIX_GAIN_LIST* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// Passes the options, viewed as Std.SaveOptionsCore, to omk.
    /// </summary>
    internal static unsafe void ClearSaveOptions(Std.SaveOptionsBase* self) {
        omk((Std.SaveOptionsCore*)self);
    }

    /// <summary>
    /// Assignment is delegated to omj on the base layout; self is returned for chaining.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe PELEM_NC_SAVE_OPTIONS* AssignSaveOptions(PELEM_NC_SAVE_OPTIONS* self, PELEM_NC_SAVE_OPTIONS* source) {
        omj((Std.SaveOptionsBase*)self, (Std.SaveOptionsBase*)source);
        return self;
    }

    /// <summary>
    /// Overwrites the whole flag word at offset 48; any bit not in flgs is cleared.
    /// </summary>
    internal static unsafe void SetLabelFlags(FONO_LABEL_INFO* self, uint flgs) {
        *(int*)((nint)self + 48) = (int)flgs;
    }

    internal static unsafe uint GetLabelFlags(FONO_LABEL_INFO* self) {
        uint returnValue;
        returnValue = (uint)(*(int*)((nint)self + 48));
        return returnValue;
    }

    /// <summary>
    /// Removes the remove bits first and then sets the set_flgs bits, so a bit present in both ends
    /// up set. For example, flags 0110 with set 0001 and remove 0100 become 0011. The new flag word
    /// is returned.
    /// </summary>
    internal static unsafe uint UpdateLabelFlags(FONO_LABEL_INFO* self, uint set_flgs, uint remove) {
        *(int*)((nint)self + 48) = *(int*)((nint)self + 48) & ~(int)remove;
        *(int*)((nint)self + 48) = *(int*)((nint)self + 48) | (int)set_flgs;
        uint returnValue;
        returnValue = (uint)(*(int*)((nint)self + 48));
        return returnValue;
    }

    /// <summary>
    /// Returns 1 only when every bit of and_flg is set. For example, flags 0101 tested with 0001
    /// give 1, and tested with 0011 give 0. An and_flg of 0 always gives 1.
    /// </summary>
    internal static unsafe int HasLabelFlags(FONO_LABEL_INFO* self, uint and_flg) {
        int returnValue;
        if ((*(int*)((nint)self + 48) & (int)and_flg) == (int)and_flg) {
            returnValue = 1;
        } else {
            returnValue = 0;
        }
        return returnValue;
    }

    internal static unsafe int GetLabelStart(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 40);
        return returnValue;
    }

    /// <summary>
    /// Adds the caller's value to the stored start at offset 40. For example, a start of 1000 and
    /// 250 give 1250.
    /// </summary>
    internal static unsafe int GetLabelEndPosition(FONO_LABEL_INFO* self, int next_start_this) {
        int returnValue;
        returnValue = *(int*)((nint)self + 40) + next_start_this;
        return returnValue;
    }

    /// <summary>
    /// Stores the new start, then updates bit 0 of the flags to match manual_edited.
    /// </summary>
    internal static unsafe void SetLabelStartPosition(FONO_LABEL_INFO* self, int start, int manual_edited) {
        *(int*)((nint)self + 40) = start;
        int temp, temp2;
        // The two values are mirror images: a non-zero manual_edited sets bit 0 and removes
        // nothing, while zero sets nothing and removes bit 0. Other flag bits are untouched either
        // way.
        if (manual_edited == 0) {
            temp2 = 1;
        } else {
            temp2 = 0;
        }
        if (manual_edited != 0) {
            temp = 1;
        } else {
            temp = 0;
        }
        UpdateLabelFlags(self, (uint)temp, (uint)temp2);
    }

    /// <summary>
    /// Reports bit 0 of the flag word as 1 or 0, the bit maintained by SetLabelStartPosition.
    /// </summary>
    internal static unsafe int IsLabelManualEdited(FONO_LABEL_INFO* self) {
        int returnValue;
        if (HasLabelFlags(self, 1) != 0) {
            returnValue = 1;
        } else {
            returnValue = 0;
        }
        return returnValue;
    }

    /// <summary>
    /// SetLabelPosition and SetLabelCursorPosition both write offset 44, so the most recent call
    /// wins.
    /// </summary>
    internal static unsafe void SetLabelPosition(FONO_LABEL_INFO* self, int pos) {
        *(int*)((nint)self + 44) = pos;
    }

    internal static unsafe void SetLabelCursorPosition(FONO_LABEL_INFO* self, int pos) {
        *(int*)((nint)self + 44) = pos;
    }

    /// <summary>
    /// The subobject at offset 52 is cleared by omm; the scalar fields are left as they are.
    /// </summary>
    internal static unsafe void ClearLabelSubobject(FONO_LABEL_INFO* self) {
        omm((Std.LabelSubobject*)((nint)self + 52));
    }

    /// <summary>
    /// Reads the first intro part at offset 28 without clamping.
    /// </summary>
    internal static unsafe int GetIntroPart1(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 28);
        return returnValue;
    }

    internal static unsafe int GetIntroPart2(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 32);
        return returnValue;
    }

    internal static unsafe int GetIntroPart3(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 36);
        return returnValue;
    }

    /// <summary>
    /// Reads the int at offset 8, the same field SetOutroLength writes.
    /// </summary>
    internal static unsafe int GetOutroLength(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 8);
        return returnValue;
    }

    /// <summary>
    /// Returns the first intro part, or 0 when it is negative.
    /// </summary>
    internal static unsafe int GetIntroPart1Clamped(FONO_LABEL_INFO* self) {
        int returnValue;
        if (0 > GetIntroPart1Raw(self)) {
            returnValue = 0;
        } else {
            returnValue = GetIntroPart1Raw(self);
        }
        return returnValue;
    }

    /// <summary>
    /// Clamps the sum of parts 1 and 2 to 0 or above. For example, 5 and -8 give 0, and 5 and 3
    /// give 8.
    /// </summary>
    internal static unsafe int GetIntroTwoPartsClamped(FONO_LABEL_INFO* self) {
        int returnValue;
        if (0 > GetIntroSumTwo(self)) {
            returnValue = 0;
        } else {
            returnValue = GetIntroSumTwo(self);
        }
        return returnValue;
    }

    /// <summary>
    /// Clamps the sum of all three parts to 0 or above. For example, 4, 3 and -2 give 5.
    /// </summary>
    internal static unsafe int GetIntroAllPartsClamped(FONO_LABEL_INFO* self) {
        int returnValue;
        if (0 > GetIntroSumThree(self)) {
            returnValue = 0;
        } else {
            returnValue = GetIntroSumThree(self);
        }
        return returnValue;
    }

    /// <summary>
    /// Returns 0 when part 1 is exactly 0; otherwise returns the clamped part 1.
    /// </summary>
    internal static unsafe int GetIntroPart1Gated(FONO_LABEL_INFO* self) {
        int returnValue;
        if (GetIntroPart1(self) != 0) {
            returnValue = GetIntroPart1Clamped(self);
        } else {
            returnValue = 0;
        }
        return returnValue;
    }

    /// <summary>
    /// Gated on part 2 but returns the clamped running sum of parts 1 and 2. For example, parts 10
    /// and 0 give 0, while 10 and 2 give 12.
    /// </summary>
    internal static unsafe int GetIntroPart2Gated(FONO_LABEL_INFO* self) {
        int returnValue;
        if (GetIntroPart2(self) != 0) {
            returnValue = GetIntroTwoPartsClamped(self);
        } else {
            returnValue = 0;
        }
        return returnValue;
    }

    /// <summary>
    /// Gated on part 3 being non-zero and returning the clamped sum of all three. For example, 1, 2
    /// and 0 give 0, while 1, 2 and 3 give 6.
    /// </summary>
    internal static unsafe int GetIntroPart3Gated(FONO_LABEL_INFO* self) {
        int returnValue;
        if (GetIntroPart3(self) != 0) {
            returnValue = GetIntroAllPartsClamped(self);
        } else {
            returnValue = 0;
        }
        return returnValue;
    }

    /// <summary>
    /// Ungated total: the clamped sum of all three intro parts, returned even when part 3 is 0.
    /// </summary>
    internal static unsafe int GetTotalIntro(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = GetIntroAllPartsClamped(self);
        return returnValue;
    }

    internal static unsafe int GetIntroPart1Raw(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 28);
        return returnValue;
    }

    /// <summary>
    /// Unclamped sum of the ints at offsets 28 and 32.
    /// </summary>
    internal static unsafe int GetIntroSumTwo(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 28) + *(int*)((nint)self + 32);
        return returnValue;
    }

    /// <summary>
    /// Unclamped sum of the three intro ints at offsets 28, 32 and 36. It is the value the clamped
    /// and gated totals build on.
    /// </summary>
    internal static unsafe int GetIntroSumThree(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 28) + *(int*)((nint)self + 32) + *(int*)((nint)self + 36);
        return returnValue;
    }

    /// <summary>
    /// GetRollInRaw, GetRollInValue and GetRollInSetting all read the same int at offset 20,
    /// without clamping.
    /// </summary>
    internal static unsafe int GetRollInRaw(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 20);
        return returnValue;
    }

    /// <summary>
    /// The roll-out value lives in the first 4 bytes of the label structure.
    /// </summary>
    internal static unsafe int GetRollOut(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)self;
        return returnValue;
    }

    /// <summary>
    /// GetFadeInRaw, GetFadeInValue and GetFadeInSetting all read offset 24.
    /// </summary>
    internal static unsafe int GetFadeInRaw(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 24);
        return returnValue;
    }

    /// <summary>
    /// Reads the fade-out int at offset 4.
    /// </summary>
    internal static unsafe int GetFadeOut(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 4);
        return returnValue;
    }

    internal static unsafe int GetRollInValue(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 20);
        return returnValue;
    }

    internal static unsafe int GetFadeInValue(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 24);
        return returnValue;
    }

    internal static unsafe int GetRollInSetting(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 20);
        return returnValue;
    }

    internal static unsafe int GetFadeInSetting(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 24);
        return returnValue;
    }

    /// <summary>
    /// Reads offset 44, the same field returned by GetLabelCursorPosition.
    /// </summary>
    internal static unsafe int GetLabelPosition(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 44);
        return returnValue;
    }

    internal static unsafe int GetLabelCursorPosition(FONO_LABEL_INFO* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 44);
        return returnValue;
    }

    /// <summary>
    /// Each intro setter stores its part unclamped and echoes the value back. Clamping only happens
    /// on the read side.
    /// </summary>
    internal static unsafe int SetIntroPart1(FONO_LABEL_INFO* self, int intro1) {
        *(int*)((nint)self + 28) = intro1;
        int returnValue;
        returnValue = intro1;
        return returnValue;
    }

    internal static unsafe int SetIntroPart2(FONO_LABEL_INFO* self, int intro2) {
        *(int*)((nint)self + 32) = intro2;
        int returnValue;
        returnValue = intro2;
        return returnValue;
    }

    internal static unsafe int SetIntroPart3(FONO_LABEL_INFO* self, int intro3) {
        *(int*)((nint)self + 36) = intro3;
        int returnValue;
        returnValue = intro3;
        return returnValue;
    }

    /// <summary>
    /// Writes offset 8 and returns the stored value.
    /// </summary>
    internal static unsafe int SetOutroLength(FONO_LABEL_INFO* self, int outro) {
        *(int*)((nint)self + 8) = outro;
        int returnValue;
        returnValue = outro;
        return returnValue;
    }

    /// <summary>
    /// Zeroes parts 3 and 2 and stores intro as part 1, so the total afterwards equals the clamped
    /// intro. For example, -4 leaves a total of 0.
    /// </summary>
    internal static unsafe int SetIntroReset(FONO_LABEL_INFO* self, int intro) {
        *(int*)((nint)self + 36) = 0;
        *(int*)((nint)self + 32) = 0;
        *(int*)((nint)self + 28) = intro;
        int returnValue;
        returnValue = intro;
        return returnValue;
    }

    /// <summary>
    /// Stores roll_in as given, negative values included; SetRollInClamped is the variant that
    /// floors at 0.
    /// </summary>
    internal static unsafe int SetRollIn(FONO_LABEL_INFO* self, int roll_in) {
        *(int*)((nint)self + 20) = roll_in;
        int returnValue;
        returnValue = roll_in;
        return returnValue;
    }

    /// <summary>
    /// Writes the first 4 bytes and returns roll_out.
    /// </summary>
    internal static unsafe int SetRollOut(FONO_LABEL_INFO* self, int roll_out) {
        *(int*)self = roll_out;
        int returnValue;
        returnValue = roll_out;
        return returnValue;
    }

    /// <summary>
    /// SetFadeIn and SetFadeInAlt both store the value at offset 24 and return it.
    /// </summary>
    internal static unsafe int SetFadeIn(FONO_LABEL_INFO* self, int fade_in) {
        *(int*)((nint)self + 24) = fade_in;
        int returnValue;
        returnValue = fade_in;
        return returnValue;
    }

    /// <summary>
    /// Writes offset 4 and returns fade_out.
    /// </summary>
    internal static unsafe int SetFadeOut(FONO_LABEL_INFO* self, int fade_out) {
        *(int*)((nint)self + 4) = fade_out;
        int returnValue;
        returnValue = fade_out;
        return returnValue;
    }

    internal static unsafe int SetFadeInAlt(FONO_LABEL_INFO* self, int fade_in) {
        *(int*)((nint)self + 24) = fade_in;
        int returnValue;
        returnValue = fade_in;
        return returnValue;
    }

    /// <summary>
    /// Floors the value at 0 before storing, and returns the stored value rather than the argument.
    /// For example, -5 stores and returns 0, and 7 stores and returns 7.
    /// </summary>
    internal static unsafe int SetRollInClamped(FONO_LABEL_INFO* self, int roll_in) {
        int temp;
        if (0 > roll_in) {
            temp = 0;
        } else {
            temp = roll_in;
        }
        *(int*)((nint)self + 20) = temp;
        int returnValue;
        returnValue = temp;
        return returnValue;
    }

    /// <summary>
    /// Performs the same floor-at-zero store to offset 20 as SetRollInClamped.
    /// </summary>
    internal static unsafe int SetRollInClampedAlt(FONO_LABEL_INFO* self, int roll_in) {
        int temp;
        if (0 > roll_in) {
            temp = 0;
        } else {
            temp = roll_in;
        }
        *(int*)((nint)self + 20) = temp;
        int returnValue;
        returnValue = temp;
        return returnValue;
    }

    /// <summary>
    /// Copies the thirteen 32-bit fields from offset 0 through 48, covering the timing values,
    /// start, position and flags. It then assigns the subobject at offset 52 with oml.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe FONO_LABEL_INFO* AssignLabelInfo(FONO_LABEL_INFO* self, FONO_LABEL_INFO* source) {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        // The subobject needs its own assignment call, since it is not a plain 32-bit field.
        oml((Std.LabelSubobject*)((nint)self + 52), (Std.LabelSubobject*)((nint)source + 52));
        return self;
    }

    /// <summary>
    /// Same field-by-field copy as AssignLabelInfo, except that the subobject at 52 is copied with
    /// CopyAssignLinkedList instead of oml.
    /// </summary>
    internal static unsafe FONO_LABEL_INFO* CopyLabelInfo(FONO_LABEL_INFO* self, FONO_LABEL_INFO* source) {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        CopyAssignLinkedList((Std.LabelSubobject*)((nint)self + 52), (Std.LabelSubobject*)((nint)source + 52));
        FONO_LABEL_INFO* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// The attribute's name is a dual string at offset 28; this returns its wide part.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetAttribWideName(PH_ATTRIB_VAL* self) {
        NativeStrings.Bounds* returnValue;
        returnValue = GetWidePart((UStr*)((nint)self + 28));
        return returnValue;
    }

    /// <summary>
    /// Hands the dual string at offset 28 and the new wide name to CopyStringValue.
    /// </summary>
    internal static unsafe void SetAttribWideName(PH_ATTRIB_VAL* self, NativeStrings.Bounds* name_w) {
        CopyStringValue((UStr*)((nint)self + 28), name_w);
    }

    /// <summary>
    /// Returns the ANSI part of the name string at offset 28.
    /// </summary>
    internal static unsafe NativeStrings.AnsiString* GetAttribAnsiName(PH_ATTRIB_VAL* self) {
        NativeStrings.AnsiString* returnValue;
        returnValue = GetAnsiPart((UStr*)((nint)self + 28));
        return returnValue;
    }

    /// <summary>
    /// Sets the name through AssignFromAnsi, so the wide part of the name is rebuilt as well.
    /// </summary>
    internal static unsafe void SetAttribAnsiName(PH_ATTRIB_VAL* self, NativeStrings.AnsiString* name_a) {
        AssignFromAnsi((UStr*)((nint)self + 28), name_a);
    }

    /// <summary>
    /// Copies the int fields at offsets 20, 12 and 16, then the name at offset 28 through
    /// CopyDualString, and last the int at offset 24.
    /// </summary>
    internal static unsafe PH_ATTRIB_VAL* AssignAttribValue(PH_ATTRIB_VAL* self, PH_ATTRIB_VAL* el) {
        *(int*)((nint)self + 20) = *(int*)((nint)el + 20);
        *(int*)((nint)self + 12) = *(int*)((nint)el + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)el + 16);
        CopyDualString((UStr*)((nint)self + 28), (UStr*)((nint)el + 28));
        *(int*)((nint)self + 24) = *(int*)((nint)el + 24);
        PH_ATTRIB_VAL* returnValue;
        returnValue = self;
        return returnValue;
    }

    /// <summary>
    /// The order value is the int at offset 20, the first field AssignAttribValue copies.
    /// </summary>
    internal static unsafe int GetAttribOrder(PH_ATTRIB_VAL* self) {
        int returnValue;
        returnValue = *(int*)((nint)self + 20);
        return returnValue;
    }

    /// <summary>
    /// Overwrites offset 20 with the given order.
    /// </summary>
    internal static unsafe void SetAttribOrder(PH_ATTRIB_VAL* self, int order) {
        *(int*)((nint)self + 20) = order;
    }
}
