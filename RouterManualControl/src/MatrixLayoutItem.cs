/*
 * Describes one layout entry holding an active flag and a list of VisibleMatrixPin records, stored
 * through IValueContainer trees. Save writes the Id as LocationPath, then lets the base class
 * write its data and adds an Active value and a VisiblePins node with one pin child per pin. Load
 * accepts either a container with a Data child, read fully, or one without it, read only by the
 * base class. Clone goes through the copy constructor, which clones each pin.
 */
using System;
using System.Collections.Generic;
using Solrovan;
using D3API.Common.ValueContainer;
using MatrixTypes;

namespace RouterManualControl
{
    #region MatrixLayoutItem
    /// <summary>
    /// Описывает одну точку размещения видимых контролов
    /// </summary>
    public class MatrixLayoutItem : CustomValue, IMatrixLayoutItem, ICommonValueLocationPath
    {
        private bool active = false;
        private List<VisibleMatrixPin> visiblePins = new List<VisibleMatrixPin>();

        /// <summary>
        /// Child node name shared by Load and Save; both must use the same value.
        /// </summary>
        private string visiblePinsNodeName = "VisiblePins";

        /// <summary>
        /// Описывает одну точку размещения видимых контролов
        /// </summary>
        public MatrixLayoutItem()
        {
        }

        /// <summary>
        /// Copies the scalar properties and a Clone of every pin from another layout item.
        /// </summary>
        public MatrixLayoutItem(IMatrixLayoutItem item)
        {
            Id = item.Id;
            UserName = item.UserName;
            State = item.State;
            Active = item.Active;
            foreach (VisibleMatrixPin pin in item.VisiblePins)
            {
                visiblePins.Add((VisibleMatrixPin)pin.Clone());
            }
        }

        #region ICommonValueLocationPath Members

        public string LocationId
        {
            get
            {
                return CustomValueTypeName.MatrixLayout;
            }
        }

        public string LocationPath
        {
            get
            {
                // Example: an Id of 7 gives CustomValueTypeName.MatrixLayout followed by a
                // backslash and 7.
                return string.Format("{0}\\{1}", CustomValueTypeName.MatrixLayout, Id);
            }
        }

        #endregion

        /// <summary>
        /// Видимые контроли маршрутизации
        /// </summary>
        public List<VisibleMatrixPin> VisiblePins
        {
            get
            {
                return visiblePins;
            }
            set
            {
                // The setter stores the given list itself, so later changes through either
                // reference show in both.
                visiblePins = value;
            }
        }
        /// <summary>
        /// Признак активности точки расположения видимых контролов
        /// </summary>
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }

        #region CustomValue Members

        /// <summary>
        /// Загружает данные
        /// </summary>
        public override void Load(IValueContainer container)
        {
            IValueContainer cont = container.FindNode("Data");

            if (cont == null)
            {
                // Without a Data node only base fields are read; for a deleted item the stored Id
                // still carries the prefix Save wrote, so it is stripped back to the bare Id,
                // turning the type name, a backslash and 7 into 7.
                base.Load(container);
                if (deleted == true)
                {
                    id = id.Replace(string.Format("{0}\\", LocationId), "");
                }
                return;
            }

            base.Load(cont);

            // Active defaults to false when the value is missing.
            active = VCLoader.Load(cont, "Active", false);

            IValueContainer panelsNode = cont.FindNode(visiblePinsNodeName);

            if (panelsNode == null)
            {
                return;
            }

            // Only children named pin are read; each pin is appended to the current list.
            foreach (IValueContainer cont2 in panelsNode)
            {
                if (cont2.ContainerName != "pin")
                {
                    continue;
                }

                VisibleMatrixPin pin = new VisibleMatrixPin();

                pin.Id = VCLoader.Load(cont2, "Id", "");
                // Save stores InputType and Visible as integers; InputType is cast back to the
                // enum, and missing values fall back to 0 and false.
                pin.InputType = (InputType)VCLoader.Load(cont2, "InputType", 0);
                pin.Visible = VCLoader.Load(cont2, "Visible", false);

                visiblePins.Add(pin);
            }
        }

        /// <summary>
        /// Сохранить данные
        /// </summary>
        public override IValueContainer Save(IValueContainer cont)
        {
            // Id is set to LocationPath before base.Save runs, so the saved Id carries the type
            // prefix that Load strips for deleted items.
            cont.SetValue("Id", LocationPath);

            IValueContainer node1 = base.Save(cont);
            node1.SetValue("Active", active);

            IValueContainer node2 = node1.CreateNode(visiblePinsNodeName, "");

            foreach (VisibleMatrixPin pin in visiblePins)
            {
                IValueContainer node = node2.CreateNode("pin", "");
                node.SetValue("Id", pin.Id);
                node.SetValue("InputType", Convert.ToInt32(pin.InputType));
                node.SetValue("Visible", Convert.ToInt32(pin.Visible));
            }

            return node1;
        }

        #endregion

        #region IMatrixLayoutItem Members


        public object Clone()
        {
            return new MatrixLayoutItem(this);
        }

        #endregion
    }
    #endregion
}
