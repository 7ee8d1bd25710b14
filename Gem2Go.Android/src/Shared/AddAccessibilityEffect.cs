/*
 * Mirrors two attached values from the shared AccessibilityEffect onto the native Android view:
 * the accessibility label becomes ContentDescription and the in-tree flag becomes Focusable. Both
 * are copied once on attach and again whenever either property changes, and any exception is
 * written to the console rather than thrown.
 */
using System;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Gem2Go.Shared
{

    /// <summary>
    /// Add accessibility effect to add accessibility features for the Android control.
    /// </summary>
    public class AddAccessibilityEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // ContentDescription is the text Android's screen reader announces, so the label
                // is copied here.
                Control.ContentDescription = AccessibilityEffect.GetAccessibilityLabel(Element);
                Control.Focusable = AccessibilityEffect.GetInAccessibleTree(Element);
        
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Attaching only overwrites two properties on the control, so there is nothing to undo
        /// when the effect is detached.
        /// </summary>
        protected override void OnDetached()
        {

        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            try
            {
                // Property changes can arrive when no native control exists, so both updates are
                // skipped then.
                if (Control != null)
                {
                    if (args.PropertyName == AccessibilityEffect.AccessibilityLabelProperty.PropertyName)
                    {
                        Control.ContentDescription = AccessibilityEffect.GetAccessibilityLabel(Element);

                    }
                    else if (args.PropertyName == AccessibilityEffect.InAccessibleTreeProperty.PropertyName)
                    {
                        Control.Focusable = AccessibilityEffect.GetInAccessibleTree(Element);

                    }
                }               
            }
            catch (Exception ex)
            {
                Console.WriteLine("Propchange Error: {0}", ex.Message);
            }
        }
    }

}
