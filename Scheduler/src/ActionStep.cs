/*
 * Holds one step of a schedule: the action with its arguments, the condition for moving to the
 * next step, a title, and three flags that choose on which outcomes mail is sent. Property changes
 * are raised through PropertyChanged for any listeners. Type and ActionUID read through
 * Action.Action, so both need a non-null action.
 */
using System;
using System.ComponentModel;
using Solrovan.Actions;
using Solrovan;
using NetHelpers.Localized;

namespace Scheduler {
  internal class ActionStep : INotifyPropertyChanged, IMailNotify {
    internal ActionStep SourceStep;
    internal ActionWithArgs Action;
    internal NextStepCondition StepCondition;
    internal ActionResultException LastResult;
    
    private string _Title;
    [LocalizedDisplayNameAttribute("col_Title", "Scheduler")]
    public string Title {
      get { return _Title; }
      set {
        // The title raises a notification only when its value actually changes, while the mail
        // flags below notify on every assignment.
        var c = value != _Title;
      _Title=value;
      if (c) ChangeNotify("Title");
      }
    }

    [LocalizedDisplayNameAttribute("col_Type", "Scheduler")]
    public string Type { get { return Action.Action.Title; } }


    internal string ActionUID { get { return Action.Action.UID; } }
    /// <summary>
    /// Zero ticks, which is the same value as DateTime.MinValue.
    /// </summary>
    internal DateTime LastDoneTime= new DateTime(0);
    
    public ActionStep(ActionWithArgs action, NextStepCondition cond, string title) {
      Action = action;
      StepCondition = cond;
      Title = title;
    }

    /// <summary>
    /// Copies the action through its own Clone and copies the mail flags. The StepCondition
    /// reference is shared, and SourceStep, LastResult and LastDoneTime are left at their defaults.
    /// </summary>
    public ActionStep Clone() {
      var r = new ActionStep(Action.Clone(), StepCondition, Title) {
        MailSendOnSuccess = this.MailSendOnSuccess,
        MailSendOnFail = this.MailSendOnFail,
        MailSendOnWithoutEffect = this.MailSendOnWithoutEffect,
      };
      return r;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    internal void ChangeNotify(string propname) {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propname));
    }

    #region IMailNotify Members

    private bool _mailSendOnSuccess;
    [LocalizedDisplayNameAttribute("col_OnSuccessStep", "Scheduler")]
    public bool MailSendOnSuccess {
			get { return _mailSendOnSuccess; }
			set 
      { _mailSendOnSuccess = value;
      ChangeNotify("MailSendOnSuccess");
      }
		}

    private bool _mailSendOnFail;
    [LocalizedDisplayNameAttribute("col_OnFailStep", "Scheduler")]
    public bool MailSendOnFail {
      get { return _mailSendOnFail; }
			set { _mailSendOnFail = value;
      ChangeNotify("MailSendOnFail");
      }
    }


		private bool _mailSendOnWithoutEffect;
    [LocalizedDisplayNameAttribute("col_OnWithoutEffectStep", "Scheduler")]
    public bool MailSendOnWithoutEffect {
			get { return _mailSendOnWithoutEffect; }
			set { _mailSendOnWithoutEffect = value;
      ChangeNotify("MailSendOnWithoutEffect");
      }
		}
    #endregion
  }
}
