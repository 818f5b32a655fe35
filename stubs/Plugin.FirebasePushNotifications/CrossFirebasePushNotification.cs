// Stand-in for Plugin.FirebasePushNotifications, which the package registry does not serve. The push
// service is not rebuilt: the token is the one the start program gives or renews, TokenRefreshed is
// raised when it changes, and no notification ever arrives.
namespace Plugin.FirebasePushNotifications;

public class TokenEventArgs : EventArgs
{
    public TokenEventArgs(string token) => Token = token;
    public string Token { get; }
}

public class NotificationEventArgs : EventArgs
{
}

public class CrossFirebasePushNotification
{
    string token;

    public static CrossFirebasePushNotification Current { get; } = new();

    public string Token
    {
        get => token;
        set
        {
            if (token == value) return;
            token = value;
            TokenRefreshed?.Invoke(this, new TokenEventArgs(value));
        }
    }

    public event EventHandler<TokenEventArgs> TokenRefreshed;
#pragma warning disable CS0067 // no push service here: nothing is received or opened
    public event EventHandler<NotificationEventArgs> NotificationReceived;
    public event EventHandler<NotificationEventArgs> NotificationOpened;
#pragma warning restore CS0067
}
