/*
 * Typed input signal whose generic argument fixes the element type and the reported
 * SignalDataType. The constructor runs Initialize, so a new signal starts with one element and a
 * one-entry initial-value array of default values.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic
{
    internal class InSignal<TSignalDataType> : InSignal, IInSignal<TSignalDataType> 
        where TSignalDataType : struct, IConvertible
    {
        /// <summary>
        /// Maps the generic argument to the enum by exact type match; for example,
        /// InSignal&lt;ushort&gt; reports UInt16. Types that the constraint allows but that are not
        /// listed, such as decimal or char, throw ArgumentOutOfRangeException when this is read.
        /// </summary>
        public override SignalDataType DataType
        {
            get
            {
                if (typeof(TSignalDataType) == typeof(bool)) return SignalDataType.Boolean;
                if (typeof(TSignalDataType) == typeof(byte)) return SignalDataType.UInt8;
                if (typeof(TSignalDataType) == typeof(sbyte)) return SignalDataType.Int8;
                if (typeof(TSignalDataType) == typeof(ushort)) return SignalDataType.UInt16;
                if (typeof(TSignalDataType) == typeof(short)) return SignalDataType.Int16;
                if (typeof(TSignalDataType) == typeof(uint)) return SignalDataType.UInt32;
                if (typeof(TSignalDataType) == typeof(int)) return SignalDataType.Int32;
                if (typeof(TSignalDataType) == typeof(ulong)) return SignalDataType.UInt64;
                if (typeof(TSignalDataType) == typeof(long)) return SignalDataType.Int64;
                if (typeof(TSignalDataType) == typeof(float)) return SignalDataType.Single;
                if (typeof(TSignalDataType) == typeof(double)) return SignalDataType.Double;
                throw new ArgumentOutOfRangeException("DataType");
            }
        }

        internal override void Initialize()
        {
            base.Initialize();

            this.NumberOfElements = 1;
            this.InitialValues = new TSignalDataType[1];
        }

        public virtual TSignalDataType[] InitialValues { get; set; }

        public InSignal()
        {
            // Initialize immediately overwrites this empty array with a length-1 array. Because
            // Initialize is virtual, a subclass override runs here before that subclass's own
            // constructor body.
            this.InitialValues = new TSignalDataType[0];
            this.Initialize();
        }
    }
}
