/// <summary>
/// A line of a CreditGroup, under its title.
/// </summary>
public class CreditItem : BaseCreditObject
{
}
