/*
 * Enemy kinds that level configs count. The code names no member.
 */
public enum EnemyType
{
}
