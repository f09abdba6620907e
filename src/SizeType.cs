/*
 * Footprint of a prop tile in cells (width x depth). _1x1 is 0.
 */
public enum SizeType
{
    _1x1 = 0,
    _1x2,
    _1x3,
    _2x1,
    _2x2,
    _3x1
}
