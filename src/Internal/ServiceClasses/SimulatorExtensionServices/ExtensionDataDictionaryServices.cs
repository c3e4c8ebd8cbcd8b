/*
 * Changes the entries of an extension data dictionary by key, each through a command in the
 * current transaction. Every method silently ignores a blank key, and update and removal also
 * ignore a missing key. A primitive value given as IConvertible is wrapped in a new
 * ExtensionPrimitive before it is set.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.SimulatorExtensionServices
{
	/// <summary>
	/// Provides services in the behalf of a <see cref="ExtensionDataDictionary" />.
	/// </summary>
	internal class ExtensionDataDictionaryServices : ServicesBase, IExtensionDataDictionaryServices
	{
		#region Properties

		/// <summary>
		/// Gets the serviced <see cref="ExtensionDataDictionary" />.
		/// </summary>
		private ExtensionDataDictionary ExtensionDataDictionary => (ExtensionDataDictionary)ServicedObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtensionDataDictionaryServices" /> class.
		/// </summary>
		/// <param name="simulationObject">The simulation object.</param>
		/// <param name="currentTransaction">The current transaction.</param>
		internal ExtensionDataDictionaryServices(IExtensionDataDictionary simulationObject, Transaction currentTransaction) : base(simulationObject, currentTransaction)
		{
			// Rejects a dictionary without a parent as well as a null one.
			ServiceProvider.CheckNull(simulationObject);
			ServiceProvider.CheckNull(simulationObject.Parent);
		}

		#endregion

		#region IExtensionDataDictionaryServices

		/// <inheritdoc />
		public void SetExtensionProperty(string key, IConvertible value) => SetExtensionProperty(key, new ExtensionPrimitive { Value = value });

		/// <inheritdoc />
		public void UpdatePrimitiveValue(string key, IConvertible newValue)
		{
			// A whitespace-only or unknown key is a silent no-op. A stored non-primitive value is
			// different: it fails the null check below.
			if (string.IsNullOrWhiteSpace(key) || !ExtensionDataDictionary.Values.ContainsKey(key))
				return;

			// The as cast yields null when the stored element is not an IExtensionPrimitive, so
			// CheckNull rejects updating a nested element this way.
			var element = ExtensionDataDictionary.Values[key] as IExtensionPrimitive;
			ServiceProvider.CheckNull(element);

			var command = new ChangePrimitiveExtensionPropertyCommand(ExtensionDataDictionary, element, newValue);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void SetExtensionProperty(string key, IExtensionElement value)
		{
			// The static Equals handles null on either side. An equal value under the stored key
			// returns; otherwise the command runs, whether the key is new or already present.
			if (string.IsNullOrWhiteSpace(key) || (ExtensionDataDictionary.Values.ContainsKey(key) && Equals(ExtensionDataDictionary.Values[key], value)))
				return;

			var command = new SetExtensionPropertyCommand(ExtensionDataDictionary, key, value);
			command.Execute(CurrentTransaction);
		}

		/// <inheritdoc />
		public void RemoveExtensionProperty(string key)
		{
			if (string.IsNullOrWhiteSpace(key) || !ExtensionDataDictionary.Values.ContainsKey(key))
				return;

			var command = new RemoveExtensionPropertyCommand(ExtensionDataDictionary, key);
			command.Execute(CurrentTransaction);
		}

		#endregion
	}
}
