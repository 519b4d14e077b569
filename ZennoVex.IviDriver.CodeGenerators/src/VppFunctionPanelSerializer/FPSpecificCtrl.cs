/*
 * Base for control-specific panel data: reports a default width, loads from a memory stream and
 * saves through a binary writer.
 */
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
	public abstract class FPSpecificCtrl
	{
        abstract public int GetDefaultWidth();

        abstract internal void Load(MemoryStream stm);
        abstract internal void Save(BinaryWriter writer);
	}
}
