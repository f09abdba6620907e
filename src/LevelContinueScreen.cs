/// <summary>
/// Hiding this screen also shows the main menu screen, returning to it.
/// </summary>
public class LevelContinueScreen : UiScreen {

	public static LevelContinueScreen inst;

	void Awake() {
		inst = this;
	}

    public override void Hide()
    {
		base.Hide();
		MainMenuScreen.inst.Show();
	}
}
