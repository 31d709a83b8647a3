/*
 * Sends method calls and property or collection changes as events through
 * D23Environment.EventManagerImpl, and applies such events on the receiving side. To send, a
 * caller builds an event, serializes protocol objects into its "callee", "property" and "args"
 * child nodes with a shared VCSerializer, and then either fires the event or sends it and waits
 * for a reply. To receive, ProcessEvent, DoCall and DoSetProperty read those nodes, find the
 * target object through a locator function and act on it by reflection. Values of types outside
 * the registered contracts can only be serialized once their types are registered as known types.
 * Registration comes from return values, from IKnownTypeSource targets and from
 * KnownTypeAttribute. Events that reach this object's own endpoint are forwarded to ExtEvtHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using Solrovan.Events;
using Solrovan.Serialization;
using Solrovan.Sys;

namespace Solrovan.Plugins
{
    public class EvtMethodCaller
    {
        /// <summary>
        /// Type of call and property events; notification events append ":" and the object name to
        /// it, and replies use a separate type string.
        /// </summary>
        public const string EvtName = "evt_method_protocol";
        /// <summary>
        /// Receiver address given to notification events.
        /// </summary>
        public const string NameNotify = "NOTIFY";
        public const string NameCalle = "callee";
        public const string NameProperty = "property";
        public const string NameArgs = "args";

        /// <summary>
        /// _Sync guards the creation of the serializer, and _SyncKnownTypes guards known-type
        /// registration; both are held through DbgLock.
        /// </summary>
        object _Sync = new object();
        object _SyncKnownTypes = new object();
        VCSerializer Serializer
        {
            get
            {
                using (DbgLock m = new DbgLock(_Sync))
                {
                    if (null == _Serializer) _Serializer = new VCSerializer();
                    return _Serializer;
                }
            }
        }
        VCSerializer _Serializer;
        DelegateEventReceiver _eventReceiver;
        /// <summary>
        /// When the receiver-name constructor was not used, the first access creates a receiver
        /// with a generated name; the send methods create it too, because they read
        /// EventEndPointName.
        /// </summary>
        DelegateEventReceiver eventReceiver
        {
            get
            {
                if (null == _eventReceiver) _eventReceiver = new DelegateEventReceiver(OnEvent);
                return _eventReceiver;
            }
        }
        public bool CheckConnection { get { return null != eventReceiver && eventReceiver.CheckConnection; } }
        private IEvent OnEvent(IEvent incoming)
        {
            // Replies to incoming events come only from ExtEvtHandler; without it the reply is
            // null.
            if (null != ExtEvtHandler) return ExtEvtHandler(incoming);
            return null;
        }


        public OnEventDelegate ExtEvtHandler;

        /// <summary>
        /// Controls whether return-value types, and the KnownTypeAttribute types read in DoCall,
        /// are registered; DoSetProperty registers attribute types whatever this is set to.
        /// </summary>
        public bool AutomaticallyAddKnownTypes=true;
        public EvtMethodCaller()
        {
            // Each instance starts with the reply and property contracts registered with its
            // serializer.
            AddKnownType(typeof(MethodReturnProtocol));
            AddKnownType(typeof(PropertyIdentityProtocol));
        }
        public EvtMethodCaller(string receiver, string notify_thread_name = null)
            : this()
        {
            // The named receiver takes the place of the generated one that eventReceiver would
            // otherwise create.
            _eventReceiver = new DelegateEventReceiver(OnEvent, receiver, notify_thread_name);
        }
        #region Known Types
        

        public void AddKnownType(Type type)
        {
            using (new DbgLock(_SyncKnownTypes))
            {
                Serializer.AddKnownType(type);
            }
        }
        public void AddKnownTypes(IEnumerable<Type> types)
        {
            using (new DbgLock(_SyncKnownTypes))
            {
                Serializer.AddKnownTypes(types);
            }
        }
        public IEnumerable<Type> KnowTypes { get { return Serializer.KnownTypes; } }
        #endregion
        #region Event creation
        /// <summary>
        /// Shared empty argument array used when a call event has no args node.
        /// </summary>
        static object[] noArgs = new object[] { };
        IEvent createEvent(string sender, string receiver)
        {
            // Sets the base event type; callers may then overwrite it or add to it.
            IEvent evt = D23Environment.EventManagerImpl.CreateFentetorEvent();
            evt.Receiver = receiver;
            evt.Sender = sender;
            evt.Type = EvtName;
            return evt;
        }
        public IEvent ReturnEvent(string sender, string receiver, object ret)
        {
            IEvent evt = createEvent(sender, receiver);
            // The type is taken as written, and the result is serialized at the root of the event
            // rather than under a child node.
            evt.Type = "evt_retrun_protocol";
            PrepareReturn(evt, ret);
            return evt;
        }

        private IEvent notifyEvent(string notify_source, string notify_object)
        {
            IEvent evt = createEvent(notify_source, NameNotify);
            // For example, a notify_object of "obj1" gives the type "evt_method_protocol:obj1".
            evt.Type += ":" + notify_object;

            return evt;
        }


        /// <summary>
        /// Calles only server part of event-based 
        /// </summary>
        public void VoidMethod(string receiver, string instance, string method_name, params object[] args)
        {
            // One-way call: the event is fired, no reply is awaited, and the sender is this
            // object's endpoint name.
            IEvent evt = createEvent(eventReceiver.EventEndPointName, receiver);
            CreateMethodCall(evt, instance, method_name, args);
            D23Environment.EventManagerImpl.FireEvent(evt);
        }
        /// <summary>
        /// Calles only server part of event-based 
        /// </summary>
        /// <returns>Method returned value</returns>
        public object ResultMethod(string receiver, string instance, string method_name, params object[] args)
        {
            IEvent evt = createEvent(eventReceiver.EventEndPointName, receiver);
            CreateMethodCall(evt, instance, method_name, args);
            // The reply's root is read as MethodReturnProtocol, matching how PrepareReturn writes
            // it. A missing reply and a failed deserialization are both logged and return null,
            // the same as a null result.
            IEvent ret = D23Environment.EventManagerImpl.SendEvent(evt);
            if (null == ret)
            {
                DebugLog.DoDbgLog("ERR_MSG", "No replay for event", evt.Type);
                return null;
            }
            try
            {
                MethodReturnProtocol repl = Serializer.Deserialize<MethodReturnProtocol>(ret);
                return repl.MethodResult;
            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Can't get result", e);
                return null;
            }
        }

        public void Notify(string sender, string instance, string method_name, params object[] args)
        {
            // Unlike VoidMethod, the sender is whatever the caller passes, and the event goes to
            // the NOTIFY receiver.
            IEvent evt = notifyEvent(sender, instance);
            CreateMethodCall(evt, instance, method_name, args);
            D23Environment.EventManagerImpl.FireEvent(evt);
        }
        void CreateMethodCall(IValueContainer root, string instance, string method_name, params object[] args)
        {
            // A null instance is stored as an empty string.
            MethodIdentityProtocol st = new MethodIdentityProtocol { InstanceId = instance ?? string.Empty, MethodName = method_name };
            Serializer.Serialize(st, root.CreateNode(NameCalle));

            // An explicit null args array writes no args node, while an empty array writes an
            // empty list; both end in a call with no arguments in DoCall.
            if (null != args)
            {
                MethodArgsProtocol args_st = new MethodArgsProtocol { Args = new List<object>(args) };
                Serializer.Serialize(args_st, root.CreateNode(NameArgs));
            }
        }
        void CreateChangeProperty(IValueContainer root, string instance, string property_name,object new_value)
        {
            PropertyIdentityProtocol st = new PropertyIdentityProtocol { 
                InstanceId = instance, 
                PropertyName = property_name,
                NewValue = new_value,
            };
            Serializer.Serialize(st, root.CreateNode(NameProperty));

        }
        void CreateChangeCollection(IValueContainer root, string instance, string property_name, NotifyCollectionChangedAction action, params object[]  new_value)
        {
            // For collection changes, NewValue carries the action name, for example "Remove",
            // rather than a value.
            PropertyIdentityProtocol st = new PropertyIdentityProtocol
            {
                InstanceId = instance,
                PropertyName = property_name,
                NewValue = action.ToString(),
            };
            Serializer.Serialize(st, root.CreateNode(NameProperty));

            if (null!=new_value && new_value.Length>0)
            {
                MethodArgsProtocol args_st = new MethodArgsProtocol { Args = new List<object>() };
                // Each element of new_value must be enumerable, since the loop variable is cast to
                // IEnumerable. OnCollectionChanged passes a whole OldItems or NewItems list as the
                // single element, and its items are flattened into one Args list.
                foreach (System.Collections.IEnumerable il in new_value)
                {
                    foreach (object i in il)
                    {
                        args_st.Args.Add(i);
                    }
                }
                Serializer.Serialize(args_st, root.CreateNode(NameArgs));
            }
        }

        void PrepareReturn(IValueContainer root, object ret)
        {
            MethodReturnProtocol st = new MethodReturnProtocol();
            st.MethodResult = ret;
            // The result's runtime type is registered before it is serialized.
            if (null != ret && AutomaticallyAddKnownTypes) Serializer.AddKnownType(ret.GetType());
            Serializer.Serialize(st, root);
        }
        #endregion
        /// <summary>
        /// Calls method for supplied root and returns 
        /// </summary>
        public object DoCall(IValueContainer root,Func<string,object> locator)
        {
            try
            {
                IValueContainer callee = root.FindNode(NameCalle);
                if (null == callee)
                {
                    throw new FentetorException("No callee container");
                }

                // DoCall works in fixed steps: read the callee node, locate the instance, register
                // its known types, find the method, then deserialize the args and invoke. Any
                // failure is logged and rethrown.
                MethodIdentityProtocol callee_info =
                    (MethodIdentityProtocol)Serializer.Deserialize(callee, typeof(MethodIdentityProtocol));
                object obj = locator(callee_info.InstanceId);
                if (null == obj) throw new FentetorException(string.Format("Can't locate instance with name {0} for method {1}", callee_info.InstanceId, callee_info.MethodName));

                IKnownTypeSource src = obj as IKnownTypeSource;
                if (null != src) AddKnownTypes(src.KnownTypes);

                // The method is found by name alone, public or non-public; an overloaded name
                // makes GetMethod throw AmbiguousMatchException, and that exception is logged and
                // rethrown below.
                MethodInfo method = obj.GetType().GetMethod(callee_info.MethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (method == null) throw new FentetorException(string.Format("Can't locate method {1}  of instance {0}", callee_info.InstanceId, callee_info.MethodName));

                IValueContainer args = root.FindNode(NameArgs);
                object[] margs = noArgs;
                if (null != args)
                {
                    // These types are registered before the arguments are deserialized, so
                    // argument values of those types can be read; only attributes declared
                    // directly on the target type count, because inherit is false.
                    if (AutomaticallyAddKnownTypes) AddKnownTypes(
                        from KnownTypeAttribute ktt in obj.GetType().GetCustomAttributes(typeof(KnownTypeAttribute), false)
                        select ktt.Type);

                    MethodArgsProtocol method_args = (MethodArgsProtocol)Serializer.Deserialize(args, typeof(MethodArgsProtocol));
                    margs = method_args.Args.ToArray();
                }
                // An exception thrown by the target method reaches the catch block wrapped in
                // TargetInvocationException.
                return method.Invoke(obj, margs);
            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Method call failed", e);
                throw;
            }
        }
        public IEvent DoRetCall(IValueContainer root, Func<string, object> locator)
        {
            object ret = DoCall(root, locator);
            if (null != ret && AutomaticallyAddKnownTypes) AddKnownType(ret.GetType());
            // The reply event carries an empty sender and an empty receiver.
            return ReturnEvent("", "", ret);
        }
        /// <summary>
        /// Determine property and sets it
        /// </summary>
        public void DoSetProperty(IValueContainer root, Func<string, object> locator)
        {
            // Unlike DoCall, failures here are logged and swallowed, and nothing is rethrown.
            try
            {
                IValueContainer callee = root.FindNode(NameProperty);
                if (null == callee)
                {
                    throw new FentetorException("No callee container");
                }

                PropertyIdentityProtocol callee_info =
                    (PropertyIdentityProtocol)Serializer.Deserialize(callee, typeof(PropertyIdentityProtocol));
                object obj = locator(callee_info.InstanceId);
                if (null == obj) throw new FentetorException(string.Format("Can't locate instance with name {0} with property {1}", callee_info.InstanceId, callee_info.PropertyName));

                IKnownTypeSource src = obj as IKnownTypeSource;
                if (null != src) AddKnownTypes(src.KnownTypes);

                PropertyInfo property = obj.GetType().GetProperty(callee_info.PropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (property == null) throw new FentetorException(string.Format("Can't locate property {1}  of instance {0}", callee_info.InstanceId, callee_info.PropertyName));

                IValueContainer args = root.FindNode(NameArgs);
                // An args node means a collection change: the property's current value is fetched
                // and its Add or Remove method is called once for each item. Remove is chosen only
                // when NewValue equals "Remove", so any other action, such as "Replace", becomes
                // Add. OnCollectionChanged splits a Replace into a Remove of the old items
                // followed by an Add of the new ones.
                if (null != args)
                {
                    AddKnownTypes(
                        from KnownTypeAttribute ktt in obj.GetType().GetCustomAttributes(typeof(KnownTypeAttribute), false)
                        select ktt.Type);

                    MethodArgsProtocol method_args = (MethodArgsProtocol)Serializer.Deserialize(args, typeof(MethodArgsProtocol));
                    object[] margs = method_args.Args.ToArray();
                    var res = property.GetValue(obj);
                    // The method is looked up on the runtime type of the property's value, so a
                    // null value throws here and the exception is logged.
                    var mInfo = res.GetType().GetMethod(NotifyCollectionChangedAction.Remove.ToString().Equals(callee_info.NewValue) ? "Remove" : "Add");
                    foreach (var item in margs) mInfo.Invoke(res, new object[] { item });
                }
                else
                {
                    // The deserialized value must be assignable to the property's type; otherwise
                    // SetValue throws and the catch block logs it.
                    property.SetValue(obj, callee_info.NewValue);

                }
            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Set Property", e);
            }
        }
        /// <summary>
        /// Polymorphoc description
        /// </summary>
        public void ProcessEvent(IValueContainer root, Func<string, object> locator)
        {
            // A callee node takes precedence over a property node; with neither, nothing happens,
            // and the result of DoCall is discarded.
            if (null != root.FindNode(NameCalle)) DoCall(root, locator);
            else if (null != root.FindNode(NameProperty)) DoSetProperty(root, locator);
        }

        #region Subscription
        public void Subscribe(string evt, string receiver, string sender, string host)
        {
            eventReceiver.Subscribe(evt, receiver, sender, host);

        }
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IEvent evt = createEvent(eventReceiver.EventEndPointName, NameNotify);

            // Extended args already carry the instance id and new value. Otherwise sender must
            // implement IUnique, and the value is read from sender's property by reflection; a
            // non-IUnique sender throws back to whoever raised the event.
            var ea = e as PropertyChangedExtendedEventArgs;
            string property_owner;
            object property_new_value;
            if (null != ea)
            {
                property_owner = ea.InstanceID;
                property_new_value = ea.NewValue;
            }
            else
            {
                IUnique s = sender as IUnique;
                if (null == s) throw new FentetorException("Cast sender to IUnique was unsuccesfull");
                property_owner = s.UID;
                property_new_value = sender.GetType().GetProperty(e.PropertyName).GetValue(sender);
            }

            CreateChangeProperty(evt, property_owner, e.PropertyName, property_new_value);
            D23Environment.EventManagerImpl.FireEvent(evt);
        }
        public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var ea = e as NotifyCollectionChangedExtendedEventArgs;
            // Only extended args are forwarded; plain collection-change args are ignored.
            if (null == ea) return;

            IEvent evt = createEvent(eventReceiver.EventEndPointName, NameNotify);
            if (null != e.OldItems)
            {
                CreateChangeCollection(evt, ea.InstanceID, ea.PropertyName, NotifyCollectionChangedAction.Remove, e.OldItems);
            }
            if (null != e.NewItems)
            {
                // When both lists are present, the Remove event is fired first and a fresh event
                // is built, so each event holds one property node and one args node.
                if (null != e.OldItems)
                {
                    D23Environment.EventManagerImpl.FireEvent(evt);
                    evt = createEvent(eventReceiver.EventEndPointName, NameNotify);
                }
                CreateChangeCollection(evt, ea.InstanceID, ea.PropertyName, ea.Action, e.NewItems);
            }
            // With neither list, as for Reset, an event with no property node is still fired, and
            // ProcessEvent on the receiving side does nothing with it.
            D23Environment.EventManagerImpl.FireEvent(evt);
        }
        public virtual bool SetProperty<T>(ref T field, T new_value, string instance_id, [CallerMemberName] string property_name = null)
        {
            // An equal value returns false and sends no event; the property name defaults to the
            // calling member's name.
            if (EqualityComparer<T>.Default.Equals(field, new_value)) return false;
            field = new_value;
            OnPropertyChanged(this, new PropertyChangedExtendedEventArgs(property_name, instance_id, new_value));
            return true;
        }

        /// <summary>
        /// Copies the standard args into the extended type, keeping the item lists and indexes each
        /// action uses.
        /// </summary>
        public NotifyCollectionChangedExtendedEventArgs TranslateToCollectionChangedExtended(NotifyCollectionChangedEventArgs e, string instance_id, string property_name)
        {
            NotifyCollectionChangedExtendedEventArgs new_event = null;
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (null != e.OldItems) new_event = new NotifyCollectionChangedExtendedEventArgs(e.Action, e.OldItems, e.OldStartingIndex, instance_id, property_name);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (null != e.NewItems) new_event = new NotifyCollectionChangedExtendedEventArgs(e.Action, e.NewItems, e.NewStartingIndex, instance_id, property_name);
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                if (null != e.OldItems && null != e.NewItems) new_event = new NotifyCollectionChangedExtendedEventArgs(e.Action, e.OldItems, e.NewItems, e.NewStartingIndex, instance_id, property_name);
            }
            else if (e.Action == NotifyCollectionChangedAction.Move)
            {
                // The new index comes before the old index, matching the base Move constructor.
                if (null != e.NewItems) new_event = new NotifyCollectionChangedExtendedEventArgs(e.Action, e.NewItems, e.NewStartingIndex, e.OldStartingIndex, instance_id, property_name);
            }
            // Reset, or any action whose lists are missing, falls back to the action-only
            // constructor, whose base accepts only Reset.
            if (null == new_event) new_event = new NotifyCollectionChangedExtendedEventArgs(e.Action, instance_id, property_name);
            return new_event;
        }

        #endregion
        /// <summary>
        /// Disconnects only a receiver that already exists; this never creates one, and Shutdown
        /// below does the same.
        /// </summary>
        public void Disconnect()
        {
            if (null != _eventReceiver) _eventReceiver.Disconnect();
        }
        public void Shutdown()
        {
            if (null != _eventReceiver) _eventReceiver.Disconnect();
        }
    }
}
