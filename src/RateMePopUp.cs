/// <summary>
/// Pop-up screen that registers itself as the static instance on Awake.
/// </summary>
public class RateMePopUp : UiScreen {

    public static RateMePopUp inst;

    void Awake() 
	{
        inst = this;
    }

	public void laterBtnClick()
	{
	}

	public void rateBtnClick()
	{
	}
}
