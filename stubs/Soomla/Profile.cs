// Stands in for Soomla.Profile: social providers and a user profile (no social log-in here).
namespace Soomla.Profile
{
    public enum Provider
    {
        FACEBOOK,
        GOOGLE,
        TWITTER
    }

    public class UserProfile
    {
        public Provider Provider;
        public string ProfileId;
        public string Email;
        public string Username;
        public string FirstName;
        public string LastName;
    }
}
