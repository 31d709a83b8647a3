using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MediaPlanner.DataAccess;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Объект, который блокирует редактируемые объекты.
    /// </summary>
    public class LockEditor
    {
        #region Constants

        /// <summary>
        /// Seconds a lock row stays valid without a refresh in IsLocked; instances use
        /// UpdateTimeOffset instead.
        /// </summary>
        private const int DEFAULT_UPDATE_TIME_OFFSET = 60;

        #endregion

        #region Public event

        /// <summary>
        /// Событие, которое вызывается при обновлении.
        /// </summary>
        public event EventHandler OnUpdate;

        /// <summary>
        /// Событие, которое вызывается в случае ошибки блокировки объекта
        /// </summary>
        public event EventHandler OnError;

        #endregion

        #region Private fields

        /// <summary>
        /// Датаксесс, через который все используется.
        /// </summary>
        private MediaPlanDBAccessor DataAccessor;

        /// <summary>
        /// Компонент, который нам понадобится (для Трейса и тд).
        /// </summary>
        private readonly MediaPlannerControl Component;

        /// <summary>
        /// Таймер, связан с автообновлением токена блокировки.
        /// </summary>
        private Timer UpdateTimer;

        /// <summary>
        /// Смещение по времени. Все, что больше современного времени на это смещение
        /// считается недействительным.
        /// </summary>
        private int UpdateOffset;

        /// <summary>
        /// Информация о блокируемом объекте.
        /// </summary>
        private LockedObject LockedObj;

        /// <summary>
        /// Описание последней ошибки.
        /// </summary>
        private ErrorType CurrentError;

        #endregion

        #region Enumerators

        /// <summary>
        /// Возможная ошибка блокировки.
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// Ошибок нет.
            /// </summary>
            None = 0,

            /// <summary>
            /// Обнаружена неизвестная ошибка.
            /// В действительности ошибка может быть связана с тем, что данные объекта при
            /// запросе не возвращаются.
            /// </summary>
            Unhandled = 1,

            /// <summary>
            /// Объект заблокирован другим пользователем.
            /// </summary>
            UserLocked,

            /// <summary>
            /// Объект был заблокирован другим пользователем.
            /// </summary>
            Catched
        }

        #endregion

        #region Accessors
        /// <summary>
        /// Обновление токенов происходит с интервалом, заданным через
        /// эту переменную (в секундах).
        /// </summary>
        public int TimeUpdatePeriod
        {
            // The timer interval is in milliseconds while this property is in whole seconds, so
            // 2500 ms reads back as 2.
            get { return UpdateTimer.Interval / 1000; }

            set { UpdateTimer.Interval = value * 1000; }
        }

        /// <summary>
        /// Состояние таймера.
        /// </summary>
        public bool UpdateTimeState
        {
            get { return UpdateTimer.Enabled; }
        }

        /// <summary>
        /// Допустимый интервал (в секундах), в течении которого объект считается заблокированным.
        /// </summary>
        public int UpdateTimeOffset
        {
            get { return UpdateOffset; }
            set { UpdateOffset = value; }
        }

        /// <summary>
        /// Информация о блокируемом объекте.
        /// </summary>
        public LockedObject Locked
        {
            get { return LockedObj; }
        }

        /// <summary>
        /// Содержит ли редактор ошибку.
        /// </summary>
        public bool ContainsError
        {
            get { return CurrentError != ErrorType.None; }
        }

        /// <summary>
        /// Последняя ошибка.
        /// </summary>
        public ErrorType Error
        {
            get { return CurrentError; }
            set 
            { 
                CurrentError = value;
                if (ContainsError && OnError!= null)
                    OnError(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Описание текущей ошибки.
        /// </summary>
        /// <remarks>Если текущей ошибки нет, то эта строка будет пустой.</remarks>
        public string ErrorText
        {
            get
            {
                switch (Error)
                {
                    case ErrorType.Catched:
                        return Resources.Str_Exception_Catched;

                    case ErrorType.Unhandled:
                        return Resources.Str_Exception_Unhandled;

                    case ErrorType.UserLocked:
                        return string.Format(Resources.Str_Exception_UserLocked, LockedObj.Owner, LockedObj.BeginDateLocked);
                }

                return string.Empty;
            }
        }

        #endregion

        #region Public constructor

        /// <summary>
        /// Конструктор объекта LockEditor.
        /// </summary>
        /// <param name="component">Компонент, для которого будет привязан LockEditor.</param>
        /// <param name="objectName">Имя объекта, блокрируемого в системе.</param>
        public LockEditor(MediaPlannerControl component, string objectName)
        {
            DataAccessor = new MediaPlanDBAccessor(component, component.DataAccessor.ConnectionString);

            Component = component;

            // LockedObj is assigned by field here, so LockedObject must be a value type for this
            // to work on an unset field.
            LockedObj.Name = objectName;

            UpdateTimer = new Timer();
            // Refresh every 5 seconds by default, well inside the 60-second validity window, so
            // several ticks can be missed before the lock expires.
            UpdateTimer.Interval = 5 * 1000;
            UpdateTimeOffset = 60;

            // Setting None does not raise OnError, because the setter only fires for an actual
            // error.
            Error = ErrorType.None;


            // The timer is not started here; it starts only after Lock succeeds.
            UpdateTimer.Tick += TimeTick;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Освобождение связанных ресурсов.
        /// </summary>
        public void Dispose()
        {
            // stop token updater and release token
            if (UpdateTimer != null)
            {
                // The lock row is deleted only while the timer runs, which is the case after a
                // successful Lock and before Unlock.
                if (UpdateTimer.Enabled)
                    Unlock();

                // Unhook before disposing so no pending tick refreshes a row after release.
                UpdateTimer.Tick -= TimeTick;
                UpdateTimer.Dispose();
                UpdateTimer = null;
            }


            //close connection to DB
            if (DataAccessor != null)
            {
                DataAccessor.Dispose();
                DataAccessor = null;
            }

            // Id -1 is the same marker Lock uses for "no lock held".
            LockedObj.Id = -1;
            LockedObj.Name = string.Empty;
            LockedObj.Owner = string.Empty;
            Error = ErrorType.None;
        }
        #endregion

        #region Object members overriding

        #region Equals operator
        /// <summary>
        /// Установка правила для оператора равенства.
        /// </summary>
        /// <param name="a">Объект LockEditor.</param>
        /// <param name="b">Другой объект LockEditor.</param>
        /// <returns></returns>
        public static bool operator ==(LockEditor a, LockEditor b)
        {
            // Two nulls are equal; null on only one side gives false.
            if (object.ReferenceEquals(a, b))
                return true;
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
                return false;

            return a.Equals(b);
        }

        /// <summary>
        /// Противоположного оператор, для ==.
        /// </summary>
        /// <param name="a">Объект LockEditor.</param>
        /// <param name="b">Другой объект LockEditor.</param>
        /// <returns></returns>
        public static bool operator !=(LockEditor a, LockEditor b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Определяет является ли указанный объект эквивалентным текущему.
        /// </summary>
        /// <param name="obj">Объект, с которым производится сравнение.</param>
        /// <returns><b>True</b>, если указанный объект равен текущему, в противном случае — <b>false</b>.</returns>
        /// <remarks>Объекты LockEditor равны друг-другу, если их имена lockedObj идентичны.</remarks>
        public override bool Equals(object obj)
        {
            if (obj is LockEditor)
            {
                var editor = (LockEditor)obj;

                // Two editors are equal when they lock the same object name, whatever their lock
                // state.
                return LockedObj.Name == editor.Locked.Name;
            }

            return false;
        }

        /// <summary>
        /// Служит хэш-функцией для определенного типа.
        /// </summary>
        /// <returns>Хеш-код для текущего объекта Object.</returns>
        public override int GetHashCode()
        {
            return LockedObj.Name.GetHashCode();
        }
        #endregion

        #endregion

        #region Private methods framework

        /// <summary>
        /// Подготавливает строку к записи в базу
        /// </summary>
        public static string PrepareObject(string objName)
        {
            // Runs of the listed punctuation, with surrounding spaces, collapse into a single
            // space; the quote characters are among them, so the result can be embedded in the SQL
            // literals below.
            var pattern = " *[\\~#%&*{}/:<>?|\"'-]+ *";
            var r = new Regex(pattern);
            return r.Replace(objName, " ");
        }
        /// <summary>
        /// Проверить, на заблокированность
        /// </summary>
        public static bool IsLocked(MediaPlannerControl component, string media_plan_name, int media_plan_id, out string locked_user_name)
        {
            using (var accessor = new MediaPlanDBAccessor(component, component.DataAccessor.ConnectionString))
            {
                // The stored key is the sanitised plan name joined with its id, as in "Plan A_42".
                var obj_name = string.Format("{0}_{1}", PrepareObject(media_plan_name), media_plan_id);
                // Only rows refreshed within DEFAULT_UPDATE_TIME_OFFSET seconds count; an
                // abandoned row older than that reads as unlocked.
                var sql = string.Format(@"select owner_name from locked_objects where obj_name='{0}' and (GETDATE() - last_update) < '{1}'",
                                                obj_name, new TimeSpan(0, 0, DEFAULT_UPDATE_TIME_OFFSET));
                var res = accessor.ExecuteQuery(sql);
                if (res.Rows.Count == 0)
                {
                    locked_user_name = null;
                    return false;
                }
                // The first matching row decides the owner name returned.
                locked_user_name = res.Rows[0].Field<string>("owner_name");
                return true;
            }
        }

        /// <summary>
        /// Блокирует объект.
        /// </summary>
        /// <returns>Объект заблокирован. </returns>
        public bool Lock()
        {
            // lock object
            var dbUser = Component.GetCurrentUser();
            // The owner text identifies the machine, and the login too when a current user is
            // known.
            var host = string.Format("{0}:{1}", Resources.Str_Computer, System.Net.Dns.GetHostName());
            var owner = dbUser != null ? string.Format("{0} ({1})", dbUser.Login, host) : host;
            var obj_name = PrepareObject(LockedObj.Name);
            // Single quotes are doubled so the owner name stays inside its SQL string literal.
            var sql_owner = owner.Replace("'", "''");

            var sql = "BEGIN TRAN ";
            sql += "declare @ObjId int, @LastUpdate datetime, @Owner varchar(255) ";
            sql += string.Format("select @ObjId=id, @LastUpdate=last_update, @Owner=owner_name from locked_objects where obj_name='{0}' ", obj_name);
            sql += "if @ObjId is not null ";
            sql += "begin ";
            // An existing row is taken over only when it was last refreshed more than
            // UpdateTimeOffset seconds ago; otherwise the current holder is reported.
            sql += string.Format("if (GETDATE() - @LastUpdate) > '{0}' ", new TimeSpan(0, 0, UpdateTimeOffset));
            sql += "begin ";
            sql += "delete from locked_objects where id=@ObjId ";
            // owner_name is stored as "owner;lock time", which the parsing below splits on ';'.
            sql += string.Format("insert into locked_objects(obj_name, last_update, owner_name) values('{0}', GETDATE(), '{1};' + CAST(GETDATE() AS varchar(32))) ", obj_name, sql_owner);
            // A new lock returns its id and no owner_name column, so owner falls back to this
            // machine's owner text.
            sql += "select SCOPE_IDENTITY() as id ";
            sql += "end ";
            sql += "else ";
            // A live lock held by someone else returns a NULL id plus the stored owner, which
            // becomes UserLocked below.
            sql += "select NULL as id, @Owner as owner_name ";
            sql += "end ";
            sql += "else ";
            sql += "begin ";
            sql += string.Format("insert into locked_objects(obj_name, last_update, owner_name) values('{0}', GETDATE(), '{1};' + CAST(GETDATE() AS varchar(32))) ", obj_name, sql_owner);
            sql += "select SCOPE_IDENTITY() as id ";
            sql += "end ";
            sql += "if(@@ERROR<>0) BEGIN ROLLBACK END ";
            sql += "COMMIT";

            var data = DataAccessor.ExecuteQuery(sql);
            // No row back is treated as an unknown failure rather than as someone else's lock.
            if (data.Rows.Count == 0)
            {
                Error = ErrorType.Unhandled;
                return false;
            }
            var row = data.Rows[0];

            // -1 marks that no lock was obtained.
            LockedObj.Id = !row.IsNull("id") ? Convert.ToInt32(row["id"]) : -1;
            try
            {
                var owner_value = !row.IsNull("owner_name") ? (string)row["owner_name"] : owner;
                var vals = owner_value.Split(';');
                // Only the first two ';' parts are used; an owner name containing ';' splits
                // early.
                LockedObj.Owner = vals.Length > 0 ? vals[0] : owner;
                LockedObj.BeginDateLocked = vals.Length > 1 ? vals[1] : DateTime.Now.ToString();
            }
            catch
            {
                LockedObj.Owner = owner;
                LockedObj.BeginDateLocked = DateTime.Now.ToString();
            }
            if (LockedObj.Id == -1)
            {
                Error = ErrorType.UserLocked;
                return false;
            }

            // run update timer
            UpdateTimer.Start();

            // True only once the refresh timer is running, so the lock is kept alive.
            return UpdateTimer.Enabled;
        }

        /// <summary>
        /// Освободить объект.
        /// </summary>
        public void Unlock()
        {
            // unlock object
            var sql = string.Format("delete from locked_objects where id={0}", LockedObj.Id);
            // The row is deleted by id; with Id -1 no row matches.
            DataAccessor.Query(sql);

            // stop timer
            UpdateTimer.Stop();
        }

        /// <summary>
        /// Устанавливает текущую ошибку в None.
        /// </summary>
        public void ResetError()
        {
            Error = ErrorType.None;
        }
        #endregion

        #region Private methods rtoken functions

        /// <summary>
        /// Обработчик, срабатывающий по таймеру для обновления данных о блокировке.
        /// </summary>
        private void TimeTick(object sender, EventArgs e)
        {
            // updare token
            UpdateObjectState();

            // fire event that object was updated
            if (OnUpdate != null)
                OnUpdate(this, e);
        }

        /// <summary>
        /// Обновить информацию о блокируемом объекте.
        /// </summary>
        private void UpdateObjectState()
        {
            // Zero updated rows means the row was deleted or taken over by another user after
            // expiring, reported as Catched.
            var sql = string.Format("update locked_objects set last_update=GETDATE() where id={0}", LockedObj.Id);
            if (DataAccessor.ExecuteNonQuery(sql) == 0)
            {
                Error = ErrorType.Catched;
            }
        }
        #endregion

        #region Static members

        /// <summary>
        /// Проверяет, есть ли блокировка объекта.
        /// </summary>
        public static bool IsObjectLocked(MediaPlanDBAccessor accessor, string objectName)
        {
            // Any row with the name counts, however stale, unlike IsLocked which ignores expired
            // rows.
            var query = string.Format("select id from locked_objects where obj_name='{0}'", PrepareObject(objectName));
            var res = accessor.SelectScalar(query, null);
            return res != null;
        }
        #endregion
    }
}
