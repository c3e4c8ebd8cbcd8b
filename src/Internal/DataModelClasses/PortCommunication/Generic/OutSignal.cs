/*
 * Typed output signal that only adds the mapping from its generic element type to SignalDataType.
 * Unlike InSignal<T>, it declares no initial values and no Initialize override.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic
{
    internal class OutSignal<TSignalDataType> : OutSignal, IOutSignal<TSignalDataType> 
        where TSignalDataType : struct, IConvertible
    {
        /// <summary>
        /// Uses the same exact-type mapping as the input side; for example, OutSignal&lt;float&gt;
        /// reports Single and OutSignal&lt;long&gt; reports Int64. Any other struct IConvertible
        /// type, such as decimal, throws when DataType is read.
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
    }
}
