/*
 * Maps a bound boolean to an Android view state for MvvmCross bindings: true removes the view from
 * layout entirely (Gone), false shows it.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Droid.Converters
{
    public class GoneVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value)
            {
                return ViewStates.Gone;
            }

            return ViewStates.Visible;
        }
    }
}
