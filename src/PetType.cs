/*
 * Kind of a pet product. The code names no member.
 */
public enum PetType
{
}
