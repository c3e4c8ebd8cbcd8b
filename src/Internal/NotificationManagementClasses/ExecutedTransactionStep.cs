namespace torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;

using NotificationManagement;
using TransactionManagement;
using torneTec.Veos.Libraries.DataModel;

/// <summary>
/// This class represents an executed <see cref="ChangeTypesEnum"/> within a transaction.
/// </summary>
internal class ExecutedTransactionStep : IExecutedTransactionStep
{
    /// <summary>
    /// Creates a new instance of <see cref="ExecutedTransactionStep"/>.
    /// </summary>
    /// <param name="affectedObject">Affected <see cref="ISimulationObject"/> of the transaction.</param>
    /// <param name="changeType">Change type for the <paramref name="affectedObject"/>.</param>
    /// <param name="currentParent">Current <see cref="ISimulationObject.Parent"/> of the affected <paramref name="currentParent"/> after transaction got executed.
    /// Example: if a transaction moved an <see cref="ISimulationObject"/> from one <see cref="ISimulationObject.Parent"/> to another, 
    /// <paramref name="currentParent"/> defines the destination <see cref="ISimulationObject.Parent"/>.</param>
    internal ExecutedTransactionStep(ISimulationObject affectedObject, ChangeTypesEnum changeType, ISimulationEntity currentParent)
    {
        // The move target is kept as AffectedParent, so a step from the second constructor holds
        // the origin parent in the same property.
        this.AffectedObject = affectedObject;
        this.ChangeType = changeType;
        this.AffectedParent = currentParent;
    }

    /// <summary>
    /// Creates a new instance of <see cref="ExecutedTransactionStep"/>.
    /// </summary>
    /// <param name="affectedObject">Affected <see cref="ISimulationObject"/> of the transaction.</param>
    /// <param name="affectedParent">Original <see cref="ISimulationObject.Parent"/> of the affected <paramref name="affectedObject"/>.
    /// Example: if a transaction moved an <see cref="ISimulationObject"/> from one <see cref="ISimulationObject.Parent"/> to another, 
    /// <paramref name="affectedParent"/> defines the origin <see cref="ISimulationObject.Parent"/>.</param>
    /// <param name="changeType">Change type for the <paramref name="affectedObject"/>.</param>
    internal ExecutedTransactionStep(ISimulationObject affectedObject, ISimulationEntity affectedParent, ChangeTypesEnum changeType)
        : this(affectedObject, changeType, affectedParent) { }

    /// <summary>
    /// Returns the change type for the <see cref="AffectedObject"/> which belongs to this transaction.
    /// </summary>
    public ChangeTypesEnum ChangeType { get; }

    /// <summary>
    /// Returns the affected <see cref="ISimulationObject"/> from the transaction.
    /// </summary>
    public ISimulationObject AffectedObject { get; }

    /// <summary>
    /// Returns the affected <see cref="ISimulationObject.Parent"/> from the transaction.
    /// Example: if a  transaction moved an <see cref="ISimulationObject"/> from one <see cref="ISimulationObject.Parent"/> to another, 
    /// this property defines the destination <see cref="ISimulationObject.Parent"/>.
    /// </summary>
    public ISimulationEntity AffectedParent { get; }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        // Equality compares only ChangeType and AffectedObject by reference; two steps for the
        // same object and change count as equal even when their parents differ.
        var step = obj as ExecutedTransactionStep;

        return step != null && this.ChangeType == step.ChangeType && this.AffectedObject == step.AffectedObject;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // The hash uses the same fields as Equals, so equal steps hash alike.
        var hashCode = (int)this.ChangeType;
        // Multiplying by the odd prime 397 before the XOR spreads the fields so swapped values
        // rarely collide; a null field contributes 0.
        hashCode = (hashCode * 397) ^ (this.AffectedObject?.GetHashCode() ?? 0);
        return hashCode;
    }
}
