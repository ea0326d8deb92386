/// <summary>
/// Generic prev and next links for items kept in a doubly linked list.
/// </summary>
public interface IEZLinkedListItem<T>
{
	T prev { get; set; }
	T next { get; set; }
}
