// Stand-in for the EZ GUI list button (a button that is an item of a scroll list), written from the
// game's callers: a button with a text label.
public class UIListButton : UIButton
{
	public string Text;
}
