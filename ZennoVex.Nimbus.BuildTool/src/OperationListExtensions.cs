/*
 * Computes the byte offset at which an instruction starts by adding up the encoded sizes of the
 * operations ahead of it in the list.
 */
using Microsoft.Cci;

static class OperationListExtensions
{
    /// <summary>
    /// Matching is by reference. If the instruction is not in the list, the result is the size of
    /// the whole list.
    /// </summary>
    public static uint GetOffsetBefore(this System.Collections.Generic.List<IOperation> operations, IOperation instruction)
    {
        uint offset = 0;

        foreach (IOperation currentInstruction in operations)
        {
            if (ReferenceEquals(currentInstruction, instruction))
                break;

            uint operationSize;

            if (currentInstruction.OperationCode == OperationCode.Switch)
            {
                // The switch Value is read as an array of targets, and its length gives the target
                // count.
                System.Array jumpLocations = currentInstruction.Value as System.Array;
                operationSize = currentInstruction.OperationCode.GetEncodedSize(jumpLocations.Length);
            }
            else
            {
                operationSize = currentInstruction.OperationCode.GetEncodedSize(0);
            }

            offset += operationSize;
        }

        return offset;
    }
}
