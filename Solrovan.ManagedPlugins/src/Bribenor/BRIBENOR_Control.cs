/*
 * Hosts a settings panel as a plugin and watches one commutator module through the event bus. For
 * each output whose state changes it writes CSV log lines, drives an alarm indicator and sends
 * notification mail. SetSite loads the stored profile and connects to the event manager.
 * ProcessConfig takes the "commutator" setting, and ConfigFinished subscribes to that module's
 * AXIA_COMM_NOTIFY events and asks for its current state. Each notification goes from OnEvent
 * through AssignNewState, which compares it with CommutatorState and sends every changed output to
 * logging and mail before applying the change. CommutatorState is both the shared state and the
 * lock for it, and the tabbed editor writes its values back through ApplyEdit, which saves the
 * profile at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;

using Solrovan;
using Solrovan.Plugins;
using Solrovan.Events;
using D3API;
using D3API.Common;
using Solrovan.Sys;
using Solrovan.Unisex;
using Solrovan.Helpers;
using NetHelpers.Localized;

using CommonHandlers.EmailSender;

namespace Bribenor
{
    /// <summary>
    /// Implements the plugin, window, configuration and event endpoint interfaces of the host; the
    /// attributes take the category, description and display name from the plugin's resource
    /// strings.
    /// </summary>
    [Solrovan.Helpers.LocalizedCategory("txt_Axia_commutation", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    [Solrovan.Helpers.LocalizedDescription("txt_Axia_commutation_control_descr", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    [NetHelpers.Localized.LocalizedDisplayName("txt_Axia_commutation_control", typeof(Solrovan.ManagedPlugins.Properties.Resources))]
    public class BRIBENOR_Control : System.Windows.Forms.UserControl,
                                       Solrovan.Plugins.IBasePlugin,
                                       Solrovan.Plugins.IWindowPlugin,
                                       Solrovan.Plugins.IConfigMember,
                                       Solrovan.Events.IEventEndPoint
    {
        /// <summary>
        /// PluginSite must be stored before LoadProfile, which casts it to IPluginSitePersist and
        /// throws if the site cannot persist settings; the event connection made here is needed
        /// later by ConfigFinished and Shutdown.
        /// </summary>
        public void SetSite(Solrovan.Plugins.IPluginSite site)
        {
            PluginSite = site;
            LoadProfile();

            EventSubscription = EventManager.Connect(this, "BribenorControlThread");
        }



        /// <summary>
        /// Saves while PluginSite is still set, because SaveProfile reads it; SaveProfile logs its
        /// own exceptions, so disconnecting still happens after a failed save.
        /// </summary>
        public void Shutdown()
        {
            SaveProfile();

            if (EventSubscription != null && EventSubscription.Connected)
                EventSubscription.Disconnect();

            EventSubscription = null;
            PluginSite = null;
        }



        #region IWindowPlugin impl


        /// <summary>
        /// Any failure while creating the handle or attaching to the host window is reported as
        /// false instead of being thrown to the host.
        /// </summary>
        public bool CreateChildWnd(Object parent_window)
        {
            try
            {
                this.CreateControl();
                WindowRelator.SetParent(this, parent_window);//устанавление WinForms-овских родителя и владельца 
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The host gives the position and size in its own window coordinates; both are applied
        /// directly to the control.
        /// </summary>
        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            this.Location = new System.Drawing.Point(x, y);
            this.Size = new System.Drawing.Size(cx, cy);
        }

        /// <summary>
        /// Closing is never refused; DestroyWindow disposes the control, which in turn disposes the
        /// designer components.
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }

        public void DestroyWindow()
        {
            this.Dispose();
        }


        #endregion


        #region IConfigMember impl


        /// <summary>
        /// Filled only by the "commutator" line in ProcessConfig; ConfigFinished subscribes to
        /// nothing unless this id is valid.
        /// </summary>
        private SolrovanModuleId Commutator;

        /// <summary>
        /// If no valid commutator was configured, this only logs an error, so no notifications will
        /// ever arrive. Otherwise it sends the SMTP setup to NOTIFY when the parameters are usable.
        /// It then subscribes to AXIA_COMM_NOTIFY from the commutator, and only after that sends
        /// GET_AXIA_COMM_NOTIFY, so the state that comes back in reply arrives on a live
        /// subscription.
        /// </summary>
        public void ConfigFinished()
        {
            if (!Commutator.IsValid)
            {
                DebugLog.DoDbgLog("MAIN", "Plugins", "You need to set commutator for BRIBENOR_Control modile!", EVT_LOG_TYPE.DL_ERROR);
            }
            else
            {
                if (SmtpParams.ValidToUse)
                {
                    IEvent evt = Solrovan.Email.SmtpHelper.CreateSetupEvent(SmtpParams);
                    evt.Receiver = "NOTIFY";
                    evt.Sender = PluginSite.UniqueId;
                    EventManager.FireEvent(evt);
                }

                EventSubscription.Subscribe("AXIA_COMM_NOTIFY", null, Commutator.EventAddress);
                IEvent ask_state = EventManager.CreateFentetorEvent();
                ask_state.Type = "GET_AXIA_COMM_NOTIFY";
                ask_state.Receiver = Commutator.EventAddress;
                ask_state.Sender = PluginSite.UniqueId;
                EventManager.FireEvent(ask_state);
            }
        }

        /// <summary>
        /// The first token is the key. For example {"commutator", "id"} sets Commutator and returns
        /// true, while a different key or a token count other than two returns false.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0])
            {

                case "commutator":
                    if (strings.Length != 2)
                        return false;

                    Commutator = new SolrovanModuleId(strings[1]);

                    break;

                default:
                    return false;
            }
            return true;
        }

        #endregion


        #region IEventEndPoint impl
        /// <summary>
        /// Uses the site's unique id, so it can only be read while PluginSite is set.
        /// </summary>
        public string EventEndPointName      // IEventEndPoint
        {
            get { return PluginSite.UniqueId; }
        }

        /// <summary>
        /// Every event is accepted; filtering by type happens in OnEvent.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        #endregion



        /// <summary>
        /// Last known commutator state, also used as the lock object for state changes, logging and
        /// the indicator; it is changed in place by ApplyDiff and never reassigned, so the lock
        /// stays the same object.
        /// </summary>
        CommutatorStateType CommutatorState = new CommutatorStateType();
        /// <summary>
        /// The writer is built with the full OutStateRecord field list; its folder and prefix are
        /// set later through OnSetLogWrite.
        /// </summary>
        CsvLogWriter LogWriter = new CsvLogWriter(OutStateRecord.GetAvailableFields());
        /// <summary>
        /// Copy of LogWriter.Enabled, refreshed only when OnSetLogWrite applies new parameters.
        /// </summary>
        bool LogWriteEnabled = false;

        /// <summary>
        /// An empty id means the alarm indicator is never switched.
        /// </summary>
        string AlarmInicatorId = "";

        /// <summary>
        /// Entry in the mail event list: the Name is the text shown in the list, and the Id is what
        /// gets stored in EmailEvents and the profile.
        /// </summary>
        class EventItem
        {
            public string Id;
            public string Name;
            public EventItem(string id, string name)
            {
                Id = id;
                Name = name;
            }
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Ids stored comma-joined under EnabledEvents and matched in CanSendMail; they must stay
        /// in step with the items added in the constructor.
        /// </summary>
        static class EvtStringId
        {
            public const string Switch = "switch";
            public const string Reserv = "reserv";
            public const string Abnormal = "abnormal";
        }

        /// <summary>
        /// Ids of the event kinds that should produce mail; it is replaced as a whole by
        /// LoadProfile and ApplyEdit, never edited in place.
        /// </summary>
        List<string> EmailEvents = new List<string>();



        // инициализация с дефолтными значениями
        public BRIBENOR_Control()
        {
            // The editor starts locked; the three list items are then added in a fixed order, and
            // DataToControl relies on that order when it sets check marks by index.
            InitializeComponent();
            DisableEdit();

            // (идентификатор, текст в интерфейсе)
            EmailEventList.Items.Add(new EventItem(EvtStringId.Switch,
                                        TextTranslator.RET("Состояние выходов","Commutation")));

            EmailEventList.Items.Add(new EventItem(EvtStringId.Reserv, 
                                        TextTranslator.RET("Состояние резерва", "Change reserve state")));

            EmailEventList.Items.Add(new EventItem(EvtStringId.Abnormal, 
                                        TextTranslator.RET("Состояние аварии", "Change failure state")));

        }


        /// <summary>
        /// Set in SetSite and cleared in Shutdown; event senders and the endpoint name read its
        /// UniqueId.
        /// </summary>
        IPluginSite PluginSite;
        /// <summary>
        /// Connection used to subscribe in ConfigFinished and to disconnect in Shutdown.
        /// </summary>
        IEventServerConnection EventSubscription;

        /// <summary>
        /// Mail is only set up and sent while ValidToUse holds for these parameters.
        /// </summary>
        SmtpParams SmtpParams;
        /// <summary>
        /// An empty address blocks all notification mail in CanSendMail.
        /// </summary>
        string EmailAddress;

        /// <summary>
        /// Reads the plugin-shared settings node, where each subnode is optional. When a subnode is
        /// missing, its values keep their defaults: library SMTP defaults, the writer's initial log
        /// parameters and an empty indicator id. The key names here must match those written by
        /// SaveProfile.
        /// </summary>
        void LoadProfile()
        {
            // SMTP parameters start from the library defaults and are replaced by the stored
            // values when the Smtp node is present.
            SmtpParams = Solrovan.Email.SmtpHelper.DefaultParams;
            CsvLogWriter.ParamsStruct default_params = CsvLogWriter.DefParams;

            IPluginSitePersist Persist = PluginSite as IPluginSitePersist;
            if (Persist == null)
                throw new FentetorException("Can't get IPluginSitePersist from site to store settings!");

            IValueContainer moduleNode = Persist.GetSettingsNode(SettingsScope.PluginShared);

            IValueContainer node;
            // seting up send email maintemance
            node = moduleNode.FindNode("Emails");
            if (node != null)
            {
                // A missing value becomes an empty string. Splitting "" gives one empty entry,
                // which matches no event id, so no mail kinds are enabled.
                string ev = Convert.ToString(node.GetValue("EnabledEvents") ?? "");

                List<string> events_list = new List<string>();
                // For example "switch,abnormal" becomes ["switch","abnormal"].
                events_list.InsertRange(0, ev.Split(','));
                EmailEvents = events_list;
                EmailAddress = Convert.ToString(node.GetValue("EmailAddress") ?? "");
            }

            // setup smtp parameters
            node = moduleNode.FindNode("Smtp");
            if (node != null)
            {
                // Each SMTP value that is missing falls back to the value already in SmtpParams.
                SmtpParams.Host = Convert.ToString(node.GetValue("Host") ?? SmtpParams.Host);
                SmtpParams.Port = Convert.ToUInt16(node.GetValue("Port") ?? SmtpParams.Port);
                // SSL is stored as an integer, and any nonzero value turns it on; when it is
                // missing, the current flag is turned into 1 or 0 before the test.
                SmtpParams.EnableSSL = Convert.ToInt32(node.GetValue("EnableSSL") ?? (SmtpParams.EnableSSL ? 1 : 0)) != 0;
            }

            // setup log subsystem
            node = moduleNode.FindNode("Logger");
            if (node != null)
            {
                // Inside an existing Logger node, a missing Folder or Prefix becomes an empty
                // string, not the writer's default value.
                default_params.FolderPath = Convert.ToString(node.GetValue("Folder") ?? "");
                default_params.NamePrefix = Convert.ToString(node.GetValue("Prefix") ?? "");
                OnSetLogWrite(default_params);
            }


            // setup error indicator
            node = moduleNode.FindNode("Indic");
            if (node != null)
                AlarmInicatorId = Convert.ToString(node.GetValue("IndicName") ?? "");

            // Called even without an Indic node, so the indicator is always pushed once with the
            // current state, or left alone when the id is empty.
            OnSetAlarmInd(AlarmInicatorId);
        }

        /// <summary>
        /// Writes the same four nodes and keys that LoadProfile reads. The logger folder and prefix
        /// come from LogWriter.Params, the applied values, not from the text boxes. Any failure is
        /// logged rather than thrown.
        /// </summary>
        void SaveProfile()
        {
            try
            {
                CsvLogWriter.ParamsStruct Params = LogWriter.Params;

                IPluginSitePersist Persist = PluginSite as IPluginSitePersist;
                if (Persist == null)
                    throw new FentetorException("Can't get IPluginSitePersist from site to store settings!");

                IValueContainer moduleNode = Persist.GetSettingsNode(SettingsScope.PluginShared);


                IValueContainer node = null;


                node = moduleNode.CreateNode("Emails", "");
                // For example ["switch","reserv"] is saved as "switch,reserv", which LoadProfile
                // splits back into the same list.
                string ev = string.Join(",", EmailEvents.ToArray());
                node.SetValue("EnabledEvents", ev);
                node.SetValue("EmailAddress", EmailAddress);

                node = moduleNode.CreateNode("Smtp", "");
                node.SetValue("Host", SmtpParams.Host);
                // The port is stored as an int; LoadProfile converts it back to UInt16.
                node.SetValue("Port", (int)SmtpParams.Port);
                node.SetValue("EnableSSL", SmtpParams.EnableSSL ? 1 : 0);

                node = moduleNode.CreateNode("Logger", "");
                node.SetValue("Folder", Params.FolderPath);
                node.SetValue("Prefix", Params.NamePrefix);


                node = moduleNode.CreateNode("Indic", "");
                node.SetValue("IndicName", AlarmInicatorId);
            }
            catch (System.Exception e)
            {
                FentetorException.AssertAndLog("SaveProfile failed", e);
            }


        }


        // main event processing entry
        public IEvent OnEvent(IEvent evt)
        {
            // Only commutator notifications are handled; every other type is ignored, and null is
            // always returned.
            switch (evt.Type)
            {
                case "AXIA_COMM_NOTIFY":
                    OnCommutatorNotify(evt);
                    break;
            }
            return null;
        }





            /// <summary>
            /// When the new parameters equal the current ones, this returns at once, so reapplying
            /// unchanged settings neither reconfigures the writer nor logs the snapshot again. The
            /// nested lock in TyWriteInitialStateToLog is on the same object and is allowed,
            /// because C# locks are reentrant.
            /// </summary>
            void OnSetLogWrite(CsvLogWriter.ParamsStruct par)
        {
            lock (CommutatorState)
            {
                if (LogWriter.Params.Equals(par))
                    return;

                LogWriter.Params = par;
                LogWriteEnabled = LogWriter.Enabled;
                  TyWriteInitialStateToLog();
            }

        }

            /// <summary>
            /// Nothing is written until the commutator has reported a full state. The current state
            /// is then compared with a new, empty state, so every output shows up as a change from
            /// nothing. Each one is logged as EvtInitialState, so a newly set up log begins with a
            /// snapshot of all outputs.
            /// </summary>
            void TyWriteInitialStateToLog()
            {
                lock (CommutatorState)
                {
                    if (!CommutatorState.FullState)
                        return;  // пока не наберётся полный пакет состояния от коммутатора - сидим и не выпендриваемся

                    // теперь в CommutatorState есть состояние со всех выходов в виде OutState
                    // пишем первоначальные состояния в лог
                    // для этого записываем состояние "из ничего" в текущее состояние

                    if (LogWriteEnabled)
                    {

                        CommutatorStateType emptyStateType1 = new CommutatorStateType();
                        CommStateDiffType InitialDiff1 = emptyStateType1.FindDifference(CommutatorState);
                        foreach (Diff<string, OutState> diff in InitialDiff1.OutDiffs)
                        {
                            LogWriter.WriteToLog(new OutStateRecord(diff, EvtTypeEnum.EvtInitialState));
                        }
                    }
                }
            }
            


        /// <summary>
        /// Stores the id and, if it is not empty, immediately sets the indicator on when the
        /// commutator is in total failure or total reserve, otherwise off.
        /// </summary>
        void OnSetAlarmInd(string new_id)
        {
            lock (CommutatorState)
            {
                AlarmInicatorId = new_id;
                if (!string.IsNullOrEmpty(AlarmInicatorId))
                    SwitchInd(AlarmInicatorId, CommutatorState.IsTotalAbnormal || CommutatorState.TotalReserve);
            }
        }

        void OnCommutatorNotify(IEvent evt)
        {
            // A missing "active" value counts as 0, so the notification is dropped; any nonzero
            // value lets it be processed.
            bool active = !(Convert.ToInt32(evt.GetValue("active")??0) == 0);

            if (!active)
                return;

            CommutatorStateType new_state = new CommutatorStateType();
            new_state.FillFromEvent(evt);
            AssignNewState(new_state);
        }

        /// <summary>
        /// A delta packet arriving while the stored state is also a delta is dropped before the
        /// lock is taken. Inside the lock, the previous indicator and failure flags are recorded,
        /// and the changes are dispatched per output and then applied. The totals are recomputed,
        /// and the indicator and global failure mail fire only on a real change of those totals.
        /// </summary>
        void AssignNewState(CommutatorStateType new_state)
        {
            // отбрасываем дельта-пакеты вне последовательности - подряд не может быть двух дельта пакетов
            if (new_state.DeltaState && CommutatorState.DeltaState)
                return;

            lock (CommutatorState)
            {
                bool PrevAbn = CommutatorState.IsTotalAbnormal;
                bool PrevReserv = CommutatorState.TotalReserve;
                bool PrevInd = PrevAbn || PrevReserv;

                // вычисляем изменения, чтобы устранить дублирование событий
                CommStateDiffType profile_diff = CommutatorState.FindDifference(new_state);
                // When no output differs, this also skips the indicator and the global mail, so
                // repeated identical packets cause no side effects.
                if (profile_diff.OutDiffs.Count == 0)
                    return; // изменений не было
                // Per-output handlers must run before ApplyDiff, since they read both Previous and
                // New from the diff.
                ProcessDiff(profile_diff);

                // теперь выполняем (применяем) реальные изменения в состоянии
                CommutatorState.ApplyDiff(profile_diff);
                // вычисляем, был ли переход в состояние ошибки или наоборот
                CommutatorState.SetCalculatedStates();
                profile_diff = null; // его больше не используем, трогать только состояния

                bool CurrInd = CommutatorState.IsTotalAbnormal || CommutatorState.TotalReserve;
                // For example, going from neither state to TotalReserve true switches the
                // indicator on once; later packets that keep it on do not send it again.
                if (PrevInd != CurrInd)
                    SwitchInd(AlarmInicatorId, CurrInd);

                // The string overload is used, so a non-empty TotalAbnormal text gives the failure
                // subject, and an empty one gives the "OK" subject; it is gated by the same
                // "abnormal" id as per-output failure mail.
                if (PrevAbn != CommutatorState.IsTotalAbnormal)
                    TrySendMail(EvtStringId.Abnormal, CommutatorState.TotalAbnormal);// устанавливаем "глобальное" состояние
            }

        }





        /// <summary>
        /// Outputs are handled in the order the diff lists them; each may produce several log lines
        /// and mails.
        /// </summary>
        void ProcessDiff(CommStateDiffType diff)
        {
            foreach (Diff<string, OutState> out_diff in diff.OutDiffs)
                OnOutStateChanged(out_diff);
        }


        /// <summary>
        /// The empty check is made on the AlarmInicatorId field, while ind_name is only sent as
        /// STR_ID. DU_MAN receives SWITCH_IND with ON set to 1 or 0.
        /// </summary>
        void SwitchInd(string ind_name, bool ind_state)
        {
            // Error indicator switch
            if (string.IsNullOrEmpty(AlarmInicatorId))
                return;

            IEvent evt_DU_Switch = EventManager.CreateFentetorEvent();
            evt_DU_Switch.Type = "SWITCH_IND";
            evt_DU_Switch.Receiver = "DU_MAN";
            evt_DU_Switch.SetValue("ON", ind_state ? 1 : 0);
            evt_DU_Switch.SetValue("STR_ID", ind_name);
            evt_DU_Switch.Sender = PluginSite.UniqueId;
            EventManager.FireEvent(evt_DU_Switch);
        }

        void OnOutStateChanged(Diff<string, OutState> diff)
        {
            // A missing side means the output has just appeared or disappeared. That case is
            // logged as EvtSetup and never mailed, and it must return here because the checks
            // below read both sides.
            if (diff.New == null || diff.Previous == null)
            {
                // INITIAL - первоначальное состояние
                if (LogWriteEnabled)
                    LogWriter.WriteToLog(new OutStateRecord(diff, EvtTypeEnum.EvtSetup));
                return;
            }


            // The three checks are independent, so an output whose source and failure flag change
            // together gives both a switch record and a failure record.
            if (diff.New.Info.SrcRtpn != diff.Previous.Info.SrcRtpn)    // cmm - переключение
                OnOutCommutation(diff);

            if (diff.New.Info.Reserve != diff.Previous.Info.Reserve)    // Pr/Res
                OnOutReserve(diff);

            if (diff.New.Info.Abnormal != diff.Previous.Info.Abnormal)  // Abnormals
                OnOutAbnormal(diff);


        }

        /// <summary>
        /// The log line, when logging is on, comes first; mail is then tried and may be blocked by
        /// CanSendMail.
        /// </summary>
        void OnOutCommutation(Diff<string, OutState> diff)
        {
            // output source changed
            if (LogWriteEnabled)
            {
                LogWriter.WriteToLog(new OutStateRecord(diff, EvtTypeEnum.EvtSwitch));
            }
            TrySendMail(EvtStringId.Switch, diff);
        }

        /// <summary>
        /// Handles a change in the reserve flag the same way: the log record is EvtReserve, then a
        /// mail under the "reserv" id is tried.
        /// </summary>
        void OnOutReserve(Diff<string, OutState> diff)
        {
            // output Reserve changed
            if (LogWriteEnabled)
            {
                LogWriter.WriteToLog(new OutStateRecord(diff, EvtTypeEnum.EvtReserve));
            }
            TrySendMail(EvtStringId.Reserv, diff);
        }

        /// <summary>
        /// Handles a change in the failure flag the same way: the log record is EvtAbnormal, then a
        /// mail under the "abnormal" id is tried.
        /// </summary>
        void OnOutAbnormal(Diff<string, OutState> diff)
        {
            // output Abnormal changed
            if (LogWriteEnabled)
            {
                LogWriter.WriteToLog(new OutStateRecord(diff, EvtTypeEnum.EvtAbnormal));
            }
            TrySendMail(EvtStringId.Abnormal, diff);
        }


        /// <summary>
        /// All three must hold: usable SMTP parameters, this event id enabled by the user, and a
        /// non-empty destination address.
        /// </summary>
        bool CanSendMail(string evt)
        {
            if (!SmtpParams.ValidToUse)
                return false;

            if (!EmailEvents.Contains(evt))
                return false;

            if (string.IsNullOrEmpty(EmailAddress))
                return false;

            return true;

        }
        /// <summary>
        /// The text picks the subject and is also sent as the body; for example, an empty text
        /// gives "Commutator is OK" and a body holding only the timestamp added by SendMail.
        /// </summary>
        void TrySendMail(string evt, string total_abnormal)
        {

            if (!CanSendMail(evt))
                return;

            string subj ="";
            if (!string.IsNullOrEmpty(total_abnormal))
                subj = TextTranslator.RET("Авария на коммутаторе","Commutator failure");
            else
                subj = TextTranslator.RET("Коммутатор в нормальном состоянии","Commutator is OK");

            SendMail(subj, total_abnormal);
        }

        /// <summary>
        /// Needs both New and Previous, which holds because it is only reached from the branch of
        /// OnOutStateChanged where both exist. Each field gives a line "\nField = new" with "
        /// &lt;&lt;&lt; old" added when it changed. For example, a reserve change from false to
        /// true gives "\nReserve = True &lt;&lt;&lt; False".
        /// </summary>
        string GetOutDiffString(Diff<string, OutState> diff)
        {
            string str = "";

            str += ("\n" + "Reserve = " + diff.New.Info.Reserve);
            if (diff.New.Info.Reserve != diff.Previous.Info.Reserve)
                str += (" <<< " + diff.Previous.Info.Reserve);

            str += ("\nSrcId = " + diff.New.Info.SrcName);
            if (diff.New.Info.SrcName != diff.Previous.Info.SrcName)
                str += (" <<< " + diff.Previous.Info.SrcName);

            str += ("\nSrcName = " + diff.New.Info.SrcUserName);
            if (diff.New.Info.SrcUserName != diff.Previous.Info.SrcUserName)
                str += (" <<< " + diff.Previous.Info.SrcUserName);

            str += ("\nSrcRtpn = " + diff.New.Info.SrcRtpn);
            if (diff.New.Info.SrcRtpn != diff.Previous.Info.SrcRtpn)
                str += (" <<< " + diff.Previous.Info.SrcRtpn);

            str += ("\nAbnormal = " + diff.New.Info.Abnormal);
            if (diff.New.Info.Abnormal != diff.Previous.Info.Abnormal)
                str += (" <<< " + diff.Previous.Info.Abnormal);

            str += ("\nName = " + diff.New.Info.Name);
            if (diff.New.Info.Name != diff.Previous.Info.Name)
                str += (" <<< " + diff.Previous.Info.Name);

            str += ("\nNodeIp = " + diff.New.Info.NodeIp);
            if (diff.New.Info.NodeIp != diff.Previous.Info.NodeIp)
                str += (" <<< " + diff.Previous.Info.NodeIp);

            str += ("\nNodeOut = " + diff.New.Info.NodeOut);
            if (diff.New.Info.NodeOut != diff.Previous.Info.NodeOut)
                str += (" <<< " + diff.Previous.Info.NodeOut);

            return str;
        }

        /// <summary>
        /// Builds a subject for each event kind, adding the display name to the output or source id
        /// when the two differ. For example, Id "3" with Name "Out3" becomes "3(Out3)". The body
        /// repeats the subject and then lists the full technical data for the changed output.
        /// </summary>
        void TrySendMail(string evt, Diff<string, OutState> diff)
        {

            if (!CanSendMail(evt))
                return;

            string id = diff.New.Info.Id;
            if(id != diff.New.Info.Name)
                id += "("+ diff.New.Info.Name +")";

            string subj = "";
            string src_name;

            string RESERVE = TextTranslator.RET("резерв", "reserve");
            string PROGRAM = TextTranslator.RET("программа", "program");
            string ABNORMAL = TextTranslator.RET("Произошла авария", "Abnormal state");
            string NORMAL   = TextTranslator.RET("Авария устранена", "Normal state");

            switch (evt)
            {
                case EvtStringId.Switch:
                    src_name = diff.New.Info.SrcName;
                    if (src_name != diff.New.Info.SrcUserName)
                        src_name += "(" + diff.New.Info.SrcUserName + ")";
                    subj = string.Format(TextTranslator.RET("Выход {0} - вход {1}", "Output {0} - input {1}"), id, src_name);
                    break;

                case EvtStringId.Reserv:
                    src_name = diff.New.Info.Reserve ? RESERVE : PROGRAM;
                    subj = string.Format(TextTranslator.RET("Выход {0} - {1}", "Output {0} - {1}"), id, src_name);
                    break;

                case EvtStringId.Abnormal:
                    // Uses IsAbnormal on the new state to choose between the failure subject and
                    // the recovery subject.
                    if (diff.New.Info.IsAbnormal)
                        subj = string.Format(TextTranslator.RET("На выходе {0} авария", "Output {0} is abnormal"), id);
                    else
                        subj = string.Format(TextTranslator.RET("На выходе {0} все нормально", "Output {0} is ok"), id);
                    src_name = TextTranslator.RET("Состояние аварии", "Abnormal state");
                    break;
            }

            
            // The subject, a blank line, a "Technical data" header, then one line per field from
            // GetOutDiffString.
            string body = subj + "\n\n" +
                            "Technical data" + "\n" + GetOutDiffString(diff);
            SendMail(subj, body);
        }

        /// <summary>
        /// Mail is not sent here: a send_mail event goes to NOTIFY, which uses the SMTP setup sent
        /// earlier. The body starts with the local time to tenths of a second, followed by CRLF.
        /// </summary>
        void SendMail(string subject, string body)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
                   evt.Receiver = "NOTIFY";
                   evt.Sender = PluginSite.UniqueId;
                   evt.Type = "send_mail";
                   evt.SetValue("to", EmailAddress);
                   evt.SetValue("subject", subject);

                   string _body = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.f\r\n") + body;
                   evt.SetValue("body", _body);
            EventManager.FireEvent(evt);
        }

        #region GUI

        /// <summary>
        /// The dialog opens at the folder currently typed; only OK replaces the text.
        /// </summary>
        private void LogFolderBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = LogFolderPath.Text.Trim();
            if (DialogResult.OK == dialog.ShowDialog())
                LogFolderPath.Text = dialog.SelectedPath;
        }

        /// <summary>
        /// Edit mode is left only when validation and applying both succeed; on failure the pages
        /// stay editable.
        /// </summary>
        private void SaveSettings_Click(object sender, EventArgs e)
        {
            if (EndEdit())
                DisableEdit();
        }

        /// <summary>
        /// LogPage.Enabled acts as the edit-mode flag, so the same button starts editing or, while
        /// editing, cancels it.
        /// </summary>
        private void EditSettings_Click(object sender, EventArgs e)
        {
            if (LogPage.Enabled)
            {
                CancelEdit();
                return;
            }
            BeginEdit();
        }

        /// <summary>
        /// Refills the controls from the applied values, which discards anything typed since
        /// editing began.
        /// </summary>
        private void CancelEdit()
        {
            DisableEdit();
            DataToControl();
        }


        /// <summary>
        /// Unlocks all four pages, shows the Save button and relabels the Edit button as Cancel.
        /// </summary>
        private void EnableEdit()
        {
            LogPage.Enabled = true;
            ErrorIndPage.Enabled = true;
            EmailPage.Enabled = true;
            SmtpPage.Enabled = true;

            this.SaveSettings.Visible = true;
            this.SaveSettings.Enabled = true;

            EditSettings.Text = TextTranslator.RET("Отменить изменения", "Cancel edit");
        }

        /// <summary>
        /// Locks all four pages and hides Save; this is also the state the control starts in.
        /// </summary>
        private void DisableEdit()
        {
            LogPage.Enabled = false;
            ErrorIndPage.Enabled = false;
            EmailPage.Enabled = false;

            this.SaveSettings.Visible = false;
            this.SaveSettings.Enabled = false;

            SmtpPage.Enabled = false;

            EditSettings.Text = TextTranslator.RET("Изменить настройки", "Edit settings");
        }

        private void BeginEdit()
        {
            EnableEdit();
        }

        /// <summary>
        /// The selected tab is checked first, then every tab. If any tab fails, LogPage is
        /// selected, since it is the only page with a check that can fail. On success the values
        /// are applied and the controls are refilled.
        /// </summary>
        private bool EndEdit()
        {
            if (!this.Validate(Tabber.SelectedTab))
                return false;

            foreach (TabPage page in Tabber.TabPages)
            {
                if (!this.Validate(page))
                {
                    Tabber.SelectedTab = LogPage;
                    return false;
                }
            }

            ApplyEdit();
            DataToControl();

            return true;
        }


        /// <summary>
        /// The GUI texts are translated before the values are loaded into the controls.
        /// </summary>
        private void BRIBENOR_Control_Load(object sender, EventArgs e)
        {
            TextTranslator.TranslateGui(this);
            DataToControl();
        }

        /// <summary>
        /// Check marks are matched to EmailEvents by item index, so this depends on the items
        /// keeping their constructor order.
        /// </summary>
        private void DataToControl()
        {
            LogFolderPath.Text      = LogWriter.Params.FolderPath;
            LogFileNamePrefix.Text  = LogWriter.Params.NamePrefix;
            ErrorIndicatorList.Text = AlarmInicatorId;
            EmailEdit.Text          = EmailAddress;

            List<int> enabled = new List<int>();
            foreach (object item in EmailEventList.Items)
            {
                EventItem evt_item = item as EventItem;
                if (EmailEvents.Contains(evt_item.Id))
                    enabled.Add(1);
                else
                    enabled.Add(0);
            }

            {
                for (int i = 0; i < enabled.Count(); i++)
                    EmailEventList.SetItemChecked(i, enabled[i] != 0);


                SmtpServer.Text = SmtpParams.Host;
                SmtpPort.Text   = SmtpParams.Port.ToString();
                EnableSSL.Checked   = SmtpParams.EnableSSL;
            }
        }

        /// <summary>
        /// The log parameters are always passed on, but OnSetLogWrite ignores them when unchanged.
        /// The indicator is reapplied only when its id text changed. SMTP parameters are rebuilt
        /// from the library defaults and sent to NOTIFY again. The profile is then saved at once
        /// rather than waiting for Shutdown.
        /// </summary>
        private void ApplyEdit()
        {
            CsvLogWriter.ParamsStruct par = new CsvLogWriter.ParamsStruct(LogFolderPath.Text.Trim());
            par.NamePrefix = LogFileNamePrefix.Text.Trim();
            OnSetLogWrite(par);

            string old_aid = AlarmInicatorId;
            string new_aid = ErrorIndicatorList.Text.Trim();
            if (old_aid != new_aid)
            {
                OnSetAlarmInd(new_aid);
            }


            EmailAddress = EmailEdit.Text.Trim();
            List<string> emails = new List<string>();
            foreach(object item in EmailEventList.CheckedItems)
            {
                EventItem evt_item = item as EventItem;
                emails.Add(evt_item.Id);
            }
            EmailEvents = emails;

            {
                SmtpParams = Solrovan.Email.SmtpHelper.DefaultParams;
                SmtpParams.Host = SmtpServer.Text.Trim();
                // TryParse leaves the port at 0 for text that is not a number or is above 65535.
                UInt16.TryParse(SmtpPort.Text, out SmtpParams.Port);
                SmtpParams.EnableSSL = EnableSSL.Checked;

                IEvent evt_DU_Switch = Solrovan.Email.SmtpHelper.CreateSetupEvent(SmtpParams);
                evt_DU_Switch.Receiver = "NOTIFY";
                evt_DU_Switch.Sender = PluginSite.UniqueId;
                EventManager.FireEvent(evt_DU_Switch);

                SaveProfile();
            }
        }

        /// <summary>
        /// An empty folder passes without checks. An existing directory passes. A missing one, or a
        /// path that throws when read, shows an error box and fails.
        /// </summary>
        private bool ValidatelogPage(TabPage page)
        {
            string folder = LogFolderPath.Text.Trim();
            if (string.IsNullOrEmpty(folder))
                return true;

            try
            {
                DirectoryInfo info = new DirectoryInfo(folder);
                if (info.Exists)
                    return true;
                else
                    MessageBox.Show("Каталог не найден:" + folder, "Ошибка проверки каталога", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (System.Exception e)
            {
                MessageBox.Show("Не удается получить доступ к указанному каталогу " + folder + "\nОшибка:" + e.ToString(), "Ошибка проверки каталога", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// This page has nothing that can fail, so it always passes.
        /// </summary>
        private bool ValidateErrorIndPage(TabPage page)
        {
            return true;
        }

        private bool ValidateMailPage(TabPage page)
        {
            return true;
        }

        private bool ValidateSmtpPage(TabPage page)
        {
            return true;
        }


        /// <summary>
        /// Picks the page check by object identity; an unknown page is logged and passes, so it
        /// never blocks saving.
        /// </summary>
        private bool Validate(TabPage what)
        {
            if (object.ReferenceEquals(what, LogPage))              return ValidatelogPage(what);
            if (object.ReferenceEquals(what, ErrorIndPage))         return ValidateErrorIndPage(what);
            if (object.ReferenceEquals(what, EmailPage))            return ValidateMailPage(what);
            if (object.ReferenceEquals(what, SmtpPage))             return ValidateSmtpPage(what);
            FentetorException.AssertAndLog("Unknown tab page:" + what,null);
            return true;
        }


        #endregion

        /// <summary>
        /// Locked pages are not checked, so tabs can be browsed freely outside edit mode; while
        /// editing, a failed check keeps the user on the current tab.
        /// </summary>
        private void Tabber_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            if(!e.TabPage.Enabled)
                return;
            e.Cancel = !Validate(e.TabPage);
        }


        /// <summary>
        /// Tests the values typed in the SMTP boxes, not the saved SmtpParams, and sends directly
        /// through SmtpClient on the UI thread. An empty host or port 0, including text that does
        /// not parse, is refused before any connection is made. Send errors, including a bad test
        /// address, are shown in an error box.
        /// </summary>
        private void SendTextEmail_Click_1(object sender, EventArgs e)
        {
            // обработка кнопки "Проверить почту"
            string smtp_server = this.SmtpServer.Text.Trim();
            UInt16 port = 0;
            UInt16.TryParse(SmtpPort.Text,out port);
            bool Enabled_SSL = this.EnableSSL.Checked;
            /// проверки предусловий
            if(string.IsNullOrEmpty(smtp_server) || port == 0)
            {
                MessageBox.Show(TextTranslator.RET("Укажите параметры сервера", "Set server parameters first."));
                return;
            }
            string TestMailAddr = TestMailAddress.Text.Trim();

            try
            {
                // посылавка почтового сообщения с учетом полученных параметров
                System.Net.Mail.SmtpClient SMTP;
                SMTP = new System.Net.Mail.SmtpClient(smtp_server, port);
                SMTP.EnableSsl = Enabled_SSL;
                SMTP.Send("noreplay@sender.example", TestMailAddr, "Test mail", "This is a test mail to test server:" + smtp_server + ", port:" + port.ToString());
            }
            catch (Exception ex)
            {
                string msg = TextTranslator.RET("Не удалось послать почту","Can't send mail.");
                MessageBox.Show(msg + "\n" + ex.ToString(),
                                TextTranslator.RET("Проверка почты", "E-mail address test"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(TextTranslator.RET("Письмо успешно отправлено","Mail was sent successfully."), 
                                TextTranslator.RET("Проверка почты", "E-mail address test"), MessageBoxButtons.OK, MessageBoxIcon.Information);


        }

        #region Designer

        /// <summary>
        /// Stays null unless the designer adds components; Dispose only disposes it when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl Tabber;
        private System.Windows.Forms.TabPage LogPage;
        private System.Windows.Forms.TabPage ErrorIndPage;
        private System.Windows.Forms.TextBox LogFolderPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button LogFolderBrowse;
        private System.Windows.Forms.ComboBox ErrorIndicatorList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage EmailPage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox EmailEdit;
        private System.Windows.Forms.Button EditSettings;
        private System.Windows.Forms.Button SaveSettings;
        private System.Windows.Forms.TextBox LogFileNamePrefix;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage SmtpPage;
        private System.Windows.Forms.Button SendTextEmail;
        private System.Windows.Forms.CheckBox EnableSSL;
        private System.Windows.Forms.TextBox SmtpPort;
        private System.Windows.Forms.TextBox SmtpServer;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckedListBox EmailEventList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TestMailAddress;

        /// <summary>
        /// Releases the designer components only during explicit disposal, then lets the base class
        /// free the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the four tabs and the Edit and Save buttons. Texts joining two
        /// languages with -=- are handled by TranslateGui when the control loads. It also hooks up
        /// the tab-change check, the button clicks and Load, and leaves Save hidden and disabled at
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            this.Tabber = new System.Windows.Forms.TabControl();
            this.LogPage = new System.Windows.Forms.TabPage();
            this.LogFolderBrowse = new System.Windows.Forms.Button();
            this.LogFileNamePrefix = new System.Windows.Forms.TextBox();
            this.LogFolderPath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ErrorIndPage = new System.Windows.Forms.TabPage();
            this.ErrorIndicatorList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.EmailPage = new System.Windows.Forms.TabPage();
            this.EmailEventList = new System.Windows.Forms.CheckedListBox();
            this.EmailEdit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SmtpPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.EnableSSL = new System.Windows.Forms.CheckBox();
            this.SmtpServer = new System.Windows.Forms.TextBox();
            this.SmtpPort = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SendTextEmail = new System.Windows.Forms.Button();
            this.TestMailAddress = new System.Windows.Forms.TextBox();
            this.EditSettings = new System.Windows.Forms.Button();
            this.SaveSettings = new System.Windows.Forms.Button();
            this.Tabber.SuspendLayout();
            this.LogPage.SuspendLayout();
            this.ErrorIndPage.SuspendLayout();
            this.EmailPage.SuspendLayout();
            this.SmtpPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tabber
            // 
            this.Tabber.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Tabber.Controls.Add(this.LogPage);
            this.Tabber.Controls.Add(this.ErrorIndPage);
            this.Tabber.Controls.Add(this.EmailPage);
            this.Tabber.Controls.Add(this.SmtpPage);
            this.Tabber.Location = new System.Drawing.Point(0, 3);
            this.Tabber.Name = "Tabber";
            this.Tabber.SelectedIndex = 0;
            this.Tabber.Size = new System.Drawing.Size(430, 285);
            this.Tabber.TabIndex = 0;
            this.Tabber.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.Tabber_Deselecting);
            // 
            // LogPage
            // 
            this.LogPage.Controls.Add(this.LogFolderBrowse);
            this.LogPage.Controls.Add(this.LogFileNamePrefix);
            this.LogPage.Controls.Add(this.LogFolderPath);
            this.LogPage.Controls.Add(this.label9);
            this.LogPage.Controls.Add(this.label1);
            this.LogPage.Location = new System.Drawing.Point(4, 22);
            this.LogPage.Name = "LogPage";
            this.LogPage.Padding = new System.Windows.Forms.Padding(3);
            this.LogPage.Size = new System.Drawing.Size(422, 259);
            this.LogPage.TabIndex = 0;
            this.LogPage.Text = "Запись логов-=-Logs";
            this.LogPage.UseVisualStyleBackColor = true;
            // 
            // LogFolderBrowse
            // 
            this.LogFolderBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LogFolderBrowse.Location = new System.Drawing.Point(385, 9);
            this.LogFolderBrowse.Name = "LogFolderBrowse";
            this.LogFolderBrowse.Size = new System.Drawing.Size(31, 20);
            this.LogFolderBrowse.TabIndex = 2;
            this.LogFolderBrowse.Text = "...";
            this.LogFolderBrowse.UseVisualStyleBackColor = true;
            this.LogFolderBrowse.Click += new System.EventHandler(this.LogFolderBrowse_Click);
            // 
            // LogFileNamePrefix
            // 
            this.LogFileNamePrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogFileNamePrefix.Location = new System.Drawing.Point(113, 36);
            this.LogFileNamePrefix.Name = "LogFileNamePrefix";
            this.LogFileNamePrefix.Size = new System.Drawing.Size(266, 20);
            this.LogFileNamePrefix.TabIndex = 1;
            // 
            // LogFolderPath
            // 
            this.LogFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogFolderPath.Location = new System.Drawing.Point(113, 10);
            this.LogFolderPath.Name = "LogFolderPath";
            this.LogFolderPath.Size = new System.Drawing.Size(266, 20);
            this.LogFolderPath.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(3, 39);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 16);
            this.label9.TabIndex = 0;
            this.label9.Text = "Префикс-=-Prefix";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Каталог-=-Folder";
            // 
            // ErrorIndPage
            // 
            this.ErrorIndPage.Controls.Add(this.ErrorIndicatorList);
            this.ErrorIndPage.Controls.Add(this.label2);
            this.ErrorIndPage.Location = new System.Drawing.Point(4, 22);
            this.ErrorIndPage.Name = "ErrorIndPage";
            this.ErrorIndPage.Padding = new System.Windows.Forms.Padding(3);
            this.ErrorIndPage.Size = new System.Drawing.Size(422, 259);
            this.ErrorIndPage.TabIndex = 1;
            this.ErrorIndPage.Text = "Индикация ошибки-=-Error indicator";
            this.ErrorIndPage.UseVisualStyleBackColor = true;
            // 
            // ErrorIndicatorList
            // 
            this.ErrorIndicatorList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ErrorIndicatorList.FormattingEnabled = true;
            this.ErrorIndicatorList.Location = new System.Drawing.Point(164, 6);
            this.ErrorIndicatorList.Name = "ErrorIndicatorList";
            this.ErrorIndicatorList.Size = new System.Drawing.Size(252, 21);
            this.ErrorIndicatorList.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Индикатор ошибки-=-Error indicator";
            // 
            // EmailPage
            // 
            this.EmailPage.Controls.Add(this.EmailEventList);
            this.EmailPage.Controls.Add(this.EmailEdit);
            this.EmailPage.Controls.Add(this.label4);
            this.EmailPage.Location = new System.Drawing.Point(4, 22);
            this.EmailPage.Name = "EmailPage";
            this.EmailPage.Padding = new System.Windows.Forms.Padding(3);
            this.EmailPage.Size = new System.Drawing.Size(422, 259);
            this.EmailPage.TabIndex = 2;
            this.EmailPage.Text = "Посылка почты-=-E-mail sending";
            this.EmailPage.UseVisualStyleBackColor = true;
            // 
            // EmailEventList
            // 
            this.EmailEventList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailEventList.FormattingEnabled = true;
            this.EmailEventList.Location = new System.Drawing.Point(12, 33);
            this.EmailEventList.MultiColumn = true;
            this.EmailEventList.Name = "EmailEventList";
            this.EmailEventList.Size = new System.Drawing.Size(404, 79);
            this.EmailEventList.TabIndex = 9;
            // 
            // EmailEdit
            // 
            this.EmailEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EmailEdit.Location = new System.Drawing.Point(147, 7);
            this.EmailEdit.Name = "EmailEdit";
            this.EmailEdit.Size = new System.Drawing.Size(269, 20);
            this.EmailEdit.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(130, 19);
            this.label4.TabIndex = 2;
            this.label4.Text = "Почтовый адрес-=-e-mail";
            // 
            // SmtpPage
            // 
            this.SmtpPage.Controls.Add(this.groupBox1);
            this.SmtpPage.Controls.Add(this.groupBox2);
            this.SmtpPage.Location = new System.Drawing.Point(4, 22);
            this.SmtpPage.Name = "SmtpPage";
            this.SmtpPage.Padding = new System.Windows.Forms.Padding(3);
            this.SmtpPage.Size = new System.Drawing.Size(422, 259);
            this.SmtpPage.TabIndex = 3;
            this.SmtpPage.Text = "SMTP";
            this.SmtpPage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.EnableSSL);
            this.groupBox1.Controls.Add(this.SmtpServer);
            this.groupBox1.Controls.Add(this.SmtpPort);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(410, 92);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SMTP сервер-=-SMTP server";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(114, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "Хост-=-Host";
            // 
            // EnableSSL
            // 
            this.EnableSSL.AutoSize = true;
            this.EnableSSL.Location = new System.Drawing.Point(214, 47);
            this.EnableSSL.Name = "EnableSSL";
            this.EnableSSL.Size = new System.Drawing.Size(190, 17);
            this.EnableSSL.TabIndex = 9;
            this.EnableSSL.Text = "Использовать SSL-=-Enable SSL";
            this.EnableSSL.UseVisualStyleBackColor = true;
            // 
            // SmtpServer
            // 
            this.SmtpServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SmtpServer.Location = new System.Drawing.Point(126, 19);
            this.SmtpServer.Name = "SmtpServer";
            this.SmtpServer.Size = new System.Drawing.Size(278, 20);
            this.SmtpServer.TabIndex = 6;
            // 
            // SmtpPort
            // 
            this.SmtpPort.Location = new System.Drawing.Point(126, 45);
            this.SmtpPort.Name = "SmtpPort";
            this.SmtpPort.Size = new System.Drawing.Size(70, 20);
            this.SmtpPort.TabIndex = 8;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(114, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Порт-=-Port";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.SendTextEmail);
            this.groupBox2.Controls.Add(this.TestMailAddress);
            this.groupBox2.Location = new System.Drawing.Point(6, 104);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(410, 84);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Проверка-=-Test";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(114, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "E-mail";
            // 
            // SendTextEmail
            // 
            this.SendTextEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SendTextEmail.Location = new System.Drawing.Point(9, 56);
            this.SendTextEmail.Name = "SendTextEmail";
            this.SendTextEmail.Size = new System.Drawing.Size(198, 22);
            this.SendTextEmail.TabIndex = 10;
            this.SendTextEmail.Text = "Послать тестовое письмо-=-Send test test mail";
            this.SendTextEmail.UseVisualStyleBackColor = true;
            this.SendTextEmail.Click += new System.EventHandler(this.SendTextEmail_Click_1);
            // 
            // TestMailAddress
            // 
            this.TestMailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TestMailAddress.Location = new System.Drawing.Point(126, 22);
            this.TestMailAddress.Name = "TestMailAddress";
            this.TestMailAddress.Size = new System.Drawing.Size(278, 20);
            this.TestMailAddress.TabIndex = 6;
            // 
            // EditSettings
            // 
            this.EditSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.EditSettings.Location = new System.Drawing.Point(301, 290);
            this.EditSettings.Name = "EditSettings";
            this.EditSettings.Size = new System.Drawing.Size(125, 23);
            this.EditSettings.TabIndex = 1;
            this.EditSettings.Text = "Изменить-=-Edit";
            this.EditSettings.UseVisualStyleBackColor = true;
            this.EditSettings.Click += new System.EventHandler(this.EditSettings_Click);
            // 
            // SaveSettings
            // 
            this.SaveSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveSettings.Enabled = false;
            this.SaveSettings.Location = new System.Drawing.Point(153, 290);
            this.SaveSettings.Name = "SaveSettings";
            this.SaveSettings.Size = new System.Drawing.Size(142, 22);
            this.SaveSettings.TabIndex = 2;
            this.SaveSettings.Text = "Сохранить-=-Save";
            this.SaveSettings.UseVisualStyleBackColor = true;
            this.SaveSettings.Visible = false;
            this.SaveSettings.Click += new System.EventHandler(this.SaveSettings_Click);
            // 
            // BRIBENOR_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SaveSettings);
            this.Controls.Add(this.EditSettings);
            this.Controls.Add(this.Tabber);
            this.Name = "BRIBENOR_Control";
            this.Size = new System.Drawing.Size(432, 322);
            this.Load += new System.EventHandler(this.BRIBENOR_Control_Load);
            this.Tabber.ResumeLayout(false);
            this.LogPage.ResumeLayout(false);
            this.LogPage.PerformLayout();
            this.ErrorIndPage.ResumeLayout(false);
            this.EmailPage.ResumeLayout(false);
            this.EmailPage.PerformLayout();
            this.SmtpPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
