/*
 * A base virtual line holding a MatrixId, Name, Cue flag and in/out suffixes, with change
 * notification from ObservableObject. It loads from a configuration node and saves into a new
 * "Line" child. Suffixes equal to the ".In" and ".Out" defaults are left out when saving and come
 * back from those defaults on load. SetValues copies only Name, MatrixId and Cue, and Clone is a
 * memberwise copy that subclasses override.
 */
using System;
using Solrovan.Practices.Prism.Extender;
using Solrovan;
using D3API.Common.ValueContainer;


namespace MatrixConfigurator.Model
{
    public class VirtualLine : ObservableObject, Model.IVirtualLine, Model.ISetValues<IVirtualLine>, IValueContainerHelper, ICloneable
    {
        #region Constructor and destructor
        /// <summary>
        /// The default suffixes are set only here; the container constructor leaves them null when
        /// it is given null.
        /// </summary>
        public VirtualLine()
        {
            SuffixIn = _suffixInVirtualLine;
            SuffixOut = _suffixOutVirtualLine;
        }

        public VirtualLine(IValueContainer cont)
        {
            if(cont != null)
                Load(cont);
        }

        #endregion
        #region .IValueContainerHelper
        /// <summary>
        /// Missing keys fall back to empty strings, false and the default suffixes. An empty
        /// MatrixId is reported through AssertAndLog.
        /// </summary>
        public virtual void Load(IValueContainer currentNode)
        {
            Name = VCLoader.Load(currentNode, ConstantLibrary.NameProperty, string.Empty);
            MatrixId = VCLoader.Load(currentNode, ConstantLibrary.MatrixIdProperty, string.Empty);
            Cue = VCLoader.Load(currentNode, ConstantLibrary.CueProperty, false);
            if (string.IsNullOrEmpty(MatrixId))
                FentetorException.AssertAndLog("Empty Id!!!!");
            SuffixIn = VCLoader.Load(currentNode, ConstantLibrary.SuffixInProperty, _suffixInVirtualLine);
            SuffixOut = VCLoader.Load(currentNode, ConstantLibrary.SuffixOutProperty, _suffixOutVirtualLine);
        }
        /// <summary>
        /// parentNode is reassigned to the new "Line" child, so every value below lands in the
        /// child and not in the caller's node.
        /// </summary>
        public virtual void Save(IValueContainer parentNode)
        {
            parentNode = parentNode.CreateNode("Line", string.Empty); 
            parentNode.SetValue(ConstantLibrary.MatrixIdProperty, MatrixId);
            parentNode.SetValue(ConstantLibrary.NameProperty, Name);
            parentNode.SetValue(ConstantLibrary.CueProperty, Cue);
            if(SuffixIn != _suffixInVirtualLine)
                parentNode.SetValue(ConstantLibrary.SuffixInProperty, SuffixIn);
            if(SuffixOut != _suffixOutVirtualLine)
                parentNode.SetValue(ConstantLibrary.SuffixOutProperty, SuffixOut);

        }
        #endregion
        #region .IName
        private string _matrixId;
        public string MatrixId
        {
            get { return _matrixId; }
            set
            {
                SetProperty(ref _matrixId, value, ConstantLibrary.MatrixIdProperty);
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value, ConstantLibrary.NameProperty);
            }
        }

        private bool _cue;
        public bool Cue
        {
            get { return _cue; }
            set
            {
                SetProperty(ref _cue, value, ConstantLibrary.CueProperty);
            }
        }
        #endregion

        private const string _suffixInVirtualLine = ".In";
        /// <summary>
        /// The setters are protected, so only constructors, Load and subclasses change the
        /// suffixes; SetValues leaves them as they are.
        /// </summary>
        public string SuffixIn { get; protected set; }

        private const string _suffixOutVirtualLine = ".Out";
        public string SuffixOut { get; protected set; }
        #region .ICloneable
        /// <summary>
        /// This is a shallow copy, so reference fields are shared with the original.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
        #endregion

        #region .ISetValues
        public virtual void SetValues(IVirtualLine values)
        {
            Name = values.Name;
            MatrixId = values.MatrixId;
            Cue = values.Cue;
        }
        #endregion
    }
}
