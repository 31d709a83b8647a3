/*
 * Turns caller-supplied delegates into an action: a work delegate in plain or progress-reporting
 * form, an optional check, and an optional factory for argument objects. Each constructor stores
 * its delegates and then reads Requirement attributes from the work delegate's method, which
 * Requirements exposes. Do and DoProgressive both run CanDo first and return silently when it is
 * false. They then call the progress delegate if one is set, and the plain one otherwise.
 */
using System;
using Solrovan.Actions;
using Solrovan;

namespace D3API.Common.Action
{
    /// <summary>
    /// Действие, которое выполняет делегат
    /// </summary>
    public class DelegateAction : ActionWithDescription, IActionWithArgs, IRequirementSource, IProgressiveAction
    {
        public delegate bool TCanDo(IAction action, object target, object arguments);
        public delegate void TDo(IAction action, object target, object arguments);
        public delegate void TDoProgress(IAction action, object target, object arguments, IProgressCallback callback);
 
        public delegate ICloneable TCreateArgObject(IAction action);
        TCanDo CanDoDelegate;
        TDo DoDelegate;
        TDoProgress DoDelegateProgress;
        TCreateArgObject DoCreateArguments;
        Requirement[] _Requirements;

        public virtual Requirement[] Requirements { get { return _Requirements; } }

        /// <summary>
        /// Collects Requirement attributes, including inherited ones, from the method behind
        /// DoDelegate, or from the method behind DoDelegateProgress when DoDelegate is null. Each
        /// constructor calls it last, after the delegates are stored, because it reads them.
        /// </summary>
        void GrabAttributes()
        {
            object[] atrs;
            if (DoDelegate != null)
                atrs = DoDelegate.Method.GetCustomAttributes(typeof(Requirement), true);
            else
                atrs = DoDelegateProgress.Method.GetCustomAttributes(typeof(Requirement), true);
            // With no attributes found, _Requirements is left null, so Requirements returns null
            // rather than an empty array.
            if ((atrs!=null) && (atrs.Length>0))
            {
                _Requirements = new Requirement[atrs.Length];
                int i=0;
                foreach (object atr in atrs)
                    _Requirements[i++] = (Requirement)atr;
            }
        }
        #region <Конструкторы>
        public DelegateAction(TDo do_delegate, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            DoDelegate = do_delegate;
            GrabAttributes();
        }
        public DelegateAction(TCanDo can_do_delegate, TDo do_delegate, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            CanDoDelegate = can_do_delegate;
            DoDelegate = do_delegate;
            GrabAttributes();
        }
        public DelegateAction(TCanDo can_do_delegate, TDo do_delegate, TCreateArgObject do_arg, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            CanDoDelegate = can_do_delegate;
            DoDelegate = do_delegate;
            DoCreateArguments = do_arg;
            GrabAttributes();
        }

        public DelegateAction(TDoProgress do_delegate, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            DoDelegateProgress = do_delegate;
            GrabAttributes();
        }

        public DelegateAction(TCanDo can_do_delegate, TDoProgress do_delegate, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            CanDoDelegate = can_do_delegate;
            DoDelegateProgress = do_delegate;
            GrabAttributes();
        }
        public DelegateAction(TCanDo can_do_delegate, TDoProgress do_delegate, TCreateArgObject do_arg, string uid, string title, string descr)
            : base(uid, title, descr)
        {
            CanDoDelegate = can_do_delegate;
            DoDelegateProgress = do_delegate;
            DoCreateArguments = do_arg;
            GrabAttributes();
        }
        #endregion
        /// <summary>
        /// Without a check delegate the action counts as doable whenever a work delegate is
        /// present, whatever the target; with one, that delegate alone decides.
        /// </summary>
        public override bool CanDo(object target, object arguments)
        {
            if (CanDoDelegate == null)
                return (DoDelegate != null) || (DoDelegateProgress != null);
            else
                return CanDoDelegate(this, target, arguments);
        }

        public override void Do(object target, object arguments)
        {
            if (!CanDo(target, arguments)) return;
            // Do has no progress callback to give, so the progress delegate is called with null
            // and must accept that.
            if (DoDelegateProgress != null)
                DoDelegateProgress(this, target, arguments, null);
            else
                DoDelegate(this, target, arguments);
        }

        #region IActionWithArgs Members

        public ICloneable CreateArgObject()
        {
            // Returns null when no argument factory was given; otherwise each call invokes the
            // factory again.
            if (DoCreateArguments == null) return null;
            return DoCreateArguments(this);
        }

        #endregion
        #region IProgressiveAction Members

        public void DoProgressive(object target, object arguments, IProgressCallback ipc)
        {
            if (!CanDo(target, arguments)) return;
            // With only a plain work delegate, ipc is not passed on, so no progress is reported.
            if (DoDelegateProgress != null)
                DoDelegateProgress(this, target, arguments, ipc);
            else
                DoDelegate(this, target, arguments);
        }

        #endregion
    }
}
