/*
 * Changes the elements of an extension data list through commands in the current transaction,
 * addressing each element either directly or by its zero-based position. Adding an element that is
 * already contained does nothing, and so does removing one that is not. Primitive values given as
 * IConvertible are wrapped in a new ExtensionPrimitive first.
 */
using System;
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.SimulatorExtensionServices
{
	/// <summary>
	/// Provides services in the behalf of a <see cref="ExtensionDataList" />.
	/// </summary>
	internal class ExtensionDataListServices : ServicesBase, IExtensionDataListServices
	{
		#region Properties

		/// <summary>
		/// Gets the serviced <see cref="ExtensionDataList" />.
		/// </summary>
		private ExtensionDataList ExtensionDataList => (ExtensionDataList)ServicedObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtensionDataListServices" /> class.
		/// </summary>
		/// <param name="simulationObject">The simulation object.</param>
		/// <param name="currentTransaction">The current transaction.</param>
		internal ExtensionDataListServices(IExtensionDataList simulationObject, Transaction currentTransaction) : base(simulationObject, currentTransaction)
		{
			ServiceProvider.CheckNull(simulationObject);
			// A list without a parent is rejected at construction, as is a null list.
			ServiceProvider.CheckNull(simulationObject.Parent);
		}

		#endregion

		#region IExtensionDataListServices

		/// <inheritdoc />
		public void AddExtensionProperty(IConvertible value) => AddExtensionProperty(new ExtensionPrimitive() { Value = value });

		/// <inheritdoc />
		public void UpdatePrimitiveValue(int elementId, IConvertible newValue)
		{
			// elementId is a position. ElementAtOrDefault gives null when it is out of range, for
			// example 3 or -1 in a three-element list, and the as cast gives null for a
			// non-primitive, so either case fails CheckNull.
			var element = ExtensionDataList.Values.ElementAtOrDefault(elementId) as IExtensionPrimitive;
			ServiceProvider.CheckNull(element);

			var command = new ChangePrimitiveExtensionPropertyCommand(ExtensionDataList, element, newValue);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void AddExtensionProperty(IExtensionElement value)
		{
			// An element that Contains already finds is not added again, so the list gets no
			// duplicates through this method.
			if (ExtensionDataList.Values.Contains(value))
				return;

			var command = new AddExtensionPropertyCommand(ExtensionDataList, value);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void RemoveExtensionProperty(IExtensionElement value)
		{
			if (!ExtensionDataList.Values.Contains(value))
				return;

			var command = new RemoveExtensionPropertyCommand(ExtensionDataList, value);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void RemoveExtensionProperty(int elementId)
		{
			// Unlike UpdatePrimitiveValue, an out-of-range position is ignored here; an element
			// that is found is removed through the element overload, which checks Contains again.
			var element = ExtensionDataList.Values.ElementAtOrDefault(elementId);
			if (element != null)
				RemoveExtensionProperty(element);
		}
		#endregion
	}
}
