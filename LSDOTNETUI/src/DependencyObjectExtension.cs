using System.ComponentModel;
using System.Windows;

namespace de.BrileTia.UI
{
    public static class DependencyObjectExtension
    {
        /// <summary>
        /// Gibt an, ob das Element im Designer angezeigt wird
        /// </summary>
        public static bool IsInDesignMode(this DependencyObject element)
        {
            // True while hosted in a designer, so controls can skip work that only makes sense at
            // run time.
            return DesignerProperties.GetIsInDesignMode(element);
        }
    }
}
