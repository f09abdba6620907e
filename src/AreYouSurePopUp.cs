/*
 * A confirmation popup that reports the answer through a static event: yes raises true and no
 * raises false. Nothing is sent when there are no listeners.
 */
using UnityEngine;
using System;

public class AreYouSurePopUp : UiScreen {

    public static AreYouSurePopUp inst;

    public static event Action<bool> sureOrNotEvent;

    void Awake()
    {
        inst = this; 
    }

	public void yesBtnClick()
	{
		if (sureOrNotEvent != null)
		{
			sureOrNotEvent(true);
		}
	}

    public void noBtnClick()
	{
		if (sureOrNotEvent != null)
		{
			sureOrNotEvent(false);
		}
	}
}
