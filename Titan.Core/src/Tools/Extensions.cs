/*
 * Extension helpers for comparing app versions, checking emails and running API calls from view
 * models. CheckNeedsAppUpdate parses the server's minimum version and this app's version with
 * TryParseIntArrayFromVersion and compares them. GetFromApi wraps a view model's API call and
 * turns the known exceptions into navigation to the no-internet, maintenance or update-required
 * screens, or into an error alert with an optional retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Titan.Core.Helpers;
using Titan.Core.Tools.Exceptions;
using Titan.Core.ViewModels;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.Tools
{
    public static class Extensions
    {
        /// <summary>
        /// Compares four numbers (major, minor, patch, build) from left to right, and the first
        /// difference decides. For a minimum "1.4.0 (00012)" and a current "1.3.9 (00020)", index 0
        /// is equal, then 4 &gt; 3 returns true. Equal versions, or either one failing to parse,
        /// return false.
        /// </summary>
        public static bool CheckNeedsAppUpdate(this FamilyMobileApplicationVersionResponse response)
        {
            int[] currentValues;
            int[] minimumValues;
            if (response.MinimumVersion.TryParseIntArrayFromVersion(out minimumValues) &&
                $"{AppInfo.VersionString} ({AppInfo.BuildString})".TryParseIntArrayFromVersion(out currentValues))
            {
                for ( int i = 0 ; i < 4 ; i ++ )
                {
                    if (minimumValues[i] > currentValues[i])
                    {
                        return true;
                    }
                    if (minimumValues[i] < currentValues[i])
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Expects "a.b.c (nnnnn)", with exactly five build digits. "2.10.3 (01234)" yields [2, 10,
        /// 3, 1234]. On any failure the result is an empty array and the return value is false.
        /// </summary>
        public static bool TryParseIntArrayFromVersion(this string s, out int[] result)
        {
            Regex r = new Regex(@"[0-9]+[.][0-9]+[.][0-9]+[\s]+[(][0-9]{5}[)]");
            if (r.Matches(s).Count == 0)
            {
                result = new int[0];
                return false;
            }

            int split = s.IndexOf('(');

            // Drops the one character just before '(', which is the space the pattern requires
            // there.
            string versionPart = s.Substring(0, split - 1);
            List<int> values = new List<int>();

            string[] versions = versionPart.Split('.', StringSplitOptions.RemoveEmptyEntries);
            int number;
            if (!int.TryParse(versions[0].Trim(), out number))
            {
                result = new int[0];
                return false;
            }
            values.Add(number);

            if (!int.TryParse(versions[1].Trim(), out number))
            {
                result = new int[0];
                return false;
            }
            values.Add(number);
            if (!int.TryParse(versions[2].Trim(), out number))
            {
                result = new int[0];
                return false;
            }
            values.Add(number);

            // The build number is everything after the first '(' with ')' removed, so leading
            // zeros vanish in parsing.
            if (!int.TryParse(s.Substring(split + 1).Replace(")", "").Trim(), out number))
            {
                result = new int[0];
                return false;
            }
            values.Add(number);
            result = values.ToArray();
            return true;
        }

        /// <summary>
        /// Every element must be at least its counterpart; this is not a version-order comparison,
        /// so [2,0] against [1,5] is false because 0 &lt; 5. A null array, or differing lengths
        /// (including a null other), gives false.
        /// </summary>
        public static bool IsGreaterThanOrEqualTo(this int[] array, int[] other)
        {
            if (array == null || array.Length != other?.Length) return false;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] < other[i])
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection) =>
            collection == null || !collection.Any();

        public static bool HasValidEmail(this IEmailValidator validator)
        {
            // Writes the trimmed address back onto the validator, so the caller's Email changes as
            // a side effect.
            validator.Email = validator.Email?.Trim();
            if (string.IsNullOrWhiteSpace(validator.Email))
                return false;
            Regex emailRegex =
                new Regex(
                    Constants.Constants.Validation.EmailRegex);
            return emailRegex.Matches(validator.Email)?.Count > 0;
        }

        /// <summary>
        /// Exceptions other than the four handled types propagate to the caller, after the finally
        /// block clears IsBusy.
        /// </summary>
        public static async Task GetFromApi(this BaseViewModel viewModel, Func<Task> getFromApiAsync, Func<Task> tryAgain = null)
        {
            try
            {
                viewModel.IsBusy = true;
                // Fails fast offline so the no-internet screen is shown without attempting the
                // request.
                if (!ConnectivityHelper.IsConnected)
                {
                    throw new NoInternetConnectionException();
                }
                await getFromApiAsync();
            }
            catch (NoInternetConnectionException)
            {
                viewModel.IsBusy = false;
                await viewModel.NavigationService.Navigate<NoInternetViewModel>();
            }
            catch (MaintenanceException)
            {
                viewModel.IsBusy = false;
                await viewModel.NavigationService.Navigate<MaintenanceViewModel>();
            }
            catch (AppOutOfDateException)
            {
                viewModel.IsBusy = false;
                await viewModel.NavigationService.Navigate<UpdateRequiredViewModel>();
            }
            catch (TitanServerException e)
            {
                // The retry delegate, if any, runs only for server errors, after the user
                // dismisses the alert.
                await viewModel.AlertApiErrorAndTryAgain(Strings.Error, e.Message, tryAgain);
            }
            finally
            {
                viewModel.IsBusy = false;
            }
        }

        private static async Task AlertApiErrorAndTryAgain(this BaseViewModel viewModel, string title, string message, Func<Task> tryAgain)
        {
            viewModel.IsBusy = false;
            var alert = new Acr.UserDialogs.AlertConfig()
            {
                Title = title,
                Message = message,
            };

            await viewModel.Dialogs.AlertAsync(alert);
            // The retry is awaited, so busy is cleared only after it and its failures reach the
            // caller.
            if (tryAgain != null)
                await tryAgain();
        }
    }
}
