/*
 * Base for a menu action that carries a fixed UID, title and description, all set once by the
 * constructor, while subclasses supply CanDo and Do. The object describes itself: Info returns the
 * instance, so callers reading Info.UID or Info.Title get these same stored strings.
 */
using System;
using Solrovan.Actions;
namespace D3API.Common.Action
{
    /// <summary>
    /// Действие (пункт меню) с описанием, но без аргументов
    /// </summary>
    public abstract class ActionWithDescription : IAction, IActionDescription
    {
        readonly string _UID;
        readonly string _Title;
        readonly string _Description;
        public abstract bool CanDo(object target, object arguments);

        public abstract void Do(object target, object arguments);
        #region IAction Members

        public virtual string UID
        {
            get { return _UID; }
            // UID is read-only in practice: any assignment throws, so the id given to the
            // constructor stays fixed for the action's lifetime.
            set { throw new Solrovan.FentetorException("Do not set UID for action. It's constant."); }
        }

        public virtual string Title
        {
            get { return _Title; }
        }

        public virtual string Description
        {
            get { return _Description; }
        }

        /// <summary>
        /// Создать объект действия
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="title"></param>
        /// <param name="descr"></param>
        public ActionWithDescription(string uid, string title, string descr)
        {
            _UID = uid;
            _Title = title;
            _Description = descr;
        }

        virtual public IActionDescription Info { get { return this; } }
        #endregion
    }
}
