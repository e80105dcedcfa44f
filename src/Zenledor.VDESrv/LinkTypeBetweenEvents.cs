/*
 * Three ways two events can be linked: greater-or-equal, intersection and inclusion.
 */
namespace Zenledor.VDESrv
{
    internal enum LinkTypeBetweenEvents
    {
        LinkTypeGreaterOrEqual,
        LinkTypeIntersection,
        LinkTypeInclude
    }
}
