/*
 * Rebuilds a scroll list of level buttons each time the screen is shown, one per level progression
 * entry, and sends taps and releases to ButtonLevelOnClick; back returns to the main menu.
 */
using UnityEngine;

public class LevelSelectorScreen : UIScreen
{
	public GameObject m_RefBtnLevel;
	public UIScrollList m_ScrollList;
	public int m_NumLevel = 0;
	public string m_LocalizedID_Level_Btn;

	public override void ShowScreen()
	{
		base.ShowScreen();

		m_AndroidBackMethod = ButtonBackOnClick;
		InitList();
	}

	private void InitList()
	{
		// Clearing first stops repeated ShowScreen calls from stacking duplicate buttons.
		m_ScrollList.ClearList(true);

		m_NumLevel = ProgressionManager.Instance.m_LevelProgression.Count;

		for (int i = 1; i <= m_NumLevel; ++i)
		{
			GameObject oItem = Instantiate(m_RefBtnLevel) as GameObject;
			m_ScrollList.AddItem(oItem);

			UIListButton lUIButton = oItem.GetComponent<UIListButton>();
			// i counts from 1 for the label while i - 1 is the zero-based index passed to Goto, so
			// the first button shows 1 and passes "0".
			lUIButton.Text = LocalizationManager.Instance.GetString(m_LocalizedID_Level_Btn).Replace("$value$", i.ToString());

			UIManager.AddAction<LevelSelectorScreen>(lUIButton, gameObject, "ButtonLevelOnClick", POINTER_INFO.INPUT_EVENT.TAP, (i - 1).ToString());
			UIManager.AddAction<LevelSelectorScreen>(lUIButton, gameObject, "ButtonLevelOnClick", POINTER_INFO.INPUT_EVENT.RELEASE, (i - 1).ToString());
		}

		m_ScrollList.ScrollToItem(0, 0);
	}

	public void ButtonBackOnClick()
	{
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen);
		PlayButtonSfx();
	}

	public void ButtonLevelOnClick(string levelToLoad)
	{
        ProgressionManager.Instance.Goto(int.Parse(levelToLoad));
		PlayButtonSfx();
	}
}
