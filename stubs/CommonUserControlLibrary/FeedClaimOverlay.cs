// Stand-in for CommonUserControlLibrary.Windows.VipUpgradeHelpers.FeedClaimOverlay (the maker's shared control
// library): an overlay that stays hidden until ShowReward flips its content into view; a click hides it again.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CommonUserControlLibrary.Windows.VipUpgradeHelpers
{
    public class FeedClaimOverlay : ContentControl
    {
        public FeedClaimOverlay()
        {
            Visibility = Visibility.Collapsed;
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new ScaleTransform(1, 1);
        }

        /// <summary>Shows the overlay with a card-flip animation (width scaled from 0 to full).</summary>
        public void ShowReward()
        {
            Visibility = Visibility.Visible;
            var flip = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(400)) { EasingFunction = new QuadraticEase() };
            ((ScaleTransform)RenderTransform).BeginAnimation(ScaleTransform.ScaleXProperty, flip);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Visibility = Visibility.Collapsed;
        }
    }
}
