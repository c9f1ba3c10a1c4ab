using System;

namespace de.BrileTia.UI.UITutorial
{
    /// <summary>
    /// A step of a tutorial that raises events when it is entered and left
    /// </summary>
    public class TutorialEventStep
    {
        /// <summary>
        /// Handlers receive the step itself as argument.
        /// </summary>
        public event EventHandler<TutorialEventStep> Enter;

        public event EventHandler<TutorialEventStep> Exit;
    }
}
