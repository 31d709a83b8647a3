using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Эмулятор нескольких локер-объектов
    /// </summary>
    public class MultiLockEditor
    {
        #region Public event
        /// <summary>
        /// Событие, которое вызывается в случае ошибки блокировки объекта
        /// </summary>
        public event EventHandler OnError;
        #endregion

        #region Fields
        /// <summary>
        /// Список объектов
        /// </summary>
        List<LockEditor> lockObjects = new List<LockEditor>();
        /// <summary>
        /// Компонент, который нам понадобится (для Трейса и тд).
        /// </summary>
        private readonly MediaPlannerControl Component;
        #endregion

        #region Constructors
        /// <summary>
        /// Создает экземпляр класса MultiLockEditor
        /// </summary>
        public MultiLockEditor(MediaPlannerControl component)
        {
            this.Component = component;
        }
        #endregion

        /// <summary>
        /// Добавляет объект в список блокируемых
        /// </summary>
        /// <param name="objectName">Имя объекта</param>
        /// <returns>Удачно ли добавлен</returns>
        public bool AddToLock(string objectName)
        {
            // A name already held is rejected before any database work.
            if (lockObjects.Exists(editor => editor.Locked.Name == objectName))
            {
                return false;
            }
            var lockEditor = new LockEditor(Component, objectName);
            // Refresh every 20 seconds instead of the default 5.
            lockEditor.TimeUpdatePeriod = 20;
            // When Lock fails the editor is disposed and the method returns false.
            if (lockEditor.Lock())
            {
                lockEditor.OnError += LockEditorOnError;
                lockObjects.Add(lockEditor);
                return true;
            }
            lockEditor.Dispose();
            return false;
        }

        /// <summary>
        /// Удаляет объект из списка блокируемых
        /// </summary>
        /// <param name="objectName">Имя объекта</param>
        /// <returns>Удачно ли удален</returns>
        public bool Unlock(string objectName)
        {
            LockEditor lockEditor = lockObjects.Find(editor => editor.Locked.Name == objectName);
            if (Object.Equals(lockEditor, null))
            {
                return false;
            }
            // Removed from the list before releasing, so a failure while unlocking still drops it
            // from tracking.
            lockObjects.Remove(lockEditor);
            lockEditor.Unlock();
            lockEditor.OnError -= LockEditorOnError;
            lockEditor.Dispose();
            return true;
        }

        /// <summary>
        /// Снимает блокировки со всех элементов
        /// </summary>
        public void UnlockAll()
        {
            // Each editor is unlocked, unhooked and disposed before the list is cleared in one go.
            foreach (var lockEditor in lockObjects)
            {
                lockEditor.Unlock();
                lockEditor.OnError -= LockEditorOnError;
                lockEditor.Dispose();
            }
            lockObjects.Clear();
        }

        /// <summary>
        /// Отлавливает OnError от каждого объекта блокировки
        /// </summary>
        private void LockEditorOnError(object sender, EventArgs e)
        {
            if (OnError != null)
            {
                // The failing LockEditor is passed as sender so subscribers can tell which lock
                // broke.
                OnError(sender, e);
            }
        }
    }
}
