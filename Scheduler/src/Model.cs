/*
 * Holds a scheduled task's settings, a per-type live-instance counter, and the mail sent when a
 * task or step ends. TaskSettings carries the parallel-run options, the mail options shown in a
 * property grid, and an ordered step list that callers add to, delete from and reorder. Clone
 * copies the steps and links each copy back to its source through SourceStep. After a step or a
 * whole task ends, TaskNotify uses CheckMail to pick an address from the result and the send
 * flags, then BaseSend fills the subject and body templates through a token replacer delegate and
 * passes the mail to the shared email sender. ObjectCounter keeps a static count per type argument
 * that rises on construction and falls once on Dispose.
 */
using System;using System.Linq;using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using CommonHandlers.EmailSender;
using D3API.PropertyGrid;
using NetHelpers.Localized;

namespace Scheduler
{
    /// <summary>
    /// Settings for one scheduled task. The attributed properties appear in a property grid, with
    /// names, descriptions and categories looked up from the "Scheduler" resources. Steps is
    /// changed through the methods below.
    /// </summary>
    internal class TaskSettings : ICloneable, Solrovan.Actions.IMailNotify
    {
        [LocalizedCategory("Category_Settings", "Scheduler"),
        LocalizedDescription("desc_AllowParallele", "Scheduler"),
        LocalizedDisplayName("col_AllowParallele", "Scheduler"),
        TypeConverter(typeof(BooleanTypeConverter))]
        public bool AllowParallel
        {
            get; set;
        } 

        /// <summary>
        /// No range check is made here; the constructor starts it at 1.
        /// </summary>
        [LocalizedCategory("Category_Settings", "Scheduler"),
        LocalizedDescription("desc_MaxParallelCount", "Scheduler"),
        LocalizedDisplayName("col_MaxParallelCount", "Scheduler")]
        public Int32 MaxParallelCount 
        {
            get; set;
        } 

        /// <summary>
        /// LocalizedEnumConverter lets the grid list the QueuePolicy values by localized name; the
        /// constructor sets it to Queue.
        /// </summary>
        [LocalizedCategory("Category_Settings", "Scheduler"),
        LocalizedDisplayName("col_OvertaskAction", "Scheduler"),
        TypeConverter(typeof(LocalizedEnumConverter))]
        public QueuePolicy OvertaskAction 
        {
            get;set;
        }

        /// <summary>
        /// Browsable(false) hides it from the grid, so it is set from code rather than by the user
        /// there; it starts true.
        /// </summary>
        [Browsable(false)]
        public bool Enabled 
        {
            get; set;
        }


        /// <summary>
        /// For task-level mail, these three flags decide per result kind whether CheckMail returns
        /// an address. The per-step path passes the step's own flags instead, but both paths use
        /// the addresses below.
        /// </summary>
        [LocalizedCategory("mail_Settings", "Scheduler"),
        LocalizedDisplayName("col_OnSuccessTask", "Scheduler"),
        TypeConverter(typeof(BooleanTypeConverter)),
        LocalizedDescription("desc_OnSuccessTask", "Scheduler")]
        public bool MailSendOnSuccess 
        {
            get; set;
        }

        [LocalizedCategory("mail_Settings", "Scheduler"),
        TypeConverter(typeof(BooleanTypeConverter)),
        LocalizedDisplayName("col_OnFailTask", "Scheduler"),
        LocalizedDescription("desc_OnFailTask", "Scheduler")]
        public bool MailSendOnFail 
        {
            get; set;
        }

        [LocalizedCategory("mail_Settings", "Scheduler"),
        TypeConverter(typeof(BooleanTypeConverter)),
        LocalizedDisplayName("col_OnWithoutEffectTask", "Scheduler"),
        LocalizedDescription("desc_OnWithoutEffectTask", "Scheduler")]
        public bool MailSendOnWithoutEffect 
        {
            get; set;
        }

     
        /// <summary>
        /// ReadOnly(true) keeps the grid from editing the address, subject and body fields. An
        /// empty address turns off mail for that result even when its send flag is on.
        /// </summary>
        [LocalizedCategory("mail_Settings", "Scheduler"),
        ReadOnly(true),
        LocalizedDescription("desc_MailAddressOnSuccess", "Scheduler"),
        LocalizedDisplayName("col_MailAddressOnSuccess", "Scheduler")]
        public string MailAddressOnSuccess 
        {
            get; set;
        }

        [LocalizedCategory("mail_Settings", "Scheduler"),
        LocalizedDisplayName("col_MailAddressOnWithoutEffect", "Scheduler"),
        LocalizedDescription("desc_MailAddressOnWithoutEffect", "Scheduler"),
        ReadOnly(true)]
        public string MailAddressOnWithoutEffect 
        {
            get; set;
        }


        [LocalizedCategory("mail_Settings", "Scheduler"),
        LocalizedDisplayName("col_MailAddressOnFail", "Scheduler"),
        LocalizedDescription("desc_MailAddressOnFail", "Scheduler"),
        ReadOnly(true)]
        public string MailAddressOnFail 
        {
            get; set;
        }


        /// <summary>
        /// Template for the mail subject; the replacer passed to BaseSend fills tokens such as
        /// %ACTION%.
        /// </summary>
        [LocalizedCategory("mail_Settings", "Scheduler"),
        LocalizedDisplayName("col_MailSubject", "Scheduler"),
        LocalizedDescription("desc_MailSubject", "Scheduler"),
        ReadOnly(true)]
        public string MailSubject 
        {
            get; set;
        }

        [LocalizedCategory("mail_Settings", "Scheduler"),
        LocalizedDisplayName("col_MailBody", "Scheduler"),
        LocalizedDescription("desc_MailBody", "Scheduler"),
        ReadOnly(true)]
        public string MailBody 
        {
            get; set;
        }

        /// <summary>
        /// Ordered steps. A BindingList lets bound views see each add, remove and move; AddStep,
        /// StepUp and StepDown change only positions in this list.
        /// </summary>
        internal BindingList<ActionStep> Steps = new BindingList<ActionStep>();

        /// <summary>
        /// Defaults for a new task: parallel runs allowed with a limit of 1, enabled, and extra
        /// runs queued. Mail flags stay false and mail strings stay null.
        /// </summary>
        public TaskSettings()
        {
            AllowParallel = true;
            MaxParallelCount = 1;
            Enabled = true;
            OvertaskAction = QueuePolicy.Queue;
        }

        /// <summary>
        /// Copy constructor behind Clone. It builds a new step list, so adding to or removing from
        /// the copy's list leaves the source's list as it is. Every setting field is copied by
        /// assignment.
        /// </summary>
        private TaskSettings(TaskSettings clone_source)
        {
            var steps = new BindingList<ActionStep>();
            foreach(var step in clone_source.Steps)
            {
                ActionStep cloned = step.Clone();
                // Links the copy back to the step it came from; the per-step SendOnEnd reads
                // LastDoneTime and LastResult through SourceStep.
                cloned.SourceStep = step;
                steps.Add(cloned);
            }
            
            Steps = steps;

            this.MaxParallelCount = clone_source.MaxParallelCount;
            this.AllowParallel = clone_source.AllowParallel;
            this.Enabled = clone_source.Enabled;
            this.OvertaskAction = clone_source.OvertaskAction;
            this.MailSendOnSuccess = clone_source.MailSendOnSuccess;
            this.MailSendOnWithoutEffect = clone_source.MailSendOnWithoutEffect;
            this.MailSendOnFail = clone_source.MailSendOnFail;
            this.MailAddressOnSuccess = clone_source.MailAddressOnSuccess;
            this.MailAddressOnWithoutEffect = clone_source.MailAddressOnWithoutEffect;
            this.MailAddressOnFail = clone_source.MailAddressOnFail;
            this.MailSubject = clone_source.MailSubject;
            this.MailBody = clone_source.MailBody;
        }

        /// <summary>
        /// Returns object, as ICloneable requires, so callers cast the result back to TaskSettings.
        /// </summary>
        public  object Clone()
        {
            return new TaskSettings(this);
        }

        /// <summary>
        /// Wraps action.Action with args in a new step and places it right after the given step, or
        /// at the end when after is null. Returns the new step.
        /// </summary>
        public ActionStep AddStep(ActionStep after, ActionInfo action, Object args, string step_name, NextStepCondition cond = NextStepCondition.Any)
        {
            var step = new ActionStep(
                    new ActionWithArgs(action.Action, args), cond, step_name
                );

            if (after == null)
                Steps.Add(step);
            else
            {
                // If after is not in the list, IndexOf gives -1, so the insert at index 0 puts the
                // step at the front.
                var idx = Steps.IndexOf(after);

                Steps.Insert(idx + 1, step);
            }

            return step;
        }

        public void DeleteStep(ActionStep step)
        {
            // Removing a step that is not in the list leaves the list unchanged.
            Steps.Remove(step);
        }
        /// <summary>
        /// Moves the step one place up. For steps A,B,C with C at index 2, C is removed and
        /// reinserted at 1, giving A,C,B.
        /// </summary>
        public void StepUp(ActionStep step)
        {
            int idx = Steps.IndexOf(step);

            // Does nothing for -1 (not in the list) or 0 (already first).
            if (idx <= 0)
                return;

            Steps.RemoveAt(idx);
            Steps.Insert(idx - 1, step);
        }
        /// <summary>
        /// Moves the step one place down. With three steps and the step at index 1, removal leaves
        /// two, and inserting at index 2 makes it last.
        /// </summary>
        public void StepDown(ActionStep step)
        {
            int idx = Steps.IndexOf(step);

            // Returns for a step not in the list or one already at the last index, Count - 1.
            if (idx < 0 || idx >= Steps.Count - 1)
                return;


            Steps.RemoveAt(idx);
            Steps.Insert(idx +1, step);
        }
    }

    // 오프젝트의 Instance 유무를 쉽게 확인할수있도록 하는 도우미 클래스. 
    // 인스턴스가 살아있는지 체크할 클래스에서 상속받아 사용합니다.
    public class ObjectCounter<X> : IDisposable where X : class
    {
        /// <summary>
        /// Static fields exist once per closed type ObjectCounter&lt;X&gt;, so each X has its own
        /// name and count. The first instance made fills _Name from typeof(X).Name.
        /// </summary>
        public static string _Name = null;
        public static Int32  _Count = 0;
        private bool disposed = false;

        public ObjectCounter()
        {
            if (_Name == null)
                _Name = typeof(X).Name;

            IncrementCount();
        }
        private void IncrementCount()
        {
            _Count++;
        }
        private void DecrementCount()
        {
            lock (this)
            {
                // Disposing the same instance twice lowers _Count by 1 in total, because the
                // second call finds disposed already true.
                if (!disposed)
                {
                    _Count--;
                    disposed = true;
                }
            }
        }

        public void Dispose()
        {
            DecrementCount();
        }
    }

    

    /// <summary>
    /// 작업에대한 결과를 통보합니다.
    /// 원래 출력이 많은 부분은 TaskInProgress에 몰아주었으나, 성공 실패에 관한 내용은 설정에서 따로 발췌하도록 하였습니다.
    /// </summary>
    internal class TaskNotify
    {
        /// <summary>
        /// 이메일 본문이나 제목에 들어갈 포맷 변수.
        /// </summary>
        /// <remarks>
        /// - %ACTION% :  스탭 명, 작업 이름.
        /// - %ACTION_NAME% :  실행 액션 이름
        /// - %DATETIME% :  스캔 작업완료 시간(로컬)
        /// - %RESULT% :  처리 결과.
        /// - %MESSAGE% :  결과에 대한 메세지
        /// </remarks>
        public const string ACTION = "%ACTION%";
        /// <summary>
        /// The replacers wrap each incoming name in percent signs and compare the result with these
        /// full tokens.
        /// </summary>
        public const string ACTION_NAME = "%ACTION_NAME%";
        public const string DATETIME = "%DATETIME%";
        public const string RESULT = "%RESULT%";
        public const string MESSAGE = "%MESSAGE%";

        /// <summary>
        /// Read once from the environment when a TaskNotify is created; if it is null, BaseCheck
        /// stops every send.
        /// </summary>
        private readonly CommonHandlers.EmailSender.IEmailSender _mailSender = Solrovan.SolrovanEnvironment.EmailSenderImpl;

        /// <summary>
        /// Gate for both SendOnEnd overloads. It writes a debug log line and returns false when the
        /// sender or the settings are missing, so no mail is attempted.
        /// </summary>
        private bool BaseCheck(TaskSettings settings)
        {
            if (_mailSender == null)
            {
                Solrovan.Sys.DebugLog.DoDbgLog("TaskScheduler+", nameof(TaskNotify), "IEmailSender is null",
                    Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            if (settings == null)
            {
                Solrovan.Sys.DebugLog.DoDbgLog("TaskScheduler+", nameof(TaskNotify), "TaskSettings is null",
                    Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
                return false;
            }

            return true;
        }

        // step 단위의 메일발송
        public void SendOnEnd(ActionStep step, TaskSettings settings)
        {
            if (!BaseCheck(settings))
                return;

            // Maps a token name to text for one step. This overload passes no body replacer, so
            // the same delegate fills both subject and body.
            Func<String, String, String> replacer_func = delegate (String s, string fmt)
            {
                string compare = $"%{s}%";

                switch (compare)
                {
                    case ACTION:
                        return $"{Properties.Scheduler.repl_Step} {step.Type}";
                    case ACTION_NAME:
                        return step.Title;
                    case DATETIME:
                        // Time and result come from SourceStep, the step this copy was cloned
                        // from, not from step itself. "G" formats a general date with long time in
                        // the current culture.
                        return $"{step.SourceStep.LastDoneTime.ToString("G")}";
                    case RESULT:
                        return Solrovan.Base.Attributes.GetEnumDescription(step.SourceStep.LastResult.Result);
                    case MESSAGE:
                        return step.SourceStep.LastResult.ToString();
                }
                // A name with no case comes back as the token itself, percent signs included.
                return compare;
            };

            // The step's own send flags decide whether to mail, while the address comes from the
            // task settings.
            var mailto = CheckMail(settings, step.SourceStep.LastResult.Result,
                step.MailSendOnSuccess, step.MailSendOnFail, step.MailSendOnWithoutEffect);

            BaseSend(settings, mailto, replacer_func);
        }
        // 작업 단위의 메일발송
        public void SendOnEnd(TaskInProgress task, TaskSettings settings)
        {
            if (!BaseCheck(settings))
                return;

            // 이메일 제목에 변수 할당
            Func<String, String, String> replacer_func = delegate (String s, string fmt)
            {
                string compare = $"%{s}%";

                // This subject replacer has no MESSAGE case, so %MESSAGE% comes back unchanged.
                // DATETIME is the time the mail is built, not when the task ended.
                switch (compare)
                {
                    case ACTION:
                        return $"{Properties.Scheduler.repl_Task} Steps count [{task.StepCount}] ";
                    case ACTION_NAME:
                        return task.SourceTask.Title;
                    case DATETIME:
                        return $"{DateTime.Now.ToString("G")}";
                    case RESULT:
                        return task.SourceTask.ActionResult;
                }
                return compare;
            };

            // 이메일 본문에 변수 할당
            Func<String, String, String> body_replacer_func = delegate (String s, string fmt)
            {
                string compare = $"%{s}%";

                switch (compare)
                {
                    case ACTION:
                        return $"{Properties.Scheduler.repl_Task} Steps count [{task.StepCount}] ";
                    case ACTION_NAME:
                        // In the body, %ACTION_NAME% expands to the task title followed by one
                        // line per step from task.GetSteps(), shaped as Step[title-type]:result.
                        var sb = new StringBuilder(task.SourceTask.Title);
                        sb.AppendLine();
                        foreach (var step in task.GetSteps())
                            sb.AppendFormat("Step[{0}-{1}]:{2}\r\n", step.Title, step.Type, step.LastResult);
                        return sb.ToString();
                    case DATETIME:
                        return $"{DateTime.Now.ToString("G")}";
                    case RESULT:
                        return task.SourceTask.ActionResult;
                    case MESSAGE:
                        return task.SourceTask.LastResultCol;
                }
                return compare;
            };

            // Task-level mail uses the whole task's result together with the task's own send
            // flags.
            var mailto = CheckMail(settings, task.WholeTaskResult,
                settings.MailSendOnSuccess, settings.MailSendOnFail, settings.MailSendOnWithoutEffect);

            BaseSend(settings, mailto, replacer_func, body_replacer_func);
        }

        // 이메일 발송
        private void BaseSend(TaskSettings settings, String mail, Func<String, String, String> replacer_func,
            Func<String, String, String> body_replacer_func = null)
        {
            // Null or empty means CheckMail chose no recipient, so nothing is queued.
            if (String.IsNullOrEmpty(mail))
                return;

            string subject = D3API.Helpers.StringHelper.Replace(settings.MailSubject, replacer_func);
            // The body uses the body replacer when one is given, else the subject one.
            string mail_body = D3API.Helpers.StringHelper.Replace(settings.MailBody,
                body_replacer_func ?? replacer_func);

            _mailSender.Queue(mail, subject, mail_body);
        }

        // 결과에 따른 이메일 결정하기.
        private string CheckMail(TaskSettings settings, Solrovan.ActionResult result, bool send_on_success, bool send_on_failed, bool send_on_without_effect)
        {
            // Example: a Fail result with send_on_failed true and MailAddressOnFail set returns
            // that address. With the flag false it returns null without logging. With the flag
            // true but no address, it logs and returns null.
            switch (result)
            {
                case Solrovan.ActionResult.Fail:
                    if (!send_on_failed)
                        return null;

                    if (String.IsNullOrEmpty(settings.MailAddressOnFail))
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("TaskScheduler+", nameof(TaskNotify), "Sending failed mail is enabled, but no address is specified.",
                    Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
                        return null;
                    }
                    return settings.MailAddressOnFail;
                case Solrovan.ActionResult.Success:
                    if (!send_on_success)
                        return null;
                    if (String.IsNullOrEmpty(settings.MailAddressOnSuccess))
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("TaskScheduler+", nameof(TaskNotify), "Sending success mail is enabled, but no address is specified.",
                   Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
                        return null;
                    }
                    return settings.MailAddressOnSuccess;
                case Solrovan.ActionResult.SuccessWithoutEffect:
                    if (!send_on_without_effect)
                        return null;
                    if (String.IsNullOrEmpty(settings.MailAddressOnWithoutEffect))
                    {
                        Solrovan.Sys.DebugLog.DoDbgLog("TaskScheduler+", nameof(TaskNotify), "Sending without effect mail is enabled, but no address is specified.",
                  Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
                        return null;
                    }
                    return settings.MailAddressOnWithoutEffect;
            }

            // Any other result value gets no mail.
            return null;
        }
    }
}
