// Stand-in for the maker's licence dialogs (Lorrenia.BizComponents.Dialogs), client only: the
// customer's profile, kept encrypted (HSSL.EncryptModel) in the appSettings entry "UserProfile".
namespace Lorrenia.BizComponents.Dialogs
{
    public class UserProfile
    {
        public string EmailAddress { get; set; }
    }
}
