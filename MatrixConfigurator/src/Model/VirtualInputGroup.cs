/*
 * Models a virtual line that unites several matrix input pins in one group. A group loads its
 * scalar fields from a configuration node and keeps that node; InitializeInnerInputs later
 * resolves the stored "UnitedInputs" entries against the shared InputMatrixPin list and then drops
 * the node. Each united input is a clone of the root of the chosen pin's Parent chain, tagged with
 * this group through IVirtualLine and kept to one per DeviceId. Save writes a "Group" node with
 * one "Source" child per input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using D3API.Common.ValueContainer;
using Solrovan;

namespace MatrixConfigurator.Model
{
    public class VirtualInputGroup : VirtualLine
    {
        #region constats
        private const string _suffixOutInVirtualInputGroup = ".Group";
        private const string _unitedInputsProperty = "UnitedInputs";
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// This constructor gives a new group no input suffix and the ".Group" output suffix. It
        /// keeps no container, which InitializeInnerInputs needs.
        /// </summary>
        public VirtualInputGroup(IList<MatrixPin> inputMatrixPins)
        {
            SuffixIn = string.Empty;
            SuffixOut = _suffixOutInVirtualInputGroup;

            InputMatrixPin = inputMatrixPins;
        }

        /// <summary>
        /// With a null container nothing is loaded, so Name, MatrixId and both suffixes stay null.
        /// </summary>
        public VirtualInputGroup(IValueContainer cont, IList<MatrixPin> inputMatrixPins)
        {
            _valueContainer = cont;
            InputMatrixPin = inputMatrixPins;
            if (cont != null)
                Load(cont);
        }

        /// <summary>
        /// Unlike the base Load, this does not read Cue. SuffixIn defaults to empty and SuffixOut
        /// to ".Group" when they are absent, and an empty MatrixId is reported through
        /// AssertAndLog.
        /// </summary>
        public override void Load(IValueContainer currentNode)
        {
            Name = VCLoader.Load(currentNode, ConstantLibrary.NameProperty, string.Empty);
            MatrixId = VCLoader.Load(currentNode, ConstantLibrary.MatrixIdProperty, string.Empty);
            if (string.IsNullOrEmpty(MatrixId))
                FentetorException.AssertAndLog("Empty Id!!!!");
            SuffixIn = VCLoader.Load(currentNode, ConstantLibrary.SuffixInProperty, string.Empty);
            SuffixOut = VCLoader.Load(currentNode, ConstantLibrary.SuffixOutProperty, _suffixOutInVirtualInputGroup);
        }

        /// <summary>
        /// Call this only once, after the container constructor: it reads the kept container and
        /// then sets it to null. Entries without a MatrixId are skipped, and an id that matches no
        /// pin gives null, which AddMartixPin ignores. Two pins sharing one MatrixId make
        /// SingleOrDefault throw.
        /// </summary>
        public void InitializeInnerInputs()
        {
            var innerInputVC = _valueContainer.FindNode(_unitedInputsProperty);
            if (innerInputVC != null)
            {
                foreach (IValueContainer cont in innerInputVC)
                {
                    var matID = VCLoader.Load(cont, ConstantLibrary.MatrixIdProperty, string.Empty);
                    if (!string.IsNullOrEmpty(matID))
                    {
                        var matrixPin =
                            InputMatrixPin.Where(o => o.MatrixId == matID).SingleOrDefault();
                        AddMartixPin(matrixPin);
                    }
                }
            }
            innerInputVC = null;
            _valueContainer = null;
        }

        /// <summary>
        /// Suffixes are written only when they differ from this class's defaults (empty and
        /// ".Group"), so Load can restore them. Cue is not written, and the "UnitedInputs" node is
        /// left out when there are no inputs.
        /// </summary>
        public override void Save(IValueContainer parentNode)
        {
            parentNode = parentNode.CreateNode("Group", string.Empty);
            parentNode.SetValue(ConstantLibrary.NameProperty, Name);
            parentNode.SetValue(ConstantLibrary.MatrixIdProperty, MatrixId);
            if (SuffixIn != string.Empty)
                parentNode.SetValue(ConstantLibrary.SuffixInProperty, SuffixIn);
            if (SuffixOut != _suffixOutInVirtualInputGroup)
                parentNode.SetValue(ConstantLibrary.SuffixOutProperty, SuffixOut);
            if (Inputs.Any())
            {
                var inputsContainer = parentNode.CreateNode(_unitedInputsProperty, string.Empty);
                foreach (var matrixPin in Inputs)
                {
                    var cont = inputsContainer.CreateNode("Source", string.Empty);
                    cont.SetValue(ConstantLibrary.MatrixIdProperty, matrixPin.MatrixId);
                }
            }
        }

        #endregion
        #region .Properties

        /// <summary>
        /// This is the shared list of candidate input pins. InitializeInnerInputs looks ids up in
        /// it, and Clone copies the same list reference.
        /// </summary>
        public readonly IList<MatrixPin> InputMatrixPin;

        private IValueContainer _valueContainer;
        private ObservableCollection<MatrixPin> _inputs;
        /// <summary>
        /// The collection is created lazily, so reads never return null. Replacing it raises a
        /// change under "Inputs".
        /// </summary>
        public ObservableCollection<MatrixPin> Inputs
        {
            get
            {
                if (_inputs == null) _inputs = new ObservableCollection<MatrixPin>();
                return _inputs;
            }
            set
            {
                _inputs = value;
                RaisePropertyChanged(ConstantLibrary.InputsProperty);
            }
        }

        #region Methods

        /// <summary>
        /// Duplicates are judged by DeviceId, not MatrixId, so a second pin from a device already
        /// present is ignored. The pin added is a clone of the top of the Parent chain: for pin C
        /// whose Parent is B, with B's Parent A, A is cloned and marked with this group.
        /// </summary>
        public void AddMartixPin(MatrixPin matrixPin)
        {
            if (matrixPin == null)
                return;
            if (!Inputs.Where(o => o.DeviceId == matrixPin.DeviceId).Any())
            {
                var parent = matrixPin;
                while (parent.Parent != null)
                {
                    parent = parent.Parent;
                }
                var cloneElement = (MatrixPin)parent.Clone();
                cloneElement.IVirtualLine = this;
                Inputs.Add(cloneElement);
            }
        }

        /// <summary>
        /// This method does not touch Inputs itself. Removal is delegated to RemoveClonedItem on
        /// the pin's Parent, and a pin without a Parent is only reported through AssertAndLog.
        /// </summary>
        public void RemoveMatrixPin(MatrixPin matrixPin)
        {
            if (matrixPin.Parent == null)
                FentetorException.AssertAndLog(
                    "Parent reference from MatrixPin placed in VirtualInputGroup not be a null");
            else matrixPin.Parent.RemoveClonedItem(matrixPin);
        }
        #endregion
        #endregion
        #region .ISetValues
        /// <summary>
        /// Name, MatrixId and Cue come from the base, and inputs are replaced only when the source
        /// is also a group. The clearing loop ends only if RemoveClonedItem takes each pin out of
        /// Inputs. Re-adding clones the source's roots again under the DeviceId rule.
        /// </summary>
        public override void SetValues(IVirtualLine values)
        {
            base.SetValues(values);
            // update input of virtual group, if it is in the same type
            if (values is VirtualInputGroup)
            {
                var vitualGroup = (VirtualInputGroup)values;
                // copy all inputs
                while (Inputs.Count > 0)
                    RemoveMatrixPin(Inputs[0]);
                foreach (var matrixPin in vitualGroup.Inputs)
                    AddMartixPin(matrixPin);
            }

        }

        #endregion

        #region .ICloneable
        /// <summary>
        /// The memberwise copy shares InputMatrixPin and the kept container. Inputs is then swapped
        /// for a new collection of cloned pins whose IVirtualLine points at the copy, not at this
        /// group.
        /// </summary>
        public override object Clone()
        {
            var vl = (VirtualInputGroup) MemberwiseClone();
            vl.Inputs = new ObservableCollection<MatrixPin>();
            foreach (var input in Inputs)
            {
                var mp = (MatrixPin)input.Clone();
                mp.IVirtualLine = vl;
                vl.Inputs.Add(mp);
            }
            return vl;
        }
        #endregion

    }
    
}
