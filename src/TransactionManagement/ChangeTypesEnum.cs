namespace torneTec.Veos.Components.ModelController.TransactionManagement
{
    /// <summary>
    /// The kind of change an executed transaction step made to a simulation object.
    /// </summary>
    public enum ChangeTypesEnum
    {
        Add,
        Remove,
        Change,
        Moved
    }
}
