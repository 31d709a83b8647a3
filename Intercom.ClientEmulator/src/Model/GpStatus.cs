/*
 * Exposes the low four bits of an integer status as separately bindable booleans. Writing Value
 * notifies all four bit properties. Writing a bit goes through Value, so the integer and every bit
 * notify as well.
 */
using Infrastructure.Prism;

namespace Intercom.ClientEmulator.Model
{
    public class GpStatus : NotificationObjectEx
    {
        private int _value;

        public int Value
        {
            get { return _value; }
            set
            {
                // The bit notifications run unconditionally after SetProperty, whatever its
                // outcome.
                SetProperty(ref _value, value);
                RaisePropertyChanged("Bit0");
                RaisePropertyChanged("Bit1");
                RaisePropertyChanged("Bit2");
                RaisePropertyChanged("Bit3");
            }
        }

        public bool Bit0
        {
            get { return GetBit(Value, 0); }
            set 
            { 
                SetBit(0, value);
                RaisePropertyChanged("Bit0");
            }
        }

        public bool Bit1
        {
            get { return GetBit(Value, 1); }
            set 
            { 
                SetBit(1, value);
                RaisePropertyChanged("Bit1");
            }
        }

        public bool Bit2
        {
            get { return GetBit(Value, 2); }
            set 
            { 
                SetBit(2, value);
                RaisePropertyChanged("Bit2");
            }
        }

        public bool Bit3
        {
            get { return GetBit(Value, 3); }
            set 
            { 
                SetBit(3, value);
                RaisePropertyChanged("Bit3");
            }
        }

        /// <summary>
        /// Assigns the field directly, so construction raises no notifications.
        /// </summary>
        public GpStatus(int val)
        {
            this._value = val;
        }

        private bool GetBit(int b, int bitNumber)
        {
            return (b & (1 << bitNumber)) != 0;
        }

        /// <summary>
        /// Example: with Value 5 (binary 0101), SetBit(1, true) gives 7 and SetBit(0, false) gives
        /// 4.
        /// </summary>
        private void SetBit(int bitNumber, bool val)
        {
            if (val)
                Value |= (1 << bitNumber);
            else
                Value &= ~(1 << bitNumber);
        }
    }
}
