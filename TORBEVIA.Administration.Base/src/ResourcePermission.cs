/*
 * Describes a permission as a right identifier, an optional context naming a resource instance or
 * resource type, and a default state. The predicates report which of the right and the context are
 * set. RightOnly, ResourceOnly and ResourceTypeOnly derive narrowed copies through the private
 * copy constructor, and each sets UID itself because that constructor does not copy it. The
 * effective permission is simply the default state.
 */
using System;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base
{
    public class ResourcePermission : IResourcePermission 
    {
        public IPermissionContext Context { get; set; }
        public string UID { get; set;  }
        public IPermissionGroup  Group { get; private set; }
        public string DisplayName { get; set; }
        public PermissionState DefaultState { get; set; }

        /// <summary>
        /// UID falls back to the display name when no separate id is given: ("Read", null) yields
        /// UID "Read", while ("Read", "r1") keeps UID "r1". The state defaults to Deny here but is
        /// Absent in the two-argument constructor.
        /// </summary>
        public ResourcePermission(string unique_name, string uniq_id = null, IPermissionContext resource = null, PermissionState default_state = PermissionState.Deny)
        {
            if (string.IsNullOrEmpty(uniq_id)) UID = unique_name;
            else UID = uniq_id;
            DisplayName = unique_name;
            DefaultState = default_state;
            Context = resource;
        }

        public ResourcePermission()
        { }


        public ResourcePermission(string unique_name, IPermissionContext resource)
        {
            UID = unique_name;
            DisplayName = unique_name;
            Context = resource;
            DefaultState = PermissionState.Absent;
        }

        /// <summary>
        /// Copies everything except UID, so every caller must assign UID in its object initializer.
        /// </summary>
        private ResourcePermission(IResourcePermission permission)
        {
            Group = permission.Group;
            DisplayName = permission.DisplayName;
            Context = permission.Context;
            DefaultState = permission.DefaultState;
        }

        public void SetResource(IPermissionContext context)
        {
            Context = context;
        }

        /// <summary>
        /// The context extension accepts null, so these predicates work with no context assigned; a
        /// context counts as empty when it is null or its ToString text is empty.
        /// </summary>
        public bool IsValid()
        {
            return UID != null || ! Context.IsNullOrEmpty();
        }
        public bool IsRightAndResource()
        {
            return (! String.IsNullOrEmpty(UID) && ! Context.IsNullOrEmpty());
        }
        public bool IsRightOnly()
        {
            return (! String.IsNullOrEmpty(UID) && Context.IsNullOrEmpty());
        }
        public bool IsResourceOnly()
        {
            return (String.IsNullOrEmpty(UID) && !Context.IsNullOrEmpty());
        }
        /// <summary>
        /// Decided by the context's interface, not by whether UID is set.
        /// </summary>
        public bool IsResourceTypeOnly()
        {
            return (IsContextType());
        }

        public bool IsResourceSet()
        {
            return (! Context.IsNullOrEmpty());
        }
        public bool IsRightSet()
        {
            return (! string.IsNullOrEmpty(UID));
        }

        public bool HasResourceId()
        {
            return IsContextInstance();
        }

        /// <summary>
        /// Keeps the right id and drops the context.
        /// </summary>
        public ResourcePermission RightOnly()
        {
            return new ResourcePermission(this)
            {
                Context = null,
                UID = UID
            };
        }
        public ResourcePermission ResourceOnly()
        {
            // Requires the interface and then the concrete PermissionContextResource; any other
            // context yields null. The copy keeps the context but takes its UID from the resource
            // instance.
            if (!IsContextInstance()) return null;
            if (Context == null) return null;
            var p_context = Context as PermissionContextResource;
            if (p_context == null) return null;
            return new ResourcePermission(this)
            {
                UID = p_context.Instance.UID
            };
        }
        public ResourcePermission ResourceTypeOnly()
        {
            // A type context that is not also an instance context keeps its context and display
            // name and takes the type's UID.
            if (!IsContextInstance())
            {
                var p_context_tmp = Context as PermissionContextResourceType;
                if (p_context_tmp != null)
                {
                    return new ResourcePermission(this)
                    {
                        UID = p_context_tmp.Type.UID
                    };
                }
            }
            // An instance context is lifted to its type: for an instance of type "Printer", the
            // copy gets UID and DisplayName "Printer" and a new type context for that type.
            // Contexts that match neither branch are logged and give null.
            var p_context = Context as PermissionContextResource;
            if (p_context == null)
            {
                TORBEVIA.Diagnostics.Debug.WriteLine(LogLevelEnum.Error, "Context as PermissionContextResource == null");
                return null;
            }

            return new ResourcePermission(this)
                {
                    DisplayName = p_context.Instance.ResourceType.UID,
                    UID = p_context.Instance.ResourceType.UID,
                    Context = new PermissionContextResourceType(p_context.Instance.ResourceType)
                };

        }

        public PermissionState GetPermission()
        {
            return DefaultState;
        }

        private bool IsContextType()
        {
            return (Context is IPermissionContextResourceType);
        }
        private bool IsContextInstance()
        {
            return Context is IPermissionContextResource;
        }


        public override string ToString()
        {
            // The format arguments are indexed out of order so that UID prints first.
            return string.Format("ID: {3},  DisplayName: {0}, State: {1} , Context{2}", DisplayName, DefaultState, Context, UID);
        }
    }
}
