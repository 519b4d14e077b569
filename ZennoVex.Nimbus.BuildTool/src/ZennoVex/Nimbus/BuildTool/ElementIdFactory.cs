/*
 * Hands out sequential integer ids from a start value, 1 by default. Each read of NextId returns
 * the current value and then increments it.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    internal class ElementIdFactory
    {
        private int _nextId;

        internal ElementIdFactory()
            : this (1)
        {
        }

        internal ElementIdFactory (int startingId)
        {
            _nextId = startingId;
        }

        internal int NextId
        {
            get
            {
                return _nextId++;
            }
        }
    }
}
