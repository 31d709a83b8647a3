/*
 * Chooses and creates editors for settings objects. An EditorAttribute on the data type picks the
 * editor: none means the default TunableGrid, exactly one means the named type if it implements
 * this ITunable, and more than one asserts and gives null. A TuneSettingsAttribute on a tunable
 * type names its data type, which then goes through the same rule. TunableGrid is a PropertyGrid
 * whose TunableSettings is its selected object; a "Sort" Requirement can switch off sorting, and
 * the grid disposes that object when it is disposed itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Solrovan;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using D3API.Tunable;

namespace D3API.Common.Tunable
{
    public class TunableGrid: System.Windows.Forms.PropertyGrid, ITunable
    {
        public object TunableSettings
        {
            get
            {
                return this.SelectedObject;
            }
            set
            {
                if (value != null)
                {
                    // Requirement attributes are matched by exact type, so subclasses of
                    // Requirement are ignored.
                    IEnumerable<Requirement> requirements = value.GetType().GetCustomAttributes(true).Where<object>(x => x.GetType() == typeof(Requirement)).Cast<Requirement>();
                    Requirement sortRequirement = requirements.FirstOrDefault<Requirement>(x => x.Name == "Sort");
                    if (sortRequirement != null)
                    {
                        // Only "No" or "NoSort" turns sorting off. Any other value leaves the
                        // current PropertySort unchanged, including a NoSort set by an earlier
                        // object.
                        if (sortRequirement.Value.ToString() == "No" || sortRequirement.Value.ToString() == "NoSort")
                            this.PropertySort = PropertySort.NoSort;
                    }
                }
                this.SelectedObject = value;

            }
        }
         protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // The grid owns the shown object: disposing the grid disposes it, so that object
                // should not be used afterwards.
                if(this.SelectedObject is IDisposable)
                {
                    ((IDisposable)this.SelectedObject).Dispose();
                }
                this.SelectedObject = null;
            }
            base.Dispose(disposing);
        }
    }

    internal class EditHelper<T>
    {
        private T RealObject;

        public EditHelper(object obj)
        {
            // The cast happens here, so an object that is not a T throws at construction time.
            RealObject = (T)obj;
        }

        [Category("Appearance")]
        [Description("General attribute")]
        public T Editable
        {
            get { return RealObject; }
            set { RealObject = value; }
        }
    }

    public static class TunableHelpers
    {       
        public static Control CreateEditorControl(object settingsObj)
        {
            object result = CreateEditorForDataObject(settingsObj);
            // Returns null when no editor type applies or the editor is not a Control. Only the
            // editor's type depends on settingsObj; the object itself is not handed to the editor
            // here.
            return result as Control;            
        }

        public static Type GetEditorTypeForData(Type data_type)
        {
            if (data_type == null)
            {
                return null;
            }

            object[] attributes = data_type.GetCustomAttributes(typeof(EditorAttribute), true);

            if (attributes.Length == 1)
            {
                // The editor type name must resolve, because t is dereferenced on the next line.
                Type t = Type.GetType(((EditorAttribute)attributes[0]).EditorTypeName);

                Type iUnisexSettings = t.GetInterface("ITunable");

                // The lookup uses the simple name, so a different interface also called ITunable
                // is found but rejected by this comparison.
                if (iUnisexSettings == null || iUnisexSettings != typeof(ITunable))
                {
                    return null;
                }
                return t;

            }
            else if (attributes.Length == 0)
            {
                return typeof(TunableGrid);
            }
            else
            {
                FentetorException.AssertAndLog("More than one EditorAttribute!", null);
                return null;
            }
        }

        public static Type GetDataTypeTypeForTunable(Type tunable_type)
        {
            object[] attributes = tunable_type.GetCustomAttributes(typeof(D3API.Tunable.TuneSettingsAttribute), true);
            // Needs exactly one TuneSettingsAttribute; otherwise null, which GetEditorTypeForData
            // in turn maps to null.
            if (attributes.Length == 1)            
                return ((D3API.Tunable.TuneSettingsAttribute)attributes[0]).TuneSettingsType;
            else
                return null;
        }

        public static Type GetEditorTypeForTunable(Type tunable_type)
        {
            return GetEditorTypeForData(GetDataTypeTypeForTunable(tunable_type));
        }

        public static ITunable CreateEditorForData(Type data_type)
        {
            Type editor_type = GetEditorTypeForData(data_type);
            if (editor_type == null)
                return null;

            // The editor type needs a public parameterless constructor.
            return Activator.CreateInstance(editor_type) as ITunable;
        }

        public static ITunable CreateEditorForDataObject(Object data_obj)
        {
            if (data_obj == null)
            {
                return null;
            }

            Type editor_type = GetEditorTypeForData(data_obj.GetType());
            if (editor_type == null)
                return null;

            return Activator.CreateInstance(editor_type) as ITunable;
        }
    }
}
