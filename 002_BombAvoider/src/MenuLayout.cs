/// <summary>
/// The order in which a menu page walks its cells.
/// </summary>
public enum MenuLayout
{
	RowMajor,
	ColumnMajor,
	a
}
