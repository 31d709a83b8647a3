/*
 * Tracks the state of a set of commutator outputs, keyed by output Id, and turns successive
 * snapshots into per-output differences and log rows. FillFromEvent parses an incoming event into
 * a sorted map. FindDifference then walks that map in step with a newer state's map to build a
 * DiffCollection, and ApplyDiff folds those differences back into the stored state.
 * SetCalculatedStates derives the combined abnormal text and the reserve flag. Each Diff can
 * become an OutStateRecord, whose named columns match the field list the CSV writer is built with.
 */
using Solrovan;
using Solrovan.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace Bribenor {
    /// <summary>
    /// Pairs the before and after values for one key. A null Previous marks an addition and a null
    /// New marks a removal, which is how ApplyDiff and OutStateRecord tell the cases apart.
    /// </summary>
    class Diff<TKey, TVal> {
        public TKey Name;
        public TVal Previous;
        public TVal New;

        public Diff(TKey key, TVal prev, TVal cur) {
            Name = key;
            Previous = prev;
            New = cur;
        }
    }
    /// <summary>
    /// Holds at most one Diff per key, because KeyedCollection throws when a second item with the
    /// same Name is added; IsChanged is a lookup by key.
    /// </summary>
    class DiffCollection<TKey, TVal> : KeyedCollection<TKey, Diff<TKey, TVal>> {
        protected override TKey GetKeyForItem(Diff<TKey, TVal> item) {
            return item.Name;
        }
        public bool IsChanged(TKey what) {
            return base.Contains(what);
        }
    }
    /// <summary>
    /// Wraps an enumerator so that Valid and Value describe the current element. The constructor
    /// already advances to the first element, so a fresh Iter over an empty sequence is invalid at
    /// once.
    /// </summary>
    class Iter<T> {
        IEnumerator<T> Enumer;
        public Iter(IEnumerator<T> enumer) {
            Enumer = enumer;
            Next();
        }
        public T Value { get { return Enumer.Current; } }
        public bool Valid { get { return _Valid; } }
        public bool First() {
            Enumer.Reset();
            return _Valid = Enumer.MoveNext();
        }
        public bool Next() {
            return _Valid = Enumer.MoveNext();
        }
        bool _Valid;
    }

    /// <summary>
    /// Turns one output Diff into a row of named columns for the CSV log. Id and Name come from
    /// New, or from Previous when the output was removed, while the source, reserve and abnormal
    /// columns are filled only when New exists.
    /// </summary>
    class OutStateRecord : IRecordObject {
        DateTime Dt = DateTime.Now;
        Dictionary<string, string> Rd = new Dictionary<string, string>();

        public OutStateRecord(Diff<string, OutState> diff, EvtTypeEnum evt_type) {
            var cur = diff.New ?? diff.Previous;
            Rd["DateTime"] = Dt.ToString("yyyy-MM-dd HH:mm:ss.f");
            Rd["Id"] = cur.Info.Id;
            Rd["Name"] = cur.Info.Name;

            switch (evt_type) {
                case EvtTypeEnum.EvtInitialState:
                    Rd["EvtType"] = "Статус"; break;
                case EvtTypeEnum.EvtReserve:
                    Rd["EvtType"] = "Сигнал"; break;
                case EvtTypeEnum.EvtSwitch:
                    Rd["EvtType"] = "Вход"; break;
                case EvtTypeEnum.EvtAbnormal:
                    bool is_abn = !string.IsNullOrEmpty(diff.New.Info.Abnormal);
                    Rd["EvtType"] = is_abn ? "АВАРИЯ" : "Норма";
                    break;
                case EvtTypeEnum.EvtSetup:
                    // A removed output has no New, so its source columns are taken from Previous
                    // here; the block below is skipped for it.
                    if (diff.New == null) {
                        Rd["EvtType"] = "Удален"; Rd["SrcId"] = diff.Previous.Info.SrcName; Rd["SrcName"] = diff.Previous.Info.SrcUserName;
                    } else if (diff.Previous == null)
                        Rd["EvtType"] = "Статус";
                    break;
            }
            if (diff.New != null) {
                Rd["Reserve"] = diff.New.Info.Reserve ? "Резерв" : "Программа";
                Rd["SrcId"] = diff.New.Info.SrcName;
                Rd["SrcName"] = diff.New.Info.SrcUserName;
                Rd["SrcRtpn"] = diff.New.Info.SrcRtpn.ToString();
                Rd["Abnormal"] = string.IsNullOrEmpty(diff.New.Info.Abnormal) ? "" : ("Авария:" + diff.New.Info.Abnormal);
            }
        }

        /// <summary>
        /// The order of this list is the column order of the CSV file, and MinLength is the width
        /// each value is left-padded to.
        /// </summary>
        static public List<CsvLogWriter.FieldInfo> GetAvailableFields() {
            return new List<CsvLogWriter.FieldInfo> {
                new CsvLogWriter.FieldInfo{Key = "DateTime", MinLength = 19},
                new CsvLogWriter.FieldInfo{Key = "Id", MinLength = 8},
                new CsvLogWriter.FieldInfo{Key = "Name", MinLength = 16},
                new CsvLogWriter.FieldInfo{Key = "EvtType", MinLength = 8},
                new CsvLogWriter.FieldInfo{Key = "Reserve", MinLength = 10},
                new CsvLogWriter.FieldInfo{Key = "Abnormal", MinLength = 10},
                new CsvLogWriter.FieldInfo{Key = "SrcName", MinLength = 16},
                new CsvLogWriter.FieldInfo{Key = "SrcId", MinLength = 8},
                new CsvLogWriter.FieldInfo{Key = "SrcRtpn", MinLength = 8},
            };
        }

        public Dictionary<string, string> Data { get { return Rd; } }
        public DateTime RecordTime { get { return Dt; } }

        public bool StartNewFile {
            get { return false; }
        }
    }

    class MyRecord : IRecordObject {
        DateTime Dt = DateTime.Now;
        Dictionary<string, string> Rd = new Dictionary<string, string>();

        public MyRecord() {
            Rd["aaa"] = "bbb";
        }

        public Dictionary<string, string> Data { get { return Rd; } }
        public DateTime RecordTime { get { return Dt; } }

        public bool StartNewFile
        {
            get { return false; }
        }
    }

    class OutState {
        public Solrovan.ManagedPlugins.BRIBENOR.OutInfoStruct Info;
        public OutState(IValueContainer ch_node) {
            Info = new Solrovan.ManagedPlugins.BRIBENOR.OutInfoStruct(ch_node);
        }
        //---
        public bool Differs(OutState other) {
            // Only the abnormal text, the source Rtpn and the reserve flag count as a change, so
            // an output whose other Info fields differ yields no Diff.
            return Info.Abnormal != other.Info.Abnormal
                || Info.SrcRtpn != other.Info.SrcRtpn
                || Info.Reserve != other.Info.Reserve;
        }
    }

    class CommStateDiffType {
        public DiffCollection<string, OutState> OutDiffs = new DiffCollection<string, OutState>();
    }

    class CommutatorStateType {
        string _Abnormal = "";
        /// <summary>
        /// True when the last event carried only changed outputs (its DIFFERENCE value was
        /// non-zero). In that case an output missing from the event is not reported as removed.
        /// </summary>
        public bool DeltaState = true;
        public bool FullState {
            get { return !DeltaState; }
        }
        SortedDictionary<string, OutState> OutputsState = new SortedDictionary<string, OutState>();
        //---

        public void FillFromEvent(IEvent evt) {
            // The map is rebuilt from scratch, and SortedDictionary.Add throws if the event lists
            // the same Id twice.
            OutputsState.Clear();
            _Abnormal = ((evt as IValueContainer).GetValue("Abnormal") ?? "").ToString();
            foreach (IValueContainer ch in (evt as IEnumerable)) {
                var out_state = new OutState(ch);
                OutputsState.Add(out_state.Info.Id, out_state);
            }
            // A missing DIFFERENCE value counts as 0, so such an event is treated as a full state.
            DeltaState = Convert.ToInt32((evt as IValueContainer).GetValue("DIFFERENCE") ?? 0) != 0;
        }
        //---
        public CommStateDiffType FindDifference(CommutatorStateType new_state) {
            // Merges the two Id-sorted maps in one pass. With old Ids A,B,D and new Ids B,C,D in a
            // full state: A before B gives a removal of A, B meets B and is checked with Differs,
            // D after C gives an addition of C, and D meets D and is checked.
            var res_diff = new CommStateDiffType();

            var it = new Iter<KeyValuePair<string, OutState>>(OutputsState.GetEnumerator());
            var nit = new Iter<KeyValuePair<string, OutState>>(new_state.OutputsState.GetEnumerator());
            while (it.Valid && nit.Valid) {
                var out_state = it.Value.Value;
                var n_out_state = nit.Value.Value;

                // Both maps use the default string comparer, so the old map's comparer orders both
                // sides alike. A negative cmp means the old Id has no partner in the new map, and
                // a positive cmp means the reverse.
                int cmp = OutputsState.Comparer.Compare(out_state.Info.Id, n_out_state.Info.Id);
                if (cmp == 0) {
                    // Both iterators advance before the comparison, which still uses the elements
                    // captured above.
                    it.Next(); nit.Next();
                    if (out_state.Differs(n_out_state)) {
                        res_diff.OutDiffs.Add(new Diff<string, OutState>(out_state.Info.Id, out_state, n_out_state));
                    }
                    continue;
                }

                if (cmp < 0) {  // Out state was removed. 
                    // Removals and additions are reported only against a full state; in a delta
                    // state an unmatched Id is just skipped.
                    if (new_state.FullState) {
                        res_diff.OutDiffs.Add(new Diff<string, OutState>(out_state.Info.Id, out_state, null));
                    }
                    it.Next();
                } else { if (cmp > 0) {// Out state was added
                        if (new_state.FullState) {
                            res_diff.OutDiffs.Add(new Diff<string, OutState>(n_out_state.Info.Id, null, n_out_state));
                        }
                        nit.Next();
                    }
                }
            }

            // Once one side runs out, whatever remains on the other side has no partner at all.
            if (new_state.FullState) {
                // All out states in old list are removed in new state.
                while (it.Valid) {
                    res_diff.OutDiffs.Add(new Diff<string, OutState>(it.Value.Value.Info.Id, it.Value.Value, null));
                    it.Next();
                }
                // All out states in new list are added otherwise.
                while (nit.Valid) {
                    res_diff.OutDiffs.Add(new Diff<string, OutState>(nit.Value.Value.Info.Id, null, nit.Value.Value));
                    nit.Next();
                }
            }
            return res_diff;
        }

        //---
        public void ApplyDiff(CommStateDiffType diff) {
            // Once a diff is applied, the stored map is treated as complete, so
            // SetCalculatedStates will run on it.
            DeltaState = false;

            // For a change, the new Info is copied into the Previous object. When the diff came
            // from this instance's FindDifference, that object is the one held in OutputsState, so
            // the entry is updated in place. An addition throws if the Id is already present.
            foreach (var diff_node in diff.OutDiffs) {
                if (diff_node.New != null && diff_node.Previous != null) {
                    //Changed
                    diff_node.Previous.Info = diff_node.New.Info;

                } else if (diff_node.Previous == null) {
                    // Added
                    OutputsState.Add(diff_node.Name, diff_node.New);

                } else if (diff_node.New == null) {
                    // Removed
                    OutputsState.Remove(diff_node.Name);
                }
            }
        }

        //---
        public void SetCalculatedStates() {
            // Totals are recomputed only for a full state, since a delta map lacks the unchanged
            // outputs. The commutator-level text comes first, and each abnormal output's text
            // follows on its own line. With an empty commutator text and outputs reading p and q,
            // the result is p, a newline, then q. TotalReserve becomes true if any output is in
            // reserve.
            if (!FullState)
                return;
            _TotalReserve = false;
            _TotalAbnormal = _Abnormal;

            foreach (var node in OutputsState) {
                if (node.Value.Info.IsAbnormal) {
                    if (!string.IsNullOrEmpty(_TotalAbnormal))
                        _TotalAbnormal += "\n";
                    _TotalAbnormal += node.Value.Info.Abnormal;
                }
                if (node.Value.Info.Reserve)
                    _TotalReserve = true;
            }
        }

        public bool IsTotalAbnormal { get { return !string.IsNullOrEmpty(_TotalAbnormal); } }
        public string TotalAbnormal { get { return _TotalAbnormal; } }                  // All BRIBENORNs abnormal state
        public bool TotalReserve { get { return _TotalReserve; } }                      // One KRAN in reserve
        string _TotalAbnormal = "";
        bool _TotalReserve = false;
    }
}
