/*
 * Kinds of room objects. none is 0 (an unknown template letter); the next eleven follow the
 * template letters of RoomTemplateObj.
 */
public enum RoomObjType
{
    none = 0,

    wall,
    enemy,
    door,
    cornerwall,
    topside,
    leftside,
    bottomside,
    rightside,
    rock,
    innerwall,
    innercornerwall,

    boss,
    tunnel
}
