/*
 * Kind of an interior product. The code names no member.
 */
public enum InteriorType
{
}
