/*
 * Carries out platform actions for the shared core. It exits by killing the app's own process,
 * opens the app's store listing through a market URI, and opens the store review page for the same
 * package id.
 */
using System;
using Android.Content;
using Titan.Core.Interfaces;
using Plugin.StoreReview;
using Plugin.CurrentActivity;
using Android.OS;

namespace Droid.Services
{
    public class PlatformService : IPlatformService
    {
        public void ExitApp()
        {
            Process.KillProcess(Process.MyPid());
        }

        public void OpenAppstore()
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=com.weldero.family.mobile"));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        public void PromptReview()
        {
            CrossStoreReview.Current.OpenStoreReviewPage("com.weldero.family.mobile");
        }
    }
}
