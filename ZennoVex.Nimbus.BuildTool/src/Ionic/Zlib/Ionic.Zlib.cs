namespace Ionic.Zlib
{
    internal enum BlockState
    {
        /// <summary>
        /// NeedMore is explicitly 0, so an uninitialized state reads as an incomplete block.
        /// </summary>
        NeedMore = 0, // block not completed, need more input or more output
        BlockDone, // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone, // finish done, accept no more input or output
    };

    internal enum DeflateFlavor
    {
        /// <summary>
        /// Store is 0, so default(DeflateFlavor) is Store.
        /// </summary>
        Store, Fast, Slow
    }

    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// No member is 0, so default(ZlibStreamFlavor) matches none of ZLIB, DEFLATE or GZIP.
        /// </summary>
        ZLIB = 1950, DEFLATE = 1951, GZIP = 1952
    }
}
