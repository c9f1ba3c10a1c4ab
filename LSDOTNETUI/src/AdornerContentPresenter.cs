/*
 * Lays content over an element: the adorner owns one ContentPresenter as its only visual child and
 * sizes it to the adorned element's rendered size. The content therefore covers exactly the
 * element, whatever constraint layout passes in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace de.BrileTia.UI
{
    /// <summary>
    /// An adorner that shows its content over the adorned element, at the element's size
    /// </summary>
    public class AdornerContentPresenter : Adorner
    {
        private readonly ContentPresenter presenter = new ContentPresenter();

        public AdornerContentPresenter(UIElement adornedElement) : base(adornedElement)
        {
            // The presenter is rendered and hit-tested only because it is registered here and
            // reported through VisualChildrenCount and GetVisualChild. GetVisualChild ignores the
            // index because there is exactly one child.
            AddVisualChild(presenter);
        }

        public object Content
        {
            get => presenter.Content;
            set => presenter.Content = value;
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => presenter;

        protected override Size MeasureOverride(Size constraint)
        {
            // The constraint is ignored, so the overlay always takes the element's current
            // RenderSize.
            presenter.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
