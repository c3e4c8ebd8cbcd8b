/*
 * Declares the undo and redo operations of a transaction manager: asking whether each stack is
 * empty, clearing it, undoing or redoing its last transaction, placing transactions and reading
 * their descriptions, with optional flags for hidden transactions.
 */
namespace torneTec.Veos.Components.ModelController.TransactionManagement
{
    /// <summary>
    /// Manages the undo and redo stacks of the transactions of an executable application.
    /// </summary>
    public interface ITransactionManager
    {
        /// <summary>
        /// The flag defaults to false, so callers that leave it out get the view without hidden
        /// transactions, as in the description getters below.
        /// </summary>
        bool IsUndoStackEmpty(bool includeHiddenTransactions = false);

        bool IsRedoStackEmpty(bool includeHiddenTransactions = false);

        void ClearUndoStack();

        void ClearRedoStack();

        void UndoLastTransaction(bool explicitlyUndoHiddenTransactions = false);

        void RedoLastTransaction(bool explicitlyUndoHiddenTransactions = false);

        void PlaceTransaction(ITransaction transaction);

        void SetStackMode(bool isActive);

        string[] GetUndoStackDescriptions(bool includeHiddenTransactions = false);

        string[] GetRedoStackDescriptions(bool includeHiddenTransactions = false);
    }
}
