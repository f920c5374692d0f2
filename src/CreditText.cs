/// <summary>
/// A block of text in the credits.
/// </summary>
public class CreditText : BaseCreditObject
{
}
