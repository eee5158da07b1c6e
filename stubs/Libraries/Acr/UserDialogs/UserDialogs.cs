// Stand-in for Acr.UserDialogs: dialogs printed on the device's screen, answered by the user's next line.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StandIn;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(AlertConfig config);
        Task AlertAsync(AlertConfig config);
        Task AlertAsync(string message, string title);
        void Confirm(ConfirmConfig config);
        Task<bool> ConfirmAsync(ConfirmConfig config);
        Task<bool> ConfirmAsync(string message, string title);
        Task<PromptResult> PromptAsync(PromptConfig config);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        void Toast(string message);
        void Toast(ToastConfig config);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public static void Init(Android.App.Application application) { }
        public static void Init(Func<Android.App.Activity> topActivity) { }

        private static string Text(string title, string message) => string.IsNullOrEmpty(title) ? message : $"{title}: {message}";

        public async void Alert(AlertConfig config) => await AlertAsync(config);

        public async Task AlertAsync(AlertConfig config)
        {
            await Device.AskAsync($"[alert] {Text(config.Title, config.Message)}");
            config.OnAction?.Invoke();
        }

        public Task AlertAsync(string message, string title) => AlertAsync(new AlertConfig { Title = title, Message = message });

        public async void Confirm(ConfirmConfig config) => await ConfirmAsync(config);

        public async Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            var answer = (await Device.AskAsync($"[confirm] {Text(config.Title, config.Message)} ({config.OkText}/{config.CancelText})")).Trim();
            var ok = new[] { "yes", "ok", config.OkText }.Any(a => string.Equals(a, answer, StringComparison.OrdinalIgnoreCase));
            config.OnAction?.Invoke(ok);
            return ok;
        }

        public Task<bool> ConfirmAsync(string message, string title) => ConfirmAsync(new ConfirmConfig { Title = title, Message = message });

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var answer = await Device.AskAsync($"[prompt] {Text(config.Title, config.Message)}");
            return answer.Trim().Equals("cancel", StringComparison.OrdinalIgnoreCase) ? new PromptResult(false, null) : new PromptResult(true, answer);
        }

        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var answer = (await Device.AskAsync($"[action sheet] {title}: {string.Join(" | ", buttons)} ({cancel})")).Trim();
            if (int.TryParse(answer, out var number) && number >= 1 && number <= buttons.Length)
                return buttons[number - 1];
            return buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase)) ?? cancel;
        }

        public void Toast(string message) => Device.Print($"[toast] {message}");
        public void Toast(ToastConfig config) => Toast(config.Message);
    }
}
