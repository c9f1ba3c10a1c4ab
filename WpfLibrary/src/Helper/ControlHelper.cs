/*
 * Holds a single public string constant, CategoryName, shared across the library.
 */
using System.Windows.Controls;

namespace de.BrileTia.Metro.Helper
{
    public static class ControlHelper
    {
        public const string CategoryName = "BrileTia .NET Metro UI";
    }
}
