/*
 * Boost of an outfit product. The code names no member.
 */
public enum BoostType
{
}
