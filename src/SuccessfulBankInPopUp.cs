/*
 * Tells the player the session money was banked; BankInMethodPopUp shows it (UiScreen.Show).
 */
public class SuccessfulBankInPopUp : UiScreen {

    public static SuccessfulBankInPopUp inst;

    void Awake()
    {
        inst = this;
    }
}
