// Stand-in for the maker's account service (Torlavex.AppBase AppManager.Current.Account): there is no
// sign-in server here, so the user is never logged in, never VIP, and every login attempt fails.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Torlavex.Models.App;
using TorlaVexUI;

namespace Torlavex.AppBase
{
    public class AccountManager
    {
        private LoginState _loginState = LoginState.NotLogin;

        public AccountManager()
        {
            LogoutCommand = new UICommand(async () => await LogoutAsync());
        }

        public User User { get; private set; } = new User { Id = Environment.MachineName };

        public LoginState LoginState
        {
            get => _loginState;
            private set
            {
                _loginState = value;
                LoginStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsLogin => LoginState == LoginState.Login_Success;

        public event EventHandler LoginStateChanged;

        public ICommand LogoutCommand { get; }

        /// <summary>No sign-in service: the attempt ends as Login_Failed.</summary>
        public Task<bool> LoginAsync()
        {
            LoginState = LoginState.Logining;
            LoginState = LoginState.Login_Failed;
            return Task.FromResult(false);
        }

        public Task<bool> AutoLoginAsync() => LoginAsync();

        public Task<bool> TryAutoLoginWithCacheOrTorlavexDeviceAsync() => LoginAsync();

        public Task LogoutAsync()
        {
            User = new User { Id = Environment.MachineName };
            LoginState = LoginState.Logout;
            return Task.CompletedTask;
        }

        /// <summary>Refreshes the user from the server; with none, a user who is not logged in is reset.</summary>
        public Task UpdateUserAsync()
        {
            if (!IsLogin) User = new User { Id = Environment.MachineName };
            return Task.CompletedTask;
        }

        public void ShowUserWindow(Window owner)
        {
            var text = $"{User.NickName} ({User.Id})";
            if (owner != null) MessageBox.Show(owner, text); else MessageBox.Show(text);
        }
    }
}
