/*
 * Holds one meter's four level readings, the matrix pin it belongs to and the owner that
 * subscribed to it. Id and UserName are read from and written to the wrapped MatrixPin. Readings
 * arrive through Load, the setters or UpdateValues. The IMeterItem overload of UpdateValues also
 * records whether the incoming readings differ from the current ones, using the == operator below.
 */
using System;
using D3API.Common.ValueContainer;
using MatrixTypes;

namespace RouterManualControl
{
    public class MeterItem : IMeterItem, ICustomItem, IDefaultItemLoadEvent, IOwner, ICloneable
    {
        private MatrixPin matrixPin;

        private DateTime? lastTimeUpdated = null;
        /// <summary>
        /// Readings start at -100 until a value is loaded or updated.
        /// </summary>
        private float p0 = -100;
        private float p1 = -100;
        private float r0 = -100;
        private float r1 = -100;

        private string ownerId = string.Empty;

        /// <summary>
        /// Starts true, so a new item counts as changed; only UpdateValues(IMeterItem) recomputes
        /// it.
        /// </summary>
        private bool dataChanged = true;

        public MeterItem()
        {
            matrixPin = new MatrixPin();

        }

        public MeterItem(MatrixPin pin)
        {
            this.matrixPin = pin;
        }

        public string Id
        {
            get { return matrixPin.Id; }
            set { matrixPin.Id = value; }
        }

        public string UserName
        {
            get { return matrixPin.UserName; }
            set { matrixPin.UserName = value; }
        }

        public string OwnerId
        {
            get { return ownerId; }
            set { ownerId = value; }
        }

        public MatrixPin Pin
        {
            get { return matrixPin; }
            set { this.matrixPin = value; }
        }

        public bool Changed
        {
            get { return dataChanged; }
        }

        public float P0
        {
            get { return p0; }
            set { this.p0 = value; }
        }

        public float P1
        {
            get { return p1; }
            set { this.p1 = value; }
        }

        public float R0
        {
            get { return r0; }
            set { this.r0 = value; }
        }

        public float R1
        {
            get { return r1; }
            set { this.r1 = value; }
        }

        public void UpdateValues(float p0, float p1, float r0, float r1)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.r0 = r0;
            this.r1 = r1;

            // This overload leaves dataChanged as it is.
            lastTimeUpdated = DateTime.Now;
        }

        public void UpdateValues(IMeterItem upItem)
        {
            // Compared before the copy so the flag shows whether the incoming readings differ; the
            // cast throws InvalidCastException if upItem is an IMeterItem of another class. If P0
            // goes from -20 to -18, the items differ and Changed becomes true.
            dataChanged = this != (MeterItem)upItem;

            UpdateValues(upItem.P0, upItem.P1, upItem.R0, upItem.R1);
        }

        public static Boolean operator ==(MeterItem obj1, MeterItem obj2)
        {
            if (!ReferenceEquals(obj1, null) && !ReferenceEquals(obj2, null))
            {
                // Equality covers Id and the four readings only, so OwnerId and UserName are
                // ignored. A NaN reading never equals itself, so through this operator such an
                // item always compares unequal.
                return (obj1.Id == obj2.Id &&
                        obj1.P0 == obj2.P0 &&
                        obj1.P1 == obj2.P1 &&
                        obj1.R0 == obj2.R0 &&
                        obj1.R1 == obj2.R1);
            }

            // Two nulls are equal; one null and one item are not.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            return false;
        }

        public static Boolean operator !=(MeterItem obj1, MeterItem obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            
            return (obj != null && this.GetType() == obj.GetType() && this == (MeterItem)obj);
        }
   
	    public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The pin is copied through its own Clone, and OwnerId is set through IOwner.
            // dataChanged and lastTimeUpdated are not carried over, so the clone reports Changed
            // as true.
            IMeterItem clone =
                new MeterItem((MatrixPin)this.matrixPin.Clone())
                    {
                        P0 = this.p0,
                        P1 = this.p1,
                        R0 = this.r0,
                        R1 = this.r1,
                    };

            ((IOwner)clone).OwnerId = this.ownerId;

            return clone;
        }

        public void Load(Solrovan.IValueContainer cont)
        {

            // The container's name becomes the pin Id, and the readings come from the keys p0, p1,
            // r0 and r1.
            this.Id = cont.ContainerName;
            this.P0 = (float)VCLoader.Load(cont, "p0", 0.0);
            this.P1 = (float)VCLoader.Load(cont, "p1", 0.0);
            this.R0 = (float)VCLoader.Load(cont, "r0", 0.0);
            this.R1 = (float)VCLoader.Load(cont, "r1", 0.0);
        }
    }
}
