/*
 * Wraps one typed value with an enabled flag and raises Changed whenever either of them really
 * changes. Only the (id, name) constructor sets a name and an entity id; the other constructors
 * leave the name null and set the flag and value instead.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    public class Setting<T> : BusinessEntity
    {
        private readonly string name;
        private bool enabled;
        private T value;

        public Setting()
            : this(false, default(T))
        {
        }

        public Setting(bool enabled)
            : this(enabled, default(T))
        {
        }

        public Setting(bool enabled, T value)
        {
            this.enabled = enabled;
            this.value = value;
        }

        /// <summary>
        /// Leaves enabled as false and value as the type's default.
        /// </summary>
        public Setting(int id, string name)
            : base(id)
        {
            this.name = name;
        }

        public event EventHandler Changed;

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Raises Changed only when the flag actually flips.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                {
                    return;
                }

                enabled = value;
                OnChange(EventArgs.Empty);
            }
        }

        public T Value
        {
            get { return value; }
            // A non-null value equal to the current one is ignored. Null is always stored and
            // always raises Changed, even when the value already was null.
            set
            {
                if (Object.ReferenceEquals(value, null) == false)
                {
                    if (value.Equals(this.value))
                    {
                        //значение не изменилось
                        return;
                    }
                }

                this.value = value;
                OnChange(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Invokes Changed when any handler is attached; derived classes can override this to react
        /// to changes.
        /// </summary>
        protected virtual void OnChange(EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
