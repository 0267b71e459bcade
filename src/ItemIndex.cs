/// <summary>
/// Cash products; the values are the digits of the product ids cashitem_1 .. cashitem_4.
/// </summary>
public enum ItemIndex
{
	CASH_BUY_JEWEL1 = 1,
	CASH_BUY_JEWEL2 = 2,
	CASH_BUY_JEWEL3 = 3,
	CASH_BUY_JEWEL4 = 4
}
