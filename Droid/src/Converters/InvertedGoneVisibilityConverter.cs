/*
 * Maps a bound boolean to an Android view state, the opposite of GoneVisibilityConverter: false
 * removes the view from layout (Gone), true shows it.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Droid.Converters
{
    public class InvertedGoneVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
