/*
 * Five lock states: none, read, write, structure read and structure write. BlockNone is 0, which
 * makes it the default value.
 */
namespace Zenledor.VDESrv
{
    internal enum BlockState { BlockNone, BlockForRead, BlockForWrite, BlockForStructRead, BlockForStructWrite }
}
