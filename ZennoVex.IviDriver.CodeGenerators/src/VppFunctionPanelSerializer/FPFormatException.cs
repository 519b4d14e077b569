/*
 * Carries Source as the failing context and Message as the offending value; the one-argument form
 * uses a fixed source.
 */
using System;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPFormatException : Exception {
        public FPFormatException(string message)
            : this("Unknown control type encountered", message) {
            }

        public FPFormatException(string source, string message)
            : base(message) {
                this.Source = source;
            }
    }
}
