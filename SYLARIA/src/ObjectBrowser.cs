using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;

namespace SYLARIA
{
    #region EventArguments

    /// <summary>
    /// Event args for browsing just parent objects
    /// </summary>
    public class ObjectBrowserEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fieldName">Field name</param>
        public ObjectBrowserEventArgs(string fieldName)
        {
            FieldName = fieldName;
        }

        /// <summary>
        /// Gets field name
        /// </summary>
        public string FieldName
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Event args for browser action
    /// </summary>
    public class ObjectBrowserStringEventArgs : ObjectBrowserEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">String value</param>
        /// <param name="fieldName">Field name</param>
        public ObjectBrowserStringEventArgs(string value, string fieldName) :
            base(fieldName)
        {
            Value = value;
        }

        /// <summary>
        /// Gets string value
        /// </summary>
        public string Value
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Event args for browser action
    /// </summary>
    public class ObjectBrowserValueTypeEventArgs : ObjectBrowserEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">ValueType</param>
        /// <param name="fieldName">Field name</param>
        public ObjectBrowserValueTypeEventArgs(System.ValueType value, string fieldName) :
            base(fieldName)
        {
            Value = value;
        }

        /// <summary>
        /// Gets ValueType value
        /// </summary>
        public System.ValueType Value
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Event args for browser action
    /// </summary>
    public class ObjectBrowserEnumerableEventArgs : ObjectBrowserEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">IEnumerable</param>
        /// <param name="fieldName">Field name</param>
        public ObjectBrowserEnumerableEventArgs(System.Collections.IEnumerable value, string fieldName) :
            base(fieldName)
        {
            Value = value;
        }

        /// <summary>
        /// Gets value
        /// </summary>
        public System.Collections.IEnumerable Value
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Event args for browser action
    /// </summary>
    public class ObjectBrowserObjectEventArgs : ObjectBrowserEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">Object</param>
        /// <param name="fieldName">Field name</param>
        public ObjectBrowserObjectEventArgs(object value, string fieldName) :
            base(fieldName)
        {
            Value = value;
        }

        /// <summary>
        /// Gets object value
        /// </summary>
        public object Value
        {
            get;
            protected set;
        }
    }
    #endregion

    /// <summary>
    /// Object browser
    /// </summary>
    public class ObjectBrowser
    {
        #region Constructor / Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectBrowser()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Starts browsing with default member depth
        /// </summary>
        /// <param name="obj">Object which has to be browsed</param>
        public virtual void Browse(object obj)
        {
            // Browse 
            _pathStack.Clear();
            Browse(obj, String.Empty);
        }


        /// <summary>
        /// Starts browsing with specified member depth
        /// </summary>
        /// <param name="obj">Object that has to be browsed</param>
        /// <param name="memberDepth">Maximum depth of browsing
        /// Member depth will be implemented only for programs and fields but not items
        /// like string, value type and enumerable</param>
        public virtual void Browse(object obj, int memberDepth)
        {
            _memberDepth = memberDepth;
            Browse(obj);
        }
        #endregion

        #region Fields (Public)

        /// <summary>
        /// Defines maximum depth of walking when browsing object
        /// </summary>
        public int MemberDepth
        {
            get
            {
                return _memberDepth;
            }
            set
            {
                _memberDepth = value;
            }
        }

        /// <summary>
        /// Occurs when null value is detected
        /// </summary>
        public event EventHandler<ObjectBrowserEventArgs> NullDetected;

        /// <summary>
        /// Occurs when string value is detected
        /// </summary>
        public event EventHandler<ObjectBrowserStringEventArgs> StringDetected;

        /// <summary>
        /// Occurs when value type is detected
        /// </summary>
        public event EventHandler<ObjectBrowserValueTypeEventArgs> ValueTypeDetected;

        /// <summary>
        /// Occurs when enumerable type is detected
        /// </summary>
        public event EventHandler<ObjectBrowserEnumerableEventArgs> EnumerableDetected;

        /// <summary>
        /// Occurs when object is detected
        /// </summary>
        public event EventHandler<ObjectBrowserObjectEventArgs> ObjectDetected;

        /// <summary>
        /// Occurs when object is detected when it is being detected the seconed time
        /// Meaning that schematic has to be derived (for example loop connection)
        /// </summary>
        public event EventHandler<ObjectBrowserObjectEventArgs> ObjectReDetected;

        /// <summary>
        /// Occures when browser goes one level down in the parent/child object structure
        /// </summary>
        public event EventHandler NavigatedToChild;

        /// <summary>
        /// Occures when browser goes one level down in the parent/child object structure
        /// </summary>
        public event EventHandler NavigatedToParent;
        #endregion

        #region Methods (Private)

        /// <summary>
        /// Default member depth (1 to browse other members, 2 to browser subsequent members...)
        /// </summary>
        protected const int DefaultMemberDepth = 4;

        /// <summary>
        /// Member depth which can be adjusted
        /// </summary>
        protected int _memberDepth = DefaultMemberDepth;

        /// <summary>
        /// Defines browse path
        /// </summary>
        protected Stack<object> _pathStack = new Stack<object>();

        /// <summary>
        /// Browses given object
        /// </summary>
        /// <param name="obj">Object that has to be browsed</param>
        /// <param name="fieldName">Field name</param>
        protected void Browse(object obj, string fieldName)
        {
            // Handle NULL
            if (obj == null)
            {
                OnNullDetected(fieldName);
                return;
            }

            // Handle string
            if (obj is string)
            {
                OnStringDetected((string)obj, fieldName);
                return;
            }

            // Handle primitive type
            if (obj is ValueType)
            {
                OnValueTypeDetected((ValueType)obj, fieldName);
                return;
            }

            // Handle enumerable
            if (obj is IEnumerable)
            {
                IEnumerable enumerable = (IEnumerable)obj;
                OnEnumerableDetected(enumerable, fieldName);
                _pathStack.Push(enumerable);

                // Finish browsind based on member depth
                if (_pathStack.Count > _memberDepth)
                {
                    _pathStack.Pop();
                    return;
                }

                // Otherwise neadvance
                OnNavigatedToChild();
                foreach (var item in enumerable)
                {
                    Browse(item, String.Empty);
                }
                OnNavigatedToParent();

                _pathStack.Pop();
                return;

            }

            // Handle object
            OnObjectDetected(obj, fieldName);
            _pathStack.Push(obj);

            // Finish browsing if we have too many depth
            if (_pathStack.Count > _memberDepth)
            {
                _pathStack.Pop();
                return;
            }

            OnNavigatedToChild();
            MemberInfo[] memberInfo = obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public);
            foreach (MemberInfo member in memberInfo)
            {
                if (member.MemberType == MemberTypes.Property)
                {
                    PropertyInfo property = (PropertyInfo)member;
                    // An indexer has no value without its index, nor a write-only property without a
                    // getter, so they are passed over
                    if (!property.CanRead || property.GetIndexParameters().Length > 0)
                        continue;
                    object value = property.GetValue(obj, null);

                    if (_pathStack.Contains(value))
                    {
                        OnObjectReDetected(value, property.Name);
                    }
                    else
                    {
                        Browse(value, property.Name);
                    }
                }
            }
            OnNavigatedToParent();

            _pathStack.Pop();
        }

        /// <summary>
        /// Event emit method for null detected
        /// </summary>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnNullDetected(string fieldName)
        {
            NullDetected.Raise(this, new ObjectBrowserEventArgs(fieldName));
        }

        /// <summary>
        /// Event emit method for string detected
        /// </summary>
        /// <param name="value">String value</param>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnStringDetected(string value, string fieldName)
        {
            StringDetected.Raise(this, new ObjectBrowserStringEventArgs(value, fieldName));
        }

        /// <summary>
        /// Event emit method for value type detected
        /// </summary>
        /// <param name="value">Value type</param>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnValueTypeDetected(System.ValueType value, string fieldName)
        {
            ValueTypeDetected.Raise(this, new ObjectBrowserValueTypeEventArgs(value, fieldName));
        }

        /// <summary>
        /// Event emit method for enumerable detected
        /// </summary>
        /// <param name="value">IEnumerable type</param>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnEnumerableDetected(System.Collections.IEnumerable value, string fieldName)
        {
            EnumerableDetected.Raise(this, new ObjectBrowserEnumerableEventArgs(value, fieldName));
        }

        /// <summary>
        /// Event emit method for object detected
        /// </summary>
        /// <param name="value">Object value</param>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnObjectDetected(object value, string fieldName)
        {
            ObjectDetected.Raise(this, new ObjectBrowserObjectEventArgs(value, fieldName));
        }

        /// <summary>
        /// Event emit method for object detected when it is being detected the seconed time
        /// Meaning that schematic has to be derived (for example loop connection)
        /// </summary>
        /// <param name="value">Object value</param>
        /// <param name="fieldName">Field name</param>
        protected virtual void OnObjectReDetected(object value, string fieldName)
        {
            ObjectReDetected.Raise(this, new ObjectBrowserObjectEventArgs(value, fieldName));
        }

        /// <summary>
        /// Event emit method for go one level down in the parent/child object structure
        /// </summary>
        protected virtual void OnNavigatedToChild()
        {
            NavigatedToChild.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event emit method for go one level down in the parent/child object structure
        /// </summary>
        protected virtual void OnNavigatedToParent()
        {
            NavigatedToParent.Raise(this, EventArgs.Empty);
        }
        #endregion
    }
}
