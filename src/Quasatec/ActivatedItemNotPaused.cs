/*
 * ActivatedItem subclass that adds nothing; it activates exactly like the base.
 */
namespace Quasatec
{
    public class ActivatedItemNotPaused : ActivatedItem
    {
    }
}
