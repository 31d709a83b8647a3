/*
 * Bridges native SJM/NJM structures and managed code. Static helpers in SjmGlobals find pages by
 * id, copy GPI records, resolve native handles to managed IPlayer objects, and open EditProp
 * dialogs for buttons and pages. They also turn native notifications into
 * PropertyChangedExtendedEventArgs raised on SjmManager.Instance.Emc. Each notification reads its
 * sender name from the string at byte offset 8 of the NjmNotify. Fixed-size native structs hand
 * their assign and release work back to SjmGlobals functions. CommercialImportAction describes an
 * action from localized resources and creates CommercialImportArgs with default values that can be
 * cloned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using D3API.Common.Forms;
using Solrovan;
using Solrovan.Plugins;
using NJM;
using NJM.Model;
using SjmNjm;

internal unsafe partial class SjmGlobals
{
    internal static bool MatchLayoutInfo(j.__l8.bar* predicate, SJM_LAY_INFO* info)
    {
        var result = true;
        return result;
    }

    /// <summary>
    /// Scans the array in index order while index is below the count ezf gives for it. Each page's
    /// int at byte offset 8 is compared with id cast to int, and the first match is returned. An
    /// empty array, or one with no match, returns null. Example: id 5 returns the first page whose
    /// offset-8 field holds 5.
    /// </summary>
    internal static SJM_PAGE* FindPage(SJM_PAGE_ARR* src, uint id)
    {
        for (var index = 0; index < ezf((asq*)src); index++)
        {
            // This offset-8 field is the same one NotifyPageChanged reports as the page id.
            if (*(int*)((nint)eza((aso*)src, index) + 8) == (int)id)
            {
                return eza((aso*)src, index);
            }
        }

        return null;
    }

    internal static void DestroyBasic(std.bas* basic)
    {
        fdo((std.bbm*)basic);
    }

    /// <summary>
    /// Copies the first 4 bytes through evk as a NativeRef4, then the uint at offset 4 and the byte
    /// at offset 8. Bytes after offset 8 are not touched. Returning target lets the call be used as
    /// an expression.
    /// </summary>
    internal static BeatPlayerGpiInfo.GPI* CopyGpi(BeatPlayerGpiInfo.GPI* target, BeatPlayerGpiInfo.GPI* source)
    {
        evk((ATL.NativeRef4*)target, (ATL.NativeRef4*)source);
        *(uint*)((nint)target + 4) = *(uint*)((nint)source + 4);
        *(byte*)((nint)target + 8) = *(byte*)((nint)source + 8);

        BeatPlayerGpiInfo.GPI* result = target;
        return result;
    }

    /// <summary>
    /// When fek reports false the result is null. Otherwise the handle from fel is resolved to its
    /// managed object. The as-cast also yields null when that object does not implement IPlayer.
    /// </summary>
    internal static IPlayer GetPlayer(Value* src)
    {
        IPlayer player;
        object target = default;
        IPlayer candidate = default;

        if (!fek(src))
        {
            player = default;
        }
        else
        {
            target = GetObjectFromHandle(fel(src));
            candidate = target as IPlayer;
            player = candidate;
        }

        return player;
    }

    internal static void CreateSjmPlayer(OBJ_SJM* player)
    {
        SjmPlayer sjmPlayer = default;
        // The SjmPlayer returned by OnCreateSjm is not kept or returned here.
        sjmPlayer = SjmManager.Instance.OnCreateSjm(player);
    }

    internal static void DestroySjmPlayer(OBJ_SJM* player)
    {
        SjmManager.Instance.OnDestroySjm(player);
    }

    /// <summary>
    /// Every Notify method follows the same pattern: property name, sender name taken from offset 8
    /// of notify, and new value. The event is raised with a null sender.
    /// </summary>
    internal static void NotifyLayoutChanged(NjmNotify* notify, SJM_LAYOUT* layout)
    {
        PropertyChangedExtendedEventArgs args = default;
        ILayout newLayout = default;

        // The layout is converted before the args are built, so the event carries the managed
        // ILayout rather than the native pointer.
        newLayout = LayoutFromSjm(layout);
        args = new PropertyChangedExtendedEventArgs("CurrentLayout", new string(eub((ATL.gc*)((nint)notify + 8))), newLayout);

        SjmManager.Instance.Emc.OnPropertyChanged(default(object), args);
    }

    internal static void NotifyPageChanged(NjmNotify* notify, SJM_PAGE* page)
    {
        string pageId;
        PropertyChangedExtendedEventArgs args = default;

        // A null page is reported as the string "0". Otherwise the offset-8 id is formatted, so id
        // 42 becomes "42".
        if (page != null)
        {
            var id = *(int*)((nint)page + 8);
            pageId = id.ToString();
        }
        else
        {
            pageId = "0";
        }

        args = new PropertyChangedExtendedEventArgs("CurrentPageId", new string(eub((ATL.gc*)((nint)notify + 8))), pageId);

        SjmManager.Instance.Emc.OnPropertyChanged(default(object), args);
    }

    internal static void NotifySliderPosition(NjmNotify* notify, double value)
    {
        PropertyChangedExtendedEventArgs args = default;

        // The double is narrowed to float, so digits beyond float precision are dropped, for
        // example 0.123456789 becomes about 0.1234568.
        args = new PropertyChangedExtendedEventArgs("SliderPosition", new string(eub((ATL.gc*)((nint)notify + 8))), (float)value);
        SjmManager.Instance.Emc.OnPropertyChanged(default(object), args);
    }

    internal static void NotifyNeedToRefresh(NjmNotify* notify, bool new_state)
    {
        PropertyChangedExtendedEventArgs args = default;

        args = new PropertyChangedExtendedEventArgs("NeedToRefresh", new string(eub((ATL.gc*)((nint)notify + 8))), new_state);
        SjmManager.Instance.Emc.OnPropertyChanged(default(object), args);
    }

    internal static void NotifyPlayingButtons(NjmNotify* notify, BEAT_PLAYER_INFO* info)
    {
        PropertyChangedExtendedEventArgs args;
        CommonJmPlayingState state = default;

        // The int at byte offset 4 of notify is passed together with info to build the playing
        // state.
        state = PlayingStateFromPlayerInfo(*(int*)((nint)notify + 4), info);

        args = new PropertyChangedExtendedEventArgs("PlayingButtons", new string(eub((ATL.gc*)((nint)notify + 8))), state);

        SjmManager.Instance.Emc.OnPropertyChanged(default(object), args);
    }

    /// <summary>
    /// Deserializes AdvancedButtonFields from the string at byte offset 188 of the button and shows
    /// it in a modal EditProp. The same fields instance given to the dialog is later handed to
    /// UpdateButton. Only DialogResult.OK writes back and returns true. Any other result returns
    /// false and leaves the button unchanged.
    /// </summary>
    internal static bool EditButton(SJM_BUTTON* button)
    {
        AdvancedButtonFields fields = default;
        bool result;
        EditProp dialog = default;

        fields = SerializerHelper.ObjectFromString<AdvancedButtonFields>(new string(eub((ATL.gc*)((nint)button + 188))), null);

        dialog = new EditProp(fields);

        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            result = false;
        }
        else
        {
            UpdateButton(button, fields);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Works like EditButton but reads AdvancedPageFields from offset 388 and writes back through
    /// UpdatePage; the parameter named button is a page.
    /// </summary>
    internal static bool EditPage(SJM_PAGE* button)
    {
        AdvancedPageFields fields = default;
        bool result;
        EditProp dialog = default;

        fields = SerializerHelper.ObjectFromString<AdvancedPageFields>(new string(eub((ATL.gc*)((nint)button + 388))), null);

        dialog = new EditProp(fields);

        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            result = false;
        }
        else
        {
            UpdatePage(button, fields);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Reads only a 32-bit int from handle, so the stored GCHandle value must fit in 32 bits.
    /// Converting a zero IntPtr to GCHandle throws InvalidOperationException.
    /// </summary>
    [SecuritySafeCritical]
    internal static object GetObjectFromHandle(bbs* handle)
    {
        object target;
        var pointer = new IntPtr(*(int*)handle);
        var gcHandle = (GCHandle)pointer;
        target = gcHandle.Target;

        return target;
    }

    internal static void ReleaseBasicWrapper(std.bbt* basic)
    {
        // Casts the pointer type and defers to ReleaseBasicCore, which in turn passes it to fei.
        ReleaseBasicCore((std.bbu*)basic);
    }

    internal static void ReleaseBasicCore(std.bbu* basic)
    {
        fei((std.bcc*)basic);
    }

    /// <summary>
    /// Always releases the reference through eua, then frees its memory only when bit 0 of flags is
    /// set. Example: flags 1 releases and deletes, flags 0 releases only. The pointer is returned
    /// either way, so after a delete the caller must not dereference it.
    /// </summary>
    internal static void* DestroyObject(ATL.NativeRef4* reference, uint flags)
    {
        eua(reference);
        if ((flags & 1u) != 0)
        {
            delete(reference);
        }
        void* result = reference;
        return result;
    }
}

namespace std
{
    /// <summary>
    /// Opaque 24-byte native value; copying goes through div and release through diw.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [UnsafeValueType]
    internal struct NativeBuffer24
    {
        [SpecialName]
        unsafe public static void AssignFromBuffer(NativeBuffer24* target, NativeBuffer24* source)
        {
            SjmGlobals.div(target, source);
        }

        [SpecialName]
        unsafe public static void ReleaseBuffer(NativeBuffer24* buffer)
        {
            SjmGlobals.diw(buffer);
        }
    }
}

namespace ATL
{
    /// <summary>
    /// Opaque 4-byte native reference; evj copies it and eua releases it, the same eua used by
    /// DestroyObject and CopyGpi's counterpart paths.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct NativeRef4
    {
        [SpecialName]
        unsafe public static void AssignFromRef(NativeRef4* target, NativeRef4* source)
        {
            SjmGlobals.evj(target, source);
        }

        [SpecialName]
        unsafe public static void ReleaseRef(NativeRef4* reference)
        {
            SjmGlobals.eua(reference);
        }
    }
}

namespace std
{
    /// <summary>
    /// Opaque 24-byte native value; dix copies it and diy releases it.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [UnsafeValueType]
    internal struct NativeVector24
    {
        [SpecialName]
        unsafe public static void AssignFromVector(NativeVector24* target, NativeVector24* source)
        {
            SjmGlobals.dix(target, source);
        }

        [SpecialName]
        unsafe public static void ReleaseVector(NativeVector24* vector)
        {
            SjmGlobals.diy(vector);
        }
    }

    /// <summary>
    /// Has no explicit size; the only operation is assignment through dhv.
    /// </summary>
    [NativeCppClass]
    internal struct NativeCounter
    {
        [SpecialName]
        unsafe public static void AssignFromCounter(NativeCounter* target, NativeCounter* source)
        {
            SjmGlobals.dhv(target, source);
        }
    }
}

/// <summary>
/// Opaque 8-byte native value whose only operation is assignment through dhw.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProgressorPass
{
    [SpecialName]
    unsafe public static void AssignFromPass(ProgressorPass* target, ProgressorPass* source)
    {
        SjmGlobals.dhw(target, source);
    }
}

namespace Solrovan.Extenders
{
    public partial class CommercialImportAction : Solrovan.Actions.IAction, Solrovan.Actions.IActionDescription, Solrovan.Actions.IActionWithArgs, Solrovan.Actions.IProgressiveAction
    {
        /// <summary>
        /// Title and Description look up their keys in this resource set; ResourceManager.GetString
        /// returns null when a key is absent.
        /// </summary>
        private static System.Resources.ResourceManager resources = new System.Resources.ResourceManager("OBJS.CommercialImportAction", typeof(CommercialImportAction).Assembly);
        public CommercialImportAction() : base()
        { }

        /// <summary>
        /// Returns the action itself, since the class also implements IActionDescription.
        /// </summary>
        public virtual Solrovan.Actions.IActionDescription Info
        {
            get
            {
                Solrovan.Actions.IActionDescription result = this;
                return result;
            }
        }

        /// <summary>
        /// Reports true for every target and arguments, including null.
        /// </summary>
        public virtual bool CanDo(object target, object arguments)
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// The Requirement attribute ties Do to the main thread; the work is delegated to
        /// DoProgressive with null as its third argument.
        /// </summary>
        [Requirement("Thread", "Main")]
        public virtual void Do(object target, object arguments)
        {
            DoProgressive(target, arguments, null);
        }

        public virtual string UID
        {
            get
            {
                string result = "CommercialImportExtender";
                return result;
            }
            // UID is a fixed string, so any attempt to set it throws FentetorException.
            set
            {
                throw new FentetorException("Do not set UID for actions");
            }
        }

        public virtual string Title
        {
            get
            {
                string result = resources.GetString("Title");
                return result;
            }
        }

        public virtual string Description
        {
            get
            {
                string result = resources.GetString("Description");
                return result;
            }
        }

        /// <summary>
        /// Each call returns a fresh CommercialImportArgs holding the constructor defaults.
        /// </summary>
        public virtual System.ICloneable CreateArgObject()
        {
            System.ICloneable result = new CommercialImportArgs();
            return result;
        }

        public partial class CommercialImportArgs : System.ICloneable, Solrovan.IntegrationContracts.IVCSerializable, Solrovan.IntegrationContracts.IVCDeserializable
        {
            private int dayOffset;

            /// <summary>
            /// Holds a boxed TimeSpan typed as System.ValueType, so the property grid can edit it
            /// through TimeSpanEditor.
            /// </summary>
            private System.ValueType timeIntervalBegin;

            private System.ValueType timeIntervalEnd;

            private System.Collections.Generic.List<string> schedules;

            /// <summary>
            /// Defaults are day offset 1, an interval from 0 seconds to 86399 seconds, and an empty
            /// schedule list.
            /// </summary>
            internal CommercialImportArgs() : base()
            {
                System.TimeSpan end;
                System.TimeSpan begin = System.TimeSpan.FromSeconds(0);
                this.dayOffset = 1;

                this.timeIntervalBegin = begin;
                // 86399 seconds is 24 × 3600 − 1, which is 23:59:59, the last whole second of a
                // day.
                end = System.TimeSpan.FromSeconds(86399);
                this.timeIntervalEnd = end;
                this.schedules = new System.Collections.Generic.List<string>();
            }

            [Solrovan.Helpers.LocalizedDescriptionAttribute("DayOffsetDescription", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [NetHelpers.Localized.LocalizedDisplayNameAttribute("DayOffset", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            public virtual int DayOffset
            {
                get
                {
                    int result = this.dayOffset;
                    return result;
                }
                set
                {
                    this.dayOffset = value;
                }
            }

            [Solrovan.Helpers.LocalizedDescriptionAttribute("TimeIntervalBeginDescription", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [NetHelpers.Localized.LocalizedDisplayNameAttribute("TimeIntervalBegin", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [System.ComponentModel.Editor(typeof(D3API.Common.GridEditors.TimeSpanEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public virtual System.ValueType TimeIntervalBegin
            {
                get
                {
                    System.ValueType result = this.timeIntervalBegin;
                    return result;
                }
                set
                {
                    this.timeIntervalBegin = value;
                }
            }

            [Solrovan.Helpers.LocalizedDescriptionAttribute("TimeIntervalEndDescription", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [NetHelpers.Localized.LocalizedDisplayNameAttribute("TimeIntervalEnd", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [System.ComponentModel.Editor(typeof(D3API.Common.GridEditors.TimeSpanEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public virtual System.ValueType TimeIntervalEnd
            {
                get
                {
                    System.ValueType result = this.timeIntervalEnd;
                    return result;
                }
                set
                {
                    this.timeIntervalEnd = value;
                }
            }

            [Solrovan.Helpers.LocalizedDescriptionAttribute("SchedulesDescription", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [NetHelpers.Localized.LocalizedDisplayNameAttribute("Schedules", typeof(CommercialImportArgs), "OBJS.CommercialImportAction")]
            [System.ComponentModel.TypeConverter(typeof(D3API.Common.GridEditors.CsvConverter))]
            [System.ComponentModel.Editor(typeof(D3API.Common.GridEditors.ScheduleSelector), typeof(System.Drawing.Design.UITypeEditor))]
            [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
            public virtual System.Collections.Generic.List<string> Schedules
            {
                get
                {
                    System.Collections.Generic.List<string> result = this.schedules;
                    return result;
                }
                set
                {
                    this.schedules = value;
                }
            }

            /// <summary>
            /// DayOffset and the two interval boxes are assigned directly. Schedules is copied into
            /// a new list, so adding to or removing from the clone's list does not change the
            /// original. The strings themselves are shared. A null Schedules makes the List
            /// constructor throw ArgumentNullException.
            /// </summary>
            public virtual object Clone()
            {
                CommercialImportArgs copy = null;

                copy = new CommercialImportArgs();
                copy.DayOffset = DayOffset;

                copy.TimeIntervalBegin = TimeIntervalBegin;
                copy.TimeIntervalEnd = TimeIntervalEnd;
                copy.Schedules = new System.Collections.Generic.List<string>(Schedules);
                object result = copy;
                return result;
            }
        }
    }
}
