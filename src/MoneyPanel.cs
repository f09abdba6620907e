/*
 * Copies both currency totals from MoneyManager into their text fields every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class MoneyPanel : MonoBehaviour
{
	public Text KMFField;
	public Text NKField;

	private void Update()
	{
		KMFField.text = MoneyManager.KMFTotal.ToString();
		NKField.text = MoneyManager.NKtotal.ToString();
	}
}
