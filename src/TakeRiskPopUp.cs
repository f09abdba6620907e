/// <summary>
/// Pop-up screen that registers itself as the static instance on Awake.
/// </summary>
public class TakeRiskPopUp : UiScreen {

    public static TakeRiskPopUp inst;

    void Awake() 
	{
        inst = this;
    }

	public void yesBtnClick()
	{
	}

	public void noBtnClick()
	{
	}
}
